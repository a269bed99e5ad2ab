/*
 * Packs an edit-activity proxy's data into fragment arguments: the activity info goes in as JSON
 * through JsonHelper and the maximum allowed timeline period as XML through TimePeriod. Any other
 * proxy type yields a null bundle.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Activities;

namespace Fenrovo.Taltedex.Activities
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class EditOtherActivityActivity : FragmentActivity<EditOtherActivityFragment>
    {

        #region Overriden Methods

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            EditOtherActivityViewProxy editOtherActivityView
                = viewProxy as EditOtherActivityViewProxy;

            if (editOtherActivityView != null)
            {
                args = new Bundle();
                // Each serialiser here must match its reader in
                // EditOtherActivityFragment.InitializeFromArguments: JsonHelper for this key and
                // TimePeriod.FromXml for the next.
                args.PutString(EditOtherActivityFragment.ActivityInfoKey,
                    JsonHelper.SerializeObject(editOtherActivityView.ActivityInfo));

                args.PutString(EditOtherActivityFragment.MaxAllowedTimelinePeriodKey,
                    TimePeriod.ToXml(editOtherActivityView.MaxAllowedTimelinePeriod));

            }

            return args;
        }

        #endregion
    }
}
