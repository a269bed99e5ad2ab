/*
 * Shows a read-only preview of a receipt: a header with the receipt's details and its customer's
 * data, and a tab listing the unpaid documents that the receipt settles. SetReceiptData must run
 * before loading, because the overrides read the stored receipt and selected rows. During a load,
 * OnLoadDataAsync binds the header to the receipt and loads the detail rows. ProvideDetailsItems
 * supplies those rows, either from the caller's selected rows or rebuilt from the receipt's
 * details. OnEndLoadViewDataAsync then shows or hides the date header items according to the
 * payment mode. The search text filters the rows by customer name or series.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.Taltedex.Presenters.Sales;
using Fenrovo.CompactFramework;
using TypeHelper = Fenrovo.CompactFramework.Utils.TypeHelper;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.Taltedex.Business.Model.Printing;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    /// <summary>
    /// Implements IUnpaidInvoicesPresenter so the unpaid-document rows can be shown with customer
    /// names and without selection or drill-down.
    /// </summary>
    public class PreviewReceiptPresenter : BaseOperationPresenter<IPreviewReceiptView>, IUnpaidInvoicesPresenter
    {
        #region Fields
        /// <summary>
        /// Receipt bound to the header; set only through SetReceiptData.
        /// </summary>
        private Receipt _receipt;
        /// <summary>
        /// Rows chosen by the caller; when non-null they replace the rows built from the receipt's
        /// details and switch the subtitle to the confirmation text.
        /// </summary>
        private IList<UnpaidDocumentRowItem> _selectedDocuments;
        #endregion

        #region Constructor
        public PreviewReceiptPresenter(IOperationService operationService)
            : base(operationService)
        {
        }
        #endregion

        #region overrides
        public override void ConfigureView()
        {
            this.View.Title = Resources.Receipt_ReceiptDetails;
            View.NeedsSavingConfirmation = false;
            // Builds two tabs; only the second gets a caption, the unpaid-invoice plural text,
            // which OnLoadDataAsync selects when there are rows.
            this.AddTabs(null, Resources.CommonTexts_UnpaidInvoicePlural);

            // The header layout is built here once, and later loads only rebind its data source.
            this.ConfigureHeaderView();
            // Details load eagerly, since OnLoadDataAsync decides which tab to show from the
            // loaded item count.
            this.View.DelayLoadDetails = false;
        }

        protected override void ConfigureHeaderView()
        {
            // The header items after this call bind to property names on the header data source,
            // which is the receipt itself.
            this.View.BeginUpdateHeaderLayout(true);
            this.View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(Resources.Receipt_ReceiptDetails));
            this.View.AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.CommonTexts_PaymentMode, ReceiptRowItem.PaymentModeProperty) { ImageName = "ReceiptsPaymentMode"});
            this.View.AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.Receipt_Type, "ReceiptType") { ImageName = "ReceiptsType"});
            this.View.AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.CommonTexts_Value, UnpaidInvoiceReceiptRowItem.FormattedTotalValueProperty) { ImageName = "ReceiptsValue"});
            this.View.AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.CommonTexts_Date, "ReceiptDate") { ImageName = "ReceiptsDate"});
            // The strings "FormattedIssueDate" and "DueDate" are also the keys that
            // OnEndLoadViewDataAsync uses to find these items and set their visibility.
            this.View.AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.Receipt_IssueDate, "FormattedIssueDate") { ImageName = "ReceiptsDueDate"});
            this.View.AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.Receipt_DueDate, "DueDate") { ImageName = "ReceiptsDueDate"});
            this.View.AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.CommonTexts_Series, ReceiptRowItem.SeriesProperty) { ImageName = "ReceiptsSerial"});

            this.View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(Resources.Customer_CustomerInfo));
            // The three customer items take fixed text from the view's selected customer at layout
            // time instead of binding; with no selected customer the text is null.
            this.View.AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.Customer_RegistrationNo, null) { ImageName = "ReceiptsRegNo",  Text = this.View.SelectedCustomer?.BusinessObject.Owner.RegistrationNo, Name = "RegistrationNo"});
            this.View.AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.Customer_FiscalCode, null) { ImageName = "ReceiptsFiscalCode",  Text = this.View.SelectedCustomer?.BusinessObject.Owner.FiscalCode, Name = "FiscalCode" });
            this.View.AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.Customer_AddressInfo, null) { ImageName = "ReceiptsAddress", Text = this.View.SelectedCustomer?.BusinessObject.Owner.AddressInfo, Name = "AddressInfo"});

            this.View.EndUpdateHeaderLayout(false);
        }
        
        protected override void ConfigureNavigationActions()
        {
            // Not need to add navigation options.
        }

        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
            // Notifications are suppressed while the search mode changes and turned back on
            // afterwards.
            this.View.SuppressNavigationActionsChangeNotifications = true;
            // Search is offered only on the details category, where ApplyFilterCore filters the
            // unpaid-document rows.
            this.View.SetSearchMode(isDetailsCategory ? SearchMode.Simple : SearchMode.None);
            this.View.SuppressNavigationActionsChangeNotifications = false;
        }

        protected override async Task OnLoadDataAsync()
        {
            this.View.ShowOverlayView(Resources.CommonTexts_Loading);

            // With caller-selected rows this is a confirmation step, so the subtitle says so;
            // otherwise it shows the current customer's name, or null when there is no current
            // customer.
            this.View.Subtitle = _selectedDocuments != null ? Resources.Receipt_Confirmation : this.CurrentCustomer?.CustomerName;

            this.View.BeginUpdateHeaderLayout();
            this.View.SetHeaderDataSource(_receipt);
            this.View.EndUpdateHeaderLayout();
            await this.LoadDetailsDataAsync();

            await this.View.HideOverlayViewAsync();

            // With no rows the first tab stays selected; otherwise the unpaid-invoices tab is
            // shown.
            this.View.SelectTab(this.Items.Count == 0 ? 0 : 1);
        }

        /// <summary>
        /// Needs a receipt from SetReceiptData, since _receipt is read here without a null check.
        /// </summary>
        protected override Task OnEndLoadViewDataAsync()
        {
            // update the visibility status, only after headers section is build
            var descriptorDueDate = this.View.GetHeaderItemProperties<DetailItemDescriptor>("DueDate");
            if (descriptorDueDate != null)
            {
                // A receipt with no payment mode hides the due date, and the same applies to the
                // issue date below.
                descriptorDueDate.Visible = this._receipt.PaymentMode?.IsMandatoryDueDate ?? false;
                View.UpdateHeaderItemProperties(descriptorDueDate);
            }

            var descriptorIssueDate = this.View.GetHeaderItemProperties<DetailItemDescriptor>("FormattedIssueDate");
            if (descriptorIssueDate != null)
            {
                descriptorIssueDate.Visible = this._receipt.PaymentMode?.IsMandatoryIssueDate ?? false;
                View.UpdateHeaderItemProperties(descriptorIssueDate);
            }

            return base.OnEndLoadViewDataAsync();
        }
        
        /// <summary>
        /// Both branches wrap their rows in a BusinessObjectCollection, the type that
        /// ApplyFilterCore casts Items to.
        /// </summary>
        protected override IBindingListViewEx ProvideDetailsItems()
        {
            if (_selectedDocuments != null)
            {
                // Caller-selected rows are used as given, with no customer lookups.
                return new BusinessObjectCollection<UnpaidDocumentRowItem>(_selectedDocuments);
            }

            // create a list of unpaid documents from the given receipt
            var result = new BindingList<UnpaidDocumentRowItem>();
            // A missing receipt or details list gives an empty collection.
            if (_receipt?.Details != null)
            {
                var customers = new List<Customer>();
                foreach (var detail in _receipt.Details)
                {
                    // find customer
                    var customerID = _receipt.CustomerID;
                    // Loads the detail's unpaid invoice before its UnpaidInvoice property is read
                    // below.
                    detail.LoadUnpaidInvoice();
                    if (detail.UnpaidInvoice != null)
                    {
                        customerID = detail.UnpaidInvoice.CustomerID;
                    }
                    else if (detail.Sale != null)
                    {
                        customerID = detail.Sale.CustomerID;
                    }
                    // Example: three details that resolve to customer 7 cause one GetByID call,
                    // and the later two reuse the cached object.
                    var customer = customers.FirstOrDefault(c => c.ID == customerID);
                    if (customer == null)
                    {
                        // Only a found customer is cached, so the next detail with the same ID gets
                        // it without another lookup.
                        customer = Customer.GetByID(customerID);
                        if (customer != null)
                        {
                            customers.Add(customer);
                        }
                    }

                    // When no customer is found, null is passed as the row's customer.
                    var item = new UnpaidDocumentRowItem(
                        new UnpaidDocument(detail), 
                        customer);
                    result.Add(item);
                }
            }
            return new BusinessObjectCollection<UnpaidDocumentRowItem>(result);
        }

        protected override void ApplyFilterCore()
        {
            // Any earlier filter is removed first, so an empty search text leaves the full list.
            this.Items.RemoveFilter();
            // don't filter by time
            IFilterSpecification<UnpaidDocumentRowItem> filter = null;
            if (!string.IsNullOrEmpty(this.View.SearchBarText))
            {
                // A row matches when its customer name or its series matches the search text; the
                // match itself is done by PropertyFilteredBy.
                filter = BusinessObjectBase<UnpaidDocumentRowItem>
                    .PropertyFilteredBy("CustomerName", this.View.SearchBarText)
                    .Or(BusinessObjectBase<UnpaidDocumentRowItem>.PropertyFilteredBy("Series", this.View.SearchBarText));
            }
            if (filter != null)
            {
                ((BusinessObjectCollection<UnpaidDocumentRowItem>)this.Items).ApplyFilter(filter);
            }
        }

        public override void RebindData()
        {
            base.RebindData();
            // The header is bound to the receipt again after the base rebind.
            this.View.SetHeaderDataSource(_receipt);
        }
        #endregion
        #region IPreviewReceiptPresenter implementation
        /// <summary>
        /// Stores both references for the next load; passing null for selectedDocuments makes
        /// ProvideDetailsItems rebuild the rows from the receipt.
        /// </summary>
        public void SetReceiptData(Receipt receipt, IList<UnpaidDocumentRowItem> selectedDocuments)
        {
            _receipt = receipt;
            _selectedDocuments = selectedDocuments;
        }
        #endregion

        #region IUnpaidInvoicesPresenter implementation
        /// <summary>
        /// Rows can belong to different customers, as ProvideDetailsItems resolves each one
        /// separately, so the name column is shown.
        /// </summary>
        public bool ShouldDisplayCustomerName => true;

        /// <summary>
        /// The preview is read-only, so rows cannot be selected.
        /// </summary>
        public bool ShouldAllowSelection => false;

        /// <summary>
        /// The preview shows no receipts of a document, as on the make-receipt screen.
        /// </summary>
        public Task ShowMoreInfoAsync(UnpaidDocumentRowItem unpaidDocumentRow)
        {
            throw new System.NotSupportedException();
        }
        #endregion

    }
}
