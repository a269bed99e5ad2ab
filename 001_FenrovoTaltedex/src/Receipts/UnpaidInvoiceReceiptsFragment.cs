/*
 * Opens the list of receipts for unpaid invoices, optionally scoped to one customer. The view
 * proxy carries the selected customer. The activity serializes it to JSON in the fragment's
 * argument bundle under SelectedCustomerKey, and the fragment deserializes it in
 * InitializeFromArguments. The fragment shows a non-selectable list with footer and dividers, and
 * each row is bound by an UnpaidInvoiceReceiptRowItemHolder that shares the fragment's presenter.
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

namespace Fenrovo.Taltedex.Receipts
{
    [Activity()]
    public class UnpaidInvoiceReceiptsActivity : FragmentActivity<UnpaidInvoiceReceiptsFragment>
    {
        /// <inheritdoc />
        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Other proxy types yield a null bundle; this proxy yields a bundle that stays empty
            // when no customer is set.
            Android.OS.Bundle result = null;
            if (viewProxy is UnpaidInvoiceReceiptsViewProxy arguments)
            {
                result = new Android.OS.Bundle();
                if (arguments.SelectedCustomer != null)
                    result.PutString(UnpaidInvoiceReceiptsViewProxy.SelectedCustomerKey, JsonHelper.SerializeObject(arguments.SelectedCustomer));
            }
            return result;
        }
    }

    public class UnpaidInvoiceReceiptsFragment : ListFragment<UnpaidInvoiceReceiptsPresenter>, IUnpaidInvoiceReceiptsView
    {
        #region [Initialization]
        /// <inheritdoc />
        protected override void InitializeFromArguments(Android.OS.Bundle args)
        {
            // Reads back the JSON written by UnpaidInvoiceReceiptsActivity under the same key.
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString(UnpaidInvoiceReceiptsViewProxy.SelectedCustomerKey));
        }

        /// <inheritdoc />
        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            SelectionMode = SelectionMode.None;
            ListView.FooterVisible = true;
            ListView.HasDividers = true;
            ListView.HeaderVisible = false;
        }
        #endregion

        public CustomerRowItem SelectedCustomer { get; set; }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // There is a single row type, so every row uses the receipt detail layout and holder.
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.receipt_unpaid_detail_item, typeof(UnpaidInvoiceReceiptRowItemHolder),
                    itemView => new UnpaidInvoiceReceiptRowItemHolder(itemView, Presenter))
            };
        }
    }

    public class UnpaidInvoiceReceiptsViewProxy : TabListViewProxy, IUnpaidInvoiceReceiptsView
    {
        public UnpaidInvoiceReceiptsViewProxy()
            : base(typeof(UnpaidInvoiceReceiptsActivity))
        {
        }

        /// <summary>
        /// Gets or sets the selected <see cref="CustomerRowItem"/>.
        /// </summary>
        /// <value>The selected customer.</value>
        public CustomerRowItem SelectedCustomer { get; set; }

        /// <summary>
        /// The key equals the string "SelectedCustomer", so renaming the property changes the key
        /// for both writer and reader together.
        /// </summary>
        internal const string SelectedCustomerKey = nameof(SelectedCustomer);
    }
}
