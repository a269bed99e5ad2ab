/*
 * A dashboard view tied to a NavigationItem that shows a label and a value, optionally with a
 * color for each.
 */
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.CompactFramework.Presentation {
    public interface INavigationItemDashboardView : IDashboardView {

        NavigationItem NavigationItem { get; }

        void SetInfo(string label, string value);

        void SetInfo(string label, UXColor labelColor, string value, UXColor valueColor);
    }

}
