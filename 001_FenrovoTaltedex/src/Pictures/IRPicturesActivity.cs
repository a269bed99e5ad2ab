/*
 * Copies the picture context and the two questionnaire ID lists from an IRPicturesViewProxy into
 * string arguments for IRPicturesFragment, under the fragment's key constants. It also allows
 * rotation for this screen. The context goes through JsonHelper's custom-object format, while the
 * lists become plain JSON arrays.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

using Newtonsoft.Json;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Pictures;

namespace Fenrovo.Taltedex.Pictures
{
    [Activity]
    public class IRPicturesActivity : FragmentActivity<IRPicturesFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            var proxy = viewProxy as IRPicturesViewProxy;
            if (proxy != null)
            {
                args = new Bundle();
                if (proxy.PictureContextInfo != null)
                {
                    args.PutString(IRPicturesFragment.PictureContextInfoKey, JsonHelper.SerializeCustomObject(proxy.PictureContextInfo));
                }

                // Empty lists are left out as well as null ones, so the fragment finds no key and
                // leaves its property unset. IDs 3 and 7 become the string [3,7].
                if (!proxy.IRQuestionnaireIDs.IsNullOrEmpty())
                {
                    args.PutString(IRPicturesFragment.IRQuestionnaireIDsKey, JsonConvert.SerializeObject(proxy.IRQuestionnaireIDs));
                }

                if (!proxy.SelectedQuestionnaireIDs.IsNullOrEmpty())
                {
                    args.PutString(IRPicturesFragment.SelectedQuestionnaireIDsKey, JsonConvert.SerializeObject(proxy.SelectedQuestionnaireIDs));
                }
            }

            return args;
        }

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            // Set before the base configuration runs, so that setup already sees rotation enabled.
            EnableRotation(true);

            base.ConfigureActivity(savedInstanceState);
        }
    }
}
