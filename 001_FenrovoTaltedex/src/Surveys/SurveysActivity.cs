/*
 * Hosts SurveysFragment as a documents activity. Its fragment arguments come unchanged from the
 * documents base class, so surveys start with the same arguments as other document lists.
 */
using Android.App;
using Android.OS;
using Fenrovo.Taltedex.Documents;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Surveys;
using Fenrovo.CompactFramework.Presentation;
using ActivityInfo = Android.Content.PM.ActivityInfo;

namespace Fenrovo.Taltedex.Surveys
{
    [Activity]
    public class SurveysActivity : DocumentsActivity<SurveysFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            return base.CreateFragmentArguments(viewProxy);
        }
    }
}
