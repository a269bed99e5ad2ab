/*
 * Hosts ShareOfShelfFragment in the centered single-fragment layout. It copies four IDs from a
 * ShareOfShelfViewProxy into the fragment's argument bundle, and any other proxy type leaves the
 * bundle empty. Rotation is enabled before the base configuration runs, as in ReportsIRActivity.
 */
using Android.App;

using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    [Activity]
    public class ShareOfShelfActivity : FragmentActivity<ShareOfShelfFragment>
    {
        protected override int ActivityLayoutId
        {
            get { return Resource.Layout.CenterSingleFragment; }
        }

        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Android.OS.Bundle bundle = new Android.OS.Bundle();
            var ap = viewProxy as ShareOfShelfViewProxy;
            if (ap != null)
            {
                bundle.PutInt("QuestionnaireResultID", ap.QuestionnaireResultID);
                bundle.PutInt("QuestionnaireID", ap.QuestionnaireID);
                bundle.PutInt("ValueAttributeID", ap.ValueAttributeID);
                bundle.PutInt("ReportAttributeID", ap.ReportAttributeID);
            }
            return bundle;
        }

        protected override void ConfigureActivity(Android.OS.Bundle savedInstanceState)
        {
            EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }

    }
}
