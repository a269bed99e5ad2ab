/*
 * Selection support: a mode, the selected items as objects, and a check of the selection.
 */
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.CompactFramework.Presentation {

    public interface ISelectionView {

        SelectionMode SelectionMode { get; set; }

        object[] GetSelectedItems();
        ValidationResult ValidateSelection();

    }

}
