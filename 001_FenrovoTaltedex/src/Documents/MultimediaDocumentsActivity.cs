/*
 * Activity for multimedia documents. It copies the title from a MultimediaDocumentsViewProxy into
 * the fragment arguments, and the selected customer as JSON when one is set. It enables rotation
 * before the base configuration runs.
 */
namespace Fenrovo.Taltedex.Documents
{
    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using CompactFramework.Serialization;
    using CompactFramework.UI;
    using Presenters.Customers;

    [Activity]
    public class MultimediaDocumentsActivity : FragmentActivity<MultimediaDocumentsFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            // Any other proxy type leaves args null.
            var dvp = viewProxy as MultimediaDocumentsViewProxy;
            if (dvp != null)
            {
                args = new Bundle();
                args.PutString("Title", dvp.Title);
                if (dvp.SelectedCustomer != null)
                    args.PutString("SelectedCustomer", JsonHelper.SerializeObject(dvp.SelectedCustomer));
            }
            return args;
        }

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            // Rotation is enabled before base.ConfigureActivity runs, so the base sees the
            // setting.
            EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }
    }
}
