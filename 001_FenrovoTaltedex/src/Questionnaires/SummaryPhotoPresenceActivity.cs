/*
 * Hosts SummaryPhotoPresenceFragment in the HostedSimpleDataList layout. It passes the proxy's
 * questionnaire results as a JSON string, which the fragment reads back in
 * InitializeFromArguments. Any other proxy type gives no arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Questionnaires
{
    [Activity]
    public class SummaryPhotoPresenceActivity : FragmentActivity<SummaryPhotoPresenceFragment>
    {
        protected override int ActivityLayoutId
        {
            get { return Resource.Layout.HostedSimpleDataList; }
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle result = null;
            var p = viewProxy as SummaryPhotoPresenceViewProxy;
            if (p != null)
            {
                result = new Bundle();
                // This key must match the one read in
                // SummaryPhotoPresenceFragment.InitializeFromArguments.
                result.PutString("QuestionnaireResultList", JsonHelper.SerializeCustomObjectsList(p.QuestionnaireResultList));
            }
            return result;
        }
    }
}
