/*
 * Presentation view contract holding a JSON text and a JSON file name, both readable and settable.
 */
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
    public interface IIRBuildJsonView : IPresentationView
    {
        #region Proprietati

        string JsonText { get; set; }

        string JsonFile { get; set; }
        #endregion
    }
}
