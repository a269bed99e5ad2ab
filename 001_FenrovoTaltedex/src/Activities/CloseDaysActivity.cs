/*
 * Packs a close-days proxy's business days into the fragment's arguments as one JSON string under
 * CloseDaysFragment.BusinessDaysKey. For any other proxy type no bundle is made and null is
 * returned.
 */
using Android.App;
using Android.OS;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Activities
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class CloseDaysActivity : FragmentActivity<CloseDaysFragment>
    {
        #region Overriden Methods

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            var closeDaysViewProxy = viewProxy as CloseDaysViewProxy;
            if (closeDaysViewProxy != null)
            {
                args = new Bundle();
                args.PutString(CloseDaysFragment.BusinessDaysKey,
                    JsonConvert.SerializeObject(closeDaysViewProxy.BusinessDays));
            }

            return args;
        }

        #endregion
    }
}
