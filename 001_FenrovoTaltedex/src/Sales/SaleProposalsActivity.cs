/*
 * Hosts SaleProposalsFragment and turns a SaleProposalsViewProxy into the fragment's argument
 * bundle.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;

using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
    #region Classes

    [Activity()]
    public class SaleProposalsActivity : FragmentActivity<SaleProposalsFragment>
    {
        #region Constructors

        public SaleProposalsActivity() => NeedsResurrection = false;

        #endregion

        #region Event Handlers

        protected override int ActivityLayoutId => Resource.Layout.SaleProposalsActivity;

        /// <summary>
        /// The keys are the fragment's property names, which
        /// SaleProposalsFragment.InitializeFromArguments reads back. Proposal types travel as a
        /// byte array and are cast back to SaleProposalType on the other side. Any other proxy type
        /// produces null arguments.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle arguments = null;

            if (viewProxy is SaleProposalsViewProxy proposalsProxy)
            {
                arguments = new Bundle();

                arguments.PutByteArray(nameof(SaleProposalsFragment.AvailableProposalTypes), proposalsProxy.AvailableProposalTypes.Cast<Byte>().ToArray());
                arguments.PutInt(nameof(SaleProposalsFragment.CustomerID), proposalsProxy.CustomerID);
                arguments.PutInt(nameof(SaleProposalsFragment.DepotID), proposalsProxy.DepotID);
                arguments.PutBoolean(nameof(SaleProposalsFragment.DisplaySaleReplaceMessage), proposalsProxy.DisplaySaleReplaceMessage);
            }

            return arguments;
        }

        #endregion
    }

    #endregion
}
