using Android.App;
using Android.Content.PM;
using Android.OS;
using Fenrovo.Taltedex.Properties;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Prices
{
    /// <summary>
    /// Screen size and orientation changes are handled without recreating the activity.
    /// </summary>
    [Activity(LabelFormatted = nameof(Resources.MarkOutDiscountsView_ViewTitle), ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    internal class MarkOutDiscountsActivity : FragmentActivity<MarkOutDiscountsFragment>
    {
        /// <summary>
        /// Operation is passed as int and read back with the same key in the fragment.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            if (viewProxy is MarkOutDiscountsViewProxy ev)
            {
                args = new Bundle();
                args.PutInt("Operation", (int)ev.Operation);
                args.PutInt("MaxAllowedItems", ev.MaxAllowedItems);
            }
            return args;
        }
        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            // Rotation is enabled before the base setup runs.
            EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }
    }
}
