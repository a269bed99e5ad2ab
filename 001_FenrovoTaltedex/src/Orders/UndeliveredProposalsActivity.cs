/*
 * Hosts UndeliveredProposalsFragment and turns the view proxy that opened it into fragment
 * arguments.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
    [Activity]
    public class UndeliveredProposalsActivity : FragmentActivity<UndeliveredProposalsFragment>
    {
        public UndeliveredProposalsActivity() : base()
        {
            NeedsResurrection = false;
        }

        /// <summary>
        /// Copies the customer ID, depot ID and the order-replace message flag into a bundle. If
        /// the proxy is not an UndeliveredProposalsViewProxy, it returns null and the fragment gets
        /// no arguments.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle arguments = null;

            var proxy = viewProxy as UndeliveredProposalsViewProxy;
            if (null != proxy)
            {
                arguments = new Bundle();
                arguments.PutInt("CustomerID", proxy.CustomerID);
                arguments.PutInt("DepotID", proxy.DepotID);
                arguments.PutBoolean("DisplayOrderReplaceMessage", proxy.DisplayOrderReplaceMessage);
            }

            return arguments;
        }
    }
}
