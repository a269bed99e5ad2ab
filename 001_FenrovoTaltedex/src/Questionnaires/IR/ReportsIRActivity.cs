/*
 * Hosts ReportsIRFragment in the centered single-fragment layout and turns a ReportsIRViewProxy
 * into the fragment's argument bundle. Rotation is enabled before the base configuration runs.
 */
using Android.App;

using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    [Activity]
    public class ReportsIRActivity : FragmentActivity<ReportsIRFragment>
    {
        protected override int ActivityLayoutId
        {
            get { return Resource.Layout.CenterSingleFragment; }
        }

        /// <summary>
        /// Copies the four IDs under the keys ReportsIRFragment reads back. Any other proxy type
        /// yields an empty bundle, so the fragment's GetInt calls get 0.
        /// </summary>
        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Android.OS.Bundle bundle = new Android.OS.Bundle();
            var ap = viewProxy as ReportsIRViewProxy;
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
