/*
 * Shows the photo-not-taken question in a dialog-themed activity.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class ReasonPhotoNotTakenActivity : FragmentActivity<ReasonPhotoNotTakenFragment>
    {
        /// <summary>
        /// Gives an empty bundle for the matching proxy and null otherwise; the fragment reads no
        /// arguments.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            if (viewProxy is ReasonPhotoNotTakenViewProxy)
            {
                args = new Bundle();
            }

            return args;
        }
    }
}
