/*
 * Opens the list of unpaid invoices, optionally scoped to one customer, and passes the customer
 * into the fragment the same way the receipts screen does. The fragment also shows the customer
 * name as subtitle and allows multiple selection. Each selected row goes to the presenter's
 * HandleSelection. UpdateFooterTotals pushes totals into the footer. The RowSelected handler is
 * attached in InitializeWidgets and detached in OnDestroyView. The proxy's UpdateFooterTotals does
 * nothing.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Receipts;

using AppStrings = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Receipts
{
    [Activity()]
    public class UnpaidInvoicesActivity : FragmentActivity<UnpaidInvoicesFragment>
    {
        /// <inheritdoc />
        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Android.OS.Bundle result = null;
            if (viewProxy is UnpaidInvoicesViewProxy arguments)
            {
                result = new Android.OS.Bundle();
                if (arguments.SelectedCustomer != null)
                    result.PutString(UnpaidInvoicesViewProxy.SelectedCustomerKey, JsonHelper.SerializeObject(arguments.SelectedCustomer));
            }
            return result;
        }
    }

    public class UnpaidInvoicesFragment : ListFragment<UnpaidInvoicesPresenter>, IUnpaidInvoicesView
    {
        /// <inheritdoc />
        protected override void InitializeFromArguments(Android.OS.Bundle args)
        {
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString(UnpaidInvoicesViewProxy.SelectedCustomerKey));
            // The subtitle is null when no customer was passed.
            Subtitle = SelectedCustomer?.Name;
        }

        /// <inheritdoc />
        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            SelectionMode = SelectionMode.Multiple;
            ListView.FooterVisible = true;
            // UpdateFooterTotals casts the footer to UnpaidInvoicesFooter, so this footer layout
            // must produce that type or the cast throws.
            ListView.SetFooterLayoutId(Resource.Layout.unpaid_documents_footer, true);
            ListView.HasDividers = true;
            ListView.HeaderVisible = false;
            ListView.RowSelected += OnListViewRowSelected;
        }

        /// <inheritdoc />
        public override void OnDestroyView()
        {
            // Detaching here pairs with the subscription in InitializeWidgets, so a recreated view
            // does not add a second handler.
            ListView.RowSelected -= OnListViewRowSelected;
            base.OnDestroyView();
        }

        public CustomerRowItem SelectedCustomer { get; set; }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.unpaid_document_detail_item, typeof(UnpaidDocumentRowItemHolder),
                    itemView => new UnpaidDocumentRowItemHolder(itemView, Presenter))
            };
        }

        /// <inheritdoc />
        public void UpdateFooterTotals(UnpaidInvoicesTotals invoicesTotals)
        {
            ((UnpaidInvoicesFooter)ListView.Footer).SetTotals(invoicesTotals);
        }


        #region Events

        private void OnListViewRowSelected(object sender, RowSelectedEventArgs e)
        {
            // Rows whose item is not an UnpaidDocumentRowItem are ignored.
            if (ListView.GetItem(e.RowIndex) is UnpaidDocumentRowItem item)
            {
                Presenter.HandleSelection(item);
            }
        }

        #endregion
    }

    public class UnpaidInvoicesViewProxy : TabListViewProxy, IUnpaidInvoicesView
    {
        public UnpaidInvoicesViewProxy()
            : base(typeof(UnpaidInvoicesActivity))
        {
        }

        /// <summary>
        /// Gets or sets the selected <see cref="CustomerRowItem"/>.
        /// </summary>
        /// <value>The selected customer.</value>
        public CustomerRowItem SelectedCustomer { get; set; }


        /// <summary>
        /// The proxy has no footer, so totals sent to it are dropped.
        /// </summary>
        public void UpdateFooterTotals(UnpaidInvoicesTotals invoicesTotals)
        {
        }

        /// <summary>
        /// The key is shared by UnpaidInvoicesActivity, which writes the argument, and
        /// UnpaidInvoicesFragment, which reads it.
        /// </summary>
        internal const string SelectedCustomerKey = nameof(SelectedCustomer);
    }
}
