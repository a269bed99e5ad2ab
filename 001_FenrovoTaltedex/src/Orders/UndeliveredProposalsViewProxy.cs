/*
 * Carries the customer, depot and replace-message values for UndeliveredProposalsActivity, with
 * key constants for each value.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Orders
{
    public class UndeliveredProposalsViewProxy 
        : ListViewProxy
        , IUndeliveredProposalsView
    {
        /// <summary>
        /// These keys equal the literal strings
        /// UndeliveredProposalsFragment.InitializeFromArguments reads, so changing one side alone
        /// breaks the match.
        /// </summary>
        public const string CustomerIDKey = "CustomerID";
        public const string DepotIDKey = "DepotID";
        public const string DisplayOrderReplaceMessageKey = "DisplayOrderReplaceMessage";

        public UndeliveredProposalsViewProxy() : base(typeof(UndeliveredProposalsActivity))
        {
        }

        public int CustomerID { get; set; }
        public int DepotID { get; set; }
        public bool DisplayOrderReplaceMessage { get; set; }
    }
}
