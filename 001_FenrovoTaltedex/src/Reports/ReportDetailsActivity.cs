using System;
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Reports
{
    [Activity]
    public class ReportDetailsActivity : FragmentActivity<ReportDetailsFragment>
    {
        /// <summary>
        /// The report category travels as its int value; other proxy types get null arguments.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            if (viewProxy is ReportDetailsViewProxy proxy)
            {
                args = new Bundle();
                args.PutInt(ReportDetailsViewProxy.CurrentReportCategoryKey, Convert.ToInt32(proxy.CurrentReportCategory));
            }
            return args;
        }
    }
}
