/*
 * Passes a PicturesViewProxy's title and picture context into PicturesFragment arguments, and
 * allows rotation for this screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;

namespace Fenrovo.Taltedex.Pictures
{
    [Activity]
    public class PicturesActivity : FragmentActivity<PicturesFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            var proxy = viewProxy as PicturesViewProxy;
            if (proxy != null)
            {
                args = new Bundle();
                // The literal key "Title" must match the one PicturesFragment reads, and a null
                // title is stored as null.
                args.PutString("Title", proxy.Title);
                // The context is added only when present, in JsonHelper's custom-object format,
                // which the fragment reads back.
                if (proxy.PictureContextInfo != null)
                {
                    args.PutString(PicturesFragment.PictureContextInfoKey, JsonHelper.SerializeCustomObject(proxy.PictureContextInfo));
                }
            }

            return args;
        }

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            // Enabled before the base configuration, so that setup runs with rotation already
            // allowed.
            EnableRotation(true);

            base.ConfigureActivity(savedInstanceState);
        }
    }
}
