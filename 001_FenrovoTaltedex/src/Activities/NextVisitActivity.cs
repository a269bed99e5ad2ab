/*
 * Builds the next-visit fragment's arguments from a next-visit proxy. The current visit goes in as
 * JSON and the proposed date as JSON, each only when it is set, so a next-visit proxy always
 * yields a bundle, which may be empty. A proxy of another type yields null.
 */
using Android.App;
using Android.OS;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Activities;

namespace Fenrovo.Taltedex.Activities
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class NextVisitActivity : FragmentActivity<NextVisitFragment>
    {
        #region Overriden Methods

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            NextVisitViewProxy nextVisitViewProxy = viewProxy as NextVisitViewProxy;
            if (nextVisitViewProxy != null)
            {
                args = new Bundle();
                if (nextVisitViewProxy.CurrentVisit != null)
                {
                    args.PutString(NextVisitFragment.CurrentVisitKey, JsonHelper.SerializeObject(nextVisitViewProxy.CurrentVisit));
                }
                if (nextVisitViewProxy.ProposedDate.HasValue)
                {
                    // Written with JsonConvert to match the fragment, which reads this key back
                    // with JsonConvert as a plain DateTime.
                    args.PutString(NextVisitFragment.ProposedDateKey, JsonConvert.SerializeObject(nextVisitViewProxy.ProposedDate));
                }
            }
            return args;
        }

        #endregion
    }
}
