/*
 * Hosts the picture editing fragment. The proxy's picture context, picture item, storage options
 * and auto-display flag are serialized to JSON strings in the fragment's argument bundle, and
 * EditPictureFragment reads them back under the same keys. Rotation is enabled before the base
 * configuration runs.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Pictures
{
    [Activity]
    class EditPictureActivity : FragmentActivity<EditPictureFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            // Any other proxy type leaves args null, so the fragment gets no arguments.
            if (viewProxy is EditPictureViewProxy ev)
            {
                args = new Bundle();
                // Context info and storage options use the custom serializer and the item the
                // plain one; the fragment must deserialize each with the matching call.
                args.PutString("PictureContextInfo", JsonHelper.SerializeCustomObject(ev.PictureContextInfo));
                args.PutString("PictureItem", JsonHelper.SerializeObject(ev.PictureItem));
                args.PutString("StorageOptions", JsonHelper.SerializeCustomObject(ev.StorageOptions));
                args.PutBoolean("AutoDisplayInfo", ev.AutoDisplayInfo);
            }
            return args;
        }

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }
    }

}
