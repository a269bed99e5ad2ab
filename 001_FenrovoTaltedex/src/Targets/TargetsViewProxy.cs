using Fenrovo.Taltedex.Presenters.Targets;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Targets
{
    /// <summary>
    /// Carries the optional customer filter to the activity, which puts it into the fragment
    /// arguments.
    /// </summary>
    public class TargetsViewProxy : TabListViewProxy, ITargetsView
    {
        public TargetsViewProxy() : base(typeof(TargetsActivity)) { }
        //
        public int? CustomerID { get; set; }
        //
    }
}
