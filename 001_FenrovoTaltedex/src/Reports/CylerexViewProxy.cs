using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// This proxy stands in for the CYLEREX view and passes CylerexActivity as the activity type to its
    /// base.
    /// </summary>
    public class CylerexViewProxy : ListViewProxy, ICylerexView
    {
        public CylerexViewProxy() : base(typeof(CylerexActivity))
        {
        }
    }
}
