/*
 * Hosts ReportTotalPresenceFragment in the HostedSimpleDataList layout. It passes the proxy's
 * presence questionnaire list as a JSON string, which the fragment reads back in
 * InitializeFromArguments. Any other proxy type gives no arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Questionnaires
{
    [Activity()]
    public class ReportTotalPresenceActivity : FragmentActivity<ReportTotalPresenceFragment>
    {
        protected override int ActivityLayoutId
        {
            get { return Resource.Layout.HostedSimpleDataList; }
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle result = null;
            var p = viewProxy as ReportTotalPresenceViewProxy;
            if (p != null)
            {
                result = new Bundle();
                // This key must match the one read in
                // ReportTotalPresenceFragment.InitializeFromArguments.
                result.PutString("PresenceQuestionnaireList", JsonHelper.SerializeCustomObjectsList(p.PresenceQuestionnaireList));
            }
            return result;
        }
    }
}
