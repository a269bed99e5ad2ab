/*
 * Presents a list of receipts, either for the view's selected customer or for all customers, and
 * pairs each receipt with its customer record. The list is sorted, then narrowed by a category
 * tab, an optional date period, an invalidated-status checkbox and the search text, and the footer
 * shows the count and total value. Row actions cancel, print or reprint a single receipt, each
 * gated by permissions and validation and confirmed by the user, and each reloads the list
 * afterwards. List actions print a receipts report or export the shown rows to a PDF, which is
 * mailed when a customer is selected. Filter data is created on each begin-load, reapplies the
 * filter through its FilterChanged event, and is unhooked and disposed on unload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.CompactFramework.Mailing;
using Fenrovo.CompactFramework.Pdf;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Printing;
using TaltedexUtilities = Fenrovo.Taltedex.Business.Common.Utilities;
using TaltedexResources = Fenrovo.Taltedex.Presenters.Properties.Resources;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    /// <summary>
    /// Presenter for the receipts list view; Items, View, the category tabs and list loading come
    /// from DocumentsPresenter, which calls the overrides below.
    /// </summary>
    public class ReceiptsPresenter : DocumentsPresenter<Receipt, ReceiptRowItem, IReceiptsView>
    {
        /// <summary>
        /// Services injected through the constructor; the permission and licensing checks below all
        /// go through _configurationService.
        /// </summary>
        private readonly IConfigurationService _configurationService;
        private readonly ICreditControllerService _creditControllerService;
        private readonly IReceiptManager _receiptManager;
        private readonly IPdfService _pdfService;
        private readonly IMailService _mailService;

        /// <summary>
        /// Filter state bound to the view's filter controls; it is replaced on every
        /// OnBeginLoadViewDataAsync and set to null by OnUnloadData.
        /// </summary>
        private ReceiptsFilterData _filterData;
        
        /// <summary>
        /// The first three names are per-row actions checked by ShoulDisplayAction; the last two
        /// are list-level actions routed by the single-argument PerformActionAsync.
        /// </summary>
        private const string CancelReceiptAction = "CancelReceipt";
        private const string PrintReceiptAction = "PrintReceipt";
        private const string ReprintReceiptAction = "ReprintReceipt";
        private const string PrintReceiptsReportAction = "PrintReceiptsReport";
        private const string ExportReceiptsReportAction = "ExportReceiptsReport";

        public ReceiptsPresenter(
            IConfigurationService configurationService,
            ICreditControllerService creditControllerService,
            IReceiptManager receiptManager,
            IPdfService pdfService,
            IMailService mailService)
        {
            _configurationService = configurationService;
            _creditControllerService = creditControllerService;
            _receiptManager = receiptManager;
            _pdfService = pdfService;
            _mailService = mailService;
        }

        #region Properties

        /// <summary>
        /// These permission properties query the authorization service each time they are read, so
        /// a permission change takes effect on the next check.
        /// </summary>
        private bool CanPrintReceipts
        {
            get
            {
                return _configurationService.Authorization.CanPrintReceipts();
            }
        }

        private bool CanReprintReceipts
        {
            get
            {
                return _configurationService.Authorization.CanReprintReceipts();
            }
        }

        private bool CanCancelPrintedReceipts
        {
            get
            {
                return _configurationService.Authorization.CanCancelPrintedReceipts();
            }
        }
        
        /// <summary>
        /// True only when both the sales module and its credit controller feature are licensed;
        /// this gates the credit check in CanCancelReceipt and is passed on to CancelReceipt.
        /// </summary>
        private bool IsCreditControllerFeatureLicensed
        {
            get
            {
                return
                    _configurationService.Licensing.IsModuleLicensed(ApplicationModule<SalesModule>.Instance) &&
                    _configurationService.Licensing.IsFeatureLicensed(SalesModule.CreditControllerFeature);
            }
        }

        #endregion Properties

        #region ReceiptsPresenter overrides

        /// <summary>
        /// Sets the title, the sortable columns and the two always-shown list actions, then adds
        /// the document category tabs.
        /// </summary>
        public override void ConfigureView()
        {
            View.Title = TaltedexResources.CommonTexts_ReceiptPlural;
            View.AllowSort = true;

            var sortingList = new List<PropertyNameInfo>();
            // With a customer selected every row has the same customer, so sorting by customer
            // name is offered only for the all-customers list.
            if (View.SelectedCustomer == null)
            {
                sortingList.Add(new PropertyNameInfo("CustomerName", TaltedexResources.CommonTexts_Customer));
            }
            sortingList.Add(new PropertyNameInfo("FormattedReceiptDateTime", TaltedexResources.CommonTexts_Date));
            sortingList.Add(new PropertyNameInfo("FormattedValue", TaltedexResources.CommonTexts_Value));
            sortingList.Add(new PropertyNameInfo("Series", TaltedexResources.CommonTexts_Series));
            sortingList.Add(new PropertyNameInfo("DocumentStatusName", TaltedexResources.CommonTexts_Status));

            // The default sort is newest first by receipt date and time.
            View.SetSortingProperties(sortingList, new PropertySortDescriptor("FormattedReceiptDateTime", SortDirection.Descending));

            View.AddNavigationActions(new[] { 
                new NavigationAction(PrintReceiptsReportAction, TaltedexResources.CommonActions_Print, null, "ActionPrint") { AlwaysShown = true },
                new NavigationAction(ExportReceiptsReportAction, TaltedexResources.CommonActions_ExportToPdf, null, "ActionDownload") { AlwaysShown = true }
            });

            AddDocumentsCategories();
        }

        /// <summary>
        /// A fresh ReceiptsFilterData is created on each load, so period and checkbox choices start
        /// empty every time the view data is loaded.
        /// </summary>
        protected override Task OnBeginLoadViewDataAsync()
        {
            _filterData = new ReceiptsFilterData();

            View.AddFilter(new DetailPeriodItemDescriptor(TaltedexResources.CommonTexts_Period, "DatePeriod", DateTimePickerStyle.Full)
            {
                AllowEmptyPeriod = true,
                EmptyPeriodText = TaltedexResources.CommonTexts_NoneF
            });
            View.AddFilter(new DetailCheckBoxItemDescriptor(TaltedexResources.Receipts_ExcludeInvalidated, "ExcludeInvalidated"));

            // Subscribed before the object is bound, so changes made through the view's filter
            // controls reach OnFilterDataChanged.
            _filterData.FilterChanged += OnFilterDataChanged;

            View.FiltersDataSource = _filterData;
            View.SetSearchMode(SearchMode.Simple);
            return base.OnBeginLoadViewDataAsync();
        }

        protected override Task OnEndLoadViewDataAsync()
        {
            // The list opens on the Today tab, which ApplyFilterCore turns into a filter on
            // today's date.
            View.SelectTab(DocumentsCategory.Today.ToString());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Loads the receipts, fetches their customers in one query and builds one row per receipt,
        /// then applies the view's current sort.
        /// </summary>
        protected override BusinessObjectCollection<ReceiptRowItem> ProvideListItems()
        {
            var receipts = View.SelectedCustomer != null
                ? Receipt.GetByCustomerID(View.SelectedCustomer.ID)
                : Receipt.GetAll();

            BindingList<ReceiptRowItem> receiptRows = new BindingList<ReceiptRowItem>();
            // One query for all customers whose ID appears among the receipts; for receipts with
            // customer IDs 5, 5 and 9 the ID list is [5, 5, 9] and at most two customers come
            // back.
            var customers = Customer.GetByFilter(BusinessObject<Customer>.PropertyIn("ID", receipts.Select(item => item.CustomerID).ToList())).ToList();
            foreach (var receipt in receipts)
            {
                // When no customer matches, FirstOrDefault yields null and the row is built with a
                // null customer.
                receiptRows.Add(new ReceiptRowItem(receipt,
                    customers.FirstOrDefault(customer => customer.ID == receipt.CustomerID)));
            }
            var list = new BusinessObjectCollection<ReceiptRowItem>(receiptRows);
            list.ApplySort(View.SortDescriptor);
            return list;
        }

        /// <summary>
        /// Combines the category, period, invalidated and search conditions into one specification
        /// and applies it to Items after the base filtering.
        /// </summary>
        protected override void ApplyFilterCore()
        {
            base.ApplyFilterCore();

            IFilterSpecification<ReceiptRowItem> filter = null;

            // Category and the optional period, invalidated and search filters are ANDed; with no
            // category match and no extra filters, filter stays null and the whole list is shown.
            switch (View.SelectedCategory)
            {
                case DocumentsCategory.Today:
                    // Today compares the date part with today's date and History keeps only
                    // earlier dates, so a receipt dated after today matches neither tab.
                    filter = BusinessObject<ReceiptRowItem>.PropertyEquals("ReceiptDateWithoutTime", DateTime.Today);
                    break;

                case DocumentsCategory.History:
                    filter = BusinessObject<ReceiptRowItem>.PropertyLessThan("ReceiptDateWithoutTime", DateTime.Today);
                    break;

                case DocumentsCategory.None:
                    // The None category applies a filter that matches no row, so the list comes
                    // out empty; categories not listed here leave filter null.
                    filter = ReceiptRowItem.NoMatchingFilter;
                    break;
            }

            // Both ends of the period are inclusive on the date part; a period from the 1st to the
            // 3rd keeps receipts dated the 1st, 2nd and 3rd.
            if (_filterData.DatePeriod != null)
            {
                var periodFilter = BusinessObject<ReceiptRowItem>.PropertyGreaterOrEqualThan("ReceiptDateWithoutTime", _filterData.DatePeriod.Value.Start)
                    .And(BusinessObject<ReceiptRowItem>.PropertyLessOrEqualThan("ReceiptDateWithoutTime", _filterData.DatePeriod.Value.End));
                filter = filter == null ? periodFilter : filter.And(periodFilter);
            }

            if (_filterData.ExcludeInvalidated)
            {
                // Removes only rows whose status is Invalidated; every other status stays.
                var excludeInvalidatedFilter = BusinessObject<ReceiptRowItem>.PropertyNotEquals("DocumentStatus", DocumentStatus.Invalidated);
                filter = filter == null ? excludeInvalidatedFilter : filter.And(excludeInvalidatedFilter);
            }

            // The search text matches what the row shows: the customer's name or the series.
            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                var searchFilter = BusinessObject<ReceiptRowItem>.PropertyContains("CustomerName", View.SearchBarText)
                    .Or(BusinessObject<ReceiptRowItem>.PropertyContains("Series", View.SearchBarText));
                filter = filter == null ? searchFilter : filter.And(searchFilter);
            }

            Items.ApplyFilter(filter);
        }

        /// <summary>
        /// First line is the receipt count with singular or plural text, second line the Total
        /// value label followed by the sum of row values in the default currency.
        /// </summary>
        protected override string FormatFooter(long count)
        {
            return String.Format("{0}\n{1}{2}",
                TaltedexUtilities.FormatCount(count, TaltedexResources.CommonTexts_Receipt, TaltedexResources.CommonTexts_ReceiptPlural, true),
                TaltedexUtilities.FormatLabelText(TaltedexResources.CommonTexts_TotalValue),
                TaltedexUtilities.FormatCurrencyValue(Items.Sum(item => item.Value), ApplicationContext.Current.DefaultCurrency));
        }

        /// <summary>
        /// A null row does nothing; otherwise a preview view is opened and disposed by the using
        /// block once the display call completes.
        /// </summary>
        protected override async Task OnShowDocumentAsync(ReceiptRowItem documentItem)
        {
            if (documentItem != null)
            {
                using (IPreviewReceiptView view = GetView<IPreviewReceiptView>())
                {
                    // In the all-customers list no customer is selected, so the receipt's customer
                    // is loaded by its ID and wrapped in a row item.
                    view.SelectedCustomer = View.SelectedCustomer ?? new CustomerRowItem(Customer.GetByID(documentItem.CustomerID));
                    ((PreviewReceiptPresenter)view.Presenter).SetReceiptData(documentItem.BusinessObject, null);
                    await View.DisplayPresentationViewAsync(view);
                }
            }
        }

        /// <summary>
        /// Handles the two list-level actions here and passes every other action to the base
        /// presenter.
        /// </summary>
        public override Task PerformActionAsync(NavigationAction action)
        {
            if (action.Name == PrintReceiptsReportAction)
            {
                return PrintReceiptsReport();
            }
            else if (action.Name == ExportReceiptsReportAction)
            {
                return ExportReceiptsReport();
            }
            return base.PerformActionAsync(action);
        }

        /// <summary>
        /// The event is unhooked before disposal, and the field is nulled so a second unload skips
        /// this block and the next load creates new filter data.
        /// </summary>
        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }
            // Clears the binding so the view does not hold on to the disposed filter object.
            View.FiltersDataSource = null;
        }

        /// <summary>
        /// Rebinding in the base leaves the filter controls unbound, so the current filter data is
        /// reattached afterwards.
        /// </summary>
        public override void RebindData()
        {
            base.RebindData();
            View.FiltersDataSource = _filterData;
        }

        #endregion ReceiptsPresenter overrides

        #region Public methods

        /// <summary>
        /// Runs a row action on the selected receipt; with no selection only a warning is shown,
        /// and action names other than cancel, print and reprint do nothing.
        /// </summary>
        public async Task PerformActionAsync(NavigationAction action, ReceiptRowItem selectedRowItem)
        {
            if (selectedRowItem != null)
            {
                switch (action.Name)
                {
                    case CancelReceiptAction:
                        // Checks run before the question, so the user is asked to confirm only
                        // when the receipt may be cancelled.
                        if (CanCancelReceipt(selectedRowItem))
                        {
                            if (await View.ShowYesNoQuestionAsync(TaltedexResources.Receipts_CancelConfirmation) == ViewResult.Yes)
                            {
                                // The licensing flag is passed so the cancellation knows whether
                                // credit controller rules apply.
                                _receiptManager.CancelReceipt(selectedRowItem.BusinessObject, IsCreditControllerFeatureLicensed);
                                await LoadListDataAsync();
                            }
                        }
                        break;

                    case PrintReceiptAction:
                    case ReprintReceiptAction:
                        if (CanPrintReceipt(selectedRowItem))
                        {
                            var document = selectedRowItem.BusinessObject;

                            if (await View.ShowYesNoQuestionAsync(action.Name == PrintReceiptAction
                                    ? TaltedexResources.Receipts_ConfirmPrintReceipt
                                    : TaltedexResources.Receipts_ConfirmReprintReceipt) == ViewResult.Yes)
                            {
                                // Print and reprint share this path; the third argument is true
                                // only for the reprint action.
                                await new PrintDocumentTask(View, document, action.Name == ReprintReceiptAction).ExecuteAsync();
                                // Reloads the list so the row's new status is shown and its
                                // available actions are recomputed.
                                await LoadListDataAsync();
                            }
                        }
                        break;
                }
            }
            else
            {
                await View.ShowWarningAsync(TaltedexResources.Receipts_EmptySelectionWarning);
            }
        }

        #endregion Public methods

        #region Protected members

        /// <summary>
        /// Builds the row's action group from ShoulDisplayAction; the group can be empty when no
        /// action qualifies.
        /// </summary>
        protected override NavigationGroup GetDocumentActions(ReceiptRowItem documentItem)
        {
            var actions = new NavigationGroup("ReceiptOptions");
            if (ShoulDisplayAction(CancelReceiptAction, documentItem))
            {
                actions.Items.Add(new NavigationAction(CancelReceiptAction, TaltedexResources.CommonActions_Cancel, null, "ActionCancel"));
            }
            if (ShoulDisplayAction(PrintReceiptAction, documentItem))
            {
                actions.Items.Add(new NavigationAction(PrintReceiptAction, TaltedexResources.CommonActions_Print, null, "ActionPrint"));
            }
            if (ShoulDisplayAction(ReprintReceiptAction, documentItem))
            {
                actions.Items.Add(new NavigationAction(ReprintReceiptAction, TaltedexResources.CommonActions_Reprint, null, "ActionPrint"));
            }
            return actions;
        }

        /// <summary>
        /// Checks run in order and the first one that fails shows its warning and returns false; a
        /// row without a business object fails without any warning.
        /// </summary>
        private bool CanCancelReceipt(ReceiptRowItem selectedRowItem)
        {
            if (selectedRowItem.BusinessObject != null)
            {
                // Check if receipt is printed and user can cancel printed receipts
                if (selectedRowItem.DocumentStatus == DocumentStatus.Printed && !CanCancelPrintedReceipts)
                {
                    View.ShowWarningAsync(TaltedexResources.Receipts_NoPermissionForCancelPrintedReceipts);
                    return false;
                }

                // Validate print template
                var validationResult = selectedRowItem.ValidatePrintTemplate();
                if (!validationResult.IsValid)
                {
                    View.ShowWarningAsync(validationResult.Message);
                    return false;
                }

                // Check credit controller restrictions
                if (IsCreditControllerFeatureLicensed && !_creditControllerService.CanRevoke(selectedRowItem.BusinessObject, View.SelectedCustomer.ID))
                {
                    View.ShowWarningAsync(TaltedexResources.Receipts_CreditRestrictionsViolated);
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Allows printing only for receipts whose payment mode maps to the Receipt document type,
        /// whose print template validates, and whose series has a print layout.
        /// </summary>
        private bool CanPrintReceipt(ReceiptRowItem selectedRowItem)
        {
            if (selectedRowItem.BusinessObject != null)
            {
                // Validate document type
                if (selectedRowItem.BusinessObject.PaymentMode.DocumentType != DocumentType.Receipt)
                {
                    View.ShowWarningAsync(TaltedexResources.Receipts_CannotPrintDocumentType);
                    return false;
                }

                // Validate print template
                var validationResult = selectedRowItem.ValidatePrintTemplate();
                if (!validationResult.IsValid)
                {
                    View.ShowWarningAsync(validationResult.Message);
                    return false;
                }

                // Validate document layout
                var documentSeries = DocumentSeries.GetBySeries(selectedRowItem.BusinessObject.Series, DocumentType.Receipt);
                // A series that is not found does not block printing; only a found series without
                // a PrintLayoutID does.
                if (documentSeries != null)
                {
                    if (!documentSeries.PrintLayoutID.HasValue)
                    {
                        View.ShowWarningAsync(TaltedexResources.Receipts_NoPrintLayoutOnSeries);
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decides which row actions appear. Cancel needs a selected customer and either a
        /// not-printed receipt or permission to cancel printed ones. Print needs print permission
        /// and a receipt that is neither printed nor invalidated. Reprint needs reprint permission
        /// and a printed receipt. None of the three is offered for a synchronized receipt, and
        /// unknown names return true.
        /// </summary>
        private bool ShoulDisplayAction(string actionName, ReceiptRowItem receiptRow)
        {
            switch (actionName)
            {
                case CancelReceiptAction:
                    // For example, a printed receipt with a customer selected but no permission to
                    // cancel printed receipts makes both alternatives false, so Cancel is not
                    // shown.
                    if ((receiptRow.DocumentStatus != DocumentStatus.Printed && View.SelectedCustomer != null)
                       || (View.SelectedCustomer != null && CanCancelPrintedReceipts))
                    {
                        if (receiptRow.DocumentStatus == DocumentStatus.Invalidated || receiptRow.BusinessObject.IsSynchronized)
                        {
                            return false;
                        }
                        return true;
                    }
                    return false;

                case PrintReceiptAction:
                    if (CanPrintReceipts)
                    {
                        if (receiptRow.BusinessObject.IsSynchronized || receiptRow.DocumentStatus == DocumentStatus.Printed || receiptRow.DocumentStatus == DocumentStatus.Invalidated)
                        {
                            return false;
                        }
                        return true;
                    }
                    return false;

                case ReprintReceiptAction:
                    if (CanReprintReceipts)
                    {
                        // A receipt must be in Printed status to be reprinted, so invalidated
                        // receipts never qualify.
                        if (receiptRow.BusinessObject.IsSynchronized || receiptRow.DocumentStatus != DocumentStatus.Printed || receiptRow.DocumentStatus == DocumentStatus.Invalidated)
                        {
                            return false;
                        }
                        return true;
                    }
                    return false;
                default:
                    return true;
            }
        }

        #endregion Protected members

        #region Private implementation
        
        /// <summary>
        /// An empty list does nothing; otherwise a confirmed report stamped with the current time
        /// is built from every row in Items and sent to printing.
        /// </summary>
        private async Task PrintReceiptsReport()
        {
            if (Items.Count > 0)
            {
                var receiptsReport = new ReceiptsReport
                {
                    Status = DocumentStatus.Confirmed,
                    PrintDate = DateTime.Now
                };
                receiptsReport.SetReceipts(new BusinessObjectCollection<Receipt>(Items.Select(p => p.BusinessObject).ToList()));
                await new PrintDocumentTask(View, receiptsReport, false, false).ExecuteAsync();
            }
        }

        /// <summary>
        /// Builds the export PDF in memory: a title, a table of the rows, a total, and a footer
        /// naming the employee and the export time.
        /// </summary>
        private IPdfDocument GeneratePdfDocument()
        {
            // The file name is the plural receipts text, an underscore, then the selected
            // customer's name or the current date as yyyyMMdd, with a .pdf extension.
            string fileName = String.Format("{0}_{1}.pdf", TaltedexResources.CommonTexts_ReceiptPlural,
                View.SelectedCustomer != null ? View.SelectedCustomer.Name : DateTime.Now.ToString("yyyyMMdd"));
            var document = _pdfService.CreateDocument(fileName);
            _pdfService.PrepareDocument(document);
            document.DrawText(TaltedexResources.CommonTexts_ReceiptPlural.ToUpper(), -1, -1, false, HorizontalAlignment.Right, PdfTextStyle.Title);
            document.DrawEmptyLine();

            var tableDescription = new PdfTableDescription();
            tableDescription.AddColumnDescription(new PdfColumnDescription("CustomerName", TaltedexResources.CommonTexts_Customer, 120));
            tableDescription.AddColumnDescription(new PdfColumnDescription("PaymentMode", TaltedexResources.CommonTexts_PaymentMode, 70));
            tableDescription.AddColumnDescription(new PdfColumnDescription("FormattedReceiptDateTime", TaltedexResources.CommonTexts_Date, 100));
            tableDescription.AddColumnDescription(new PdfColumnDescription("Series", TaltedexResources.CommonTexts_Series, 110));
            tableDescription.AddColumnDescription(new PdfColumnDescription("DocumentStatusName", TaltedexResources.CommonTexts_Status, 60));
            tableDescription.AddColumnDescription(new PdfColumnDescription("FormattedValue", TaltedexResources.CommonTexts_Value, -1, true));
            // Each column reads the row property named in its description, and every cell uses the
            // Cell text style.
            document.DrawTable(tableDescription, Items, _ => PdfTextStyle.Cell.Name, true, true);

            // The Total label is drawn using the table's width for columns 0 to 4, the five
            // columns before Value, and the sum is drawn after it.
            document.DrawText(TaltedexResources.CommonTexts_Total, tableDescription.GetTotalWidth(0, 4), -1, true, HorizontalAlignment.Center, PdfTextStyle.Header);
            // This total sums the business objects' Value, while the footer sums the row items'
            // Value.
            document.DrawText(TaltedexUtilities.FormatCurrencyValue(Items.Sum(p => p.BusinessObject.Value), ApplicationContext.Current.DefaultCurrency), -1, -1, true, HorizontalAlignment.Center, PdfTextStyle.Header);
            
            document.DrawEmptyLine();
            document.DrawEmptyLine();
            // The employee name and the export time at second precision close the document.
            document.DrawText(TaltedexResources.CommonTexts_Employee + ": " + ApplicationContext.Current.CurrentEmployeeInfo.Name, -1, -1, false, HorizontalAlignment.Left, PdfTextStyle.Cell);
            document.DrawText(TaltedexResources.CommonTexts_Date + ": " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"), -1, -1, false, HorizontalAlignment.Left, PdfTextStyle.Cell);
            return document;
        }

        /// <summary>
        /// An empty list exports nothing. Otherwise the PDF is built on a worker task, then saved
        /// and opened, and when a customer is selected it is mailed to that customer's address.
        /// </summary>
        private async Task ExportReceiptsReport()
        {
            if (Items.Count > 0)
            {
                // Task.Run moves the PDF drawing off the calling context; saving, opening and
                // mailing continue after the await.
                var document = await Task.Run(() => GeneratePdfDocument());
                _pdfService.SaveDocument(document);
                _pdfService.OpenDocument(document, View);
                if (View.SelectedCustomer != null)
                {
                    // The attachment path comes from document.FilePath, so the mail is prepared
                    // only after SaveDocument has run.
                    var mailInfo = new MailInfo
                    {
                        Recipients = new[] { View.SelectedCustomer.BusinessObject.Address.Email },
                        Subject = TaltedexResources.CommonTexts_ReceiptPlural + "_" + View.SelectedCustomer.Name,
                        Body = TaltedexResources.Operations_AutomaticMailBody,
                        Attachment = new List<string> { document.FilePath }
                    };
                    _mailService.SendMail(mailInfo, View);
                }
            }
        }

        #endregion Private implementation
        
        #region Event handlers

        /// <summary>
        /// Reapplies the filter on each change, but only if the view lock can be taken; if it
        /// cannot, that change does not trigger a refresh.
        /// </summary>
        private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (AquireViewLock(true))
            {
                try
                {
                    // IsBusy stays true while the filter is applied, and the finally block clears
                    // it and releases the lock even when ApplyFilterAsync throws.
                    _filterData.IsBusy = true;
                    await ApplyFilterAsync();
                }
                finally
                {
                    _filterData.IsBusy = false;
                    ReleaseViewLock();
                }
            }
        }

        #endregion Event handlers
    }
}
