/*
 * Lists the sales or returns of one customer, or of all customers, and runs the actions a user can
 * take on each listed document. OnBeginLoadViewDataAsync builds a fresh SalesFilterData and the
 * filter controls. ProvideListItems loads the rows, merging unfinished documents with stored ones,
 * and ApplyFilterCore folds the category tab, the filter model and the search text into one
 * specification; OnFilterDataChanged re-runs that filter under the view lock. GetDocumentActions
 * offers actions that depend on the row's state, and PerformActionAsync dispatches on the action
 * name to a validation helper and then an operation, after which the row is removed, refetched or
 * the list reloaded. PDF export takes a web, local or IsBeltazo route; each one builds a file,
 * mails it to the customer's address and opens it.
 */
namespace Fenrovo.Taltedex.Presenters.Sales
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using CompactFramework.BusinessObjects;
    using CompactFramework.Collections;
    using CompactFramework.ComponentModel;
    using CompactFramework.Connectivity;
    using CompactFramework.IO;
    using CompactFramework.Licensing;
    using CompactFramework.Mailing;
    using CompactFramework.Pdf;
    using CompactFramework.Presentation;
    using CompactFramework.Runtime;
    using CompactFramework.Utils;
    using Documents;
    using Properties;
    using Printing;
    using Receipts;
    using Customers;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Operations;
    using Business;
    using Business.Common;
    using Business.Interfaces;
    using Business.Model;
    using Business.Model.Activities;
    using Business.Model.Common;
    using Business.Model.Customers;
    using Business.Model.Documents;
    using Business.Model.Organization;
    using Business.Model.Printing;
    using Business.Model.Products;
    using Business.Model.Sales;
    using Business.Services;

    /// <summary>
    /// The generic arguments bind the documents list to Sale business objects shown as SaleRowItem
    /// rows in an ISalesView. View and Items are not declared here and are used as inherited
    /// members; the overrides below fill in the load, filter, footer and document hooks.
    /// </summary>
    public class SalesPresenter : DocumentsPresenter<Sale, SaleRowItem, ISalesView>
    {
        #region Private members

        /// <summary>
        /// Most business work goes through this service: the sale and stock managers, the credit
        /// and operation checks, configuration and licensing, deleting and cancelling sales, and
        /// server-side PDF generation.
        /// </summary>
        private readonly IOperationService _operationService;
        private readonly IPdfService _pdfService;
        private readonly IMailService _mailService;
        private readonly INetworkService _networkService;
        private readonly IDocumentManager _documentManager;
        /// <summary>
        /// Holds the current filter values. It is created anew on every load in
        /// OnBeginLoadViewDataAsync, and it is unsubscribed, disposed and set to null in
        /// OnUnloadData. Because of this it can be null, and ApplyFilterCore checks for that before
        /// reading it.
        /// </summary>
        private SalesFilterData _filterData;

        /// <summary>
        /// These names are both the keys of the actions built in GetDocumentActions and the case
        /// labels in PerformActionAsync. An action whose name matches no case falls through the
        /// switch and does nothing.
        /// </summary>
        private const string NavigationActionDelete = "Delete";
        private const string NavigationActionModify = "Modify";
        private const string NavigationActionFinalize = "Finalize";
        private const string NavigationActionCancel = "Cancel";
        private const string NavigationActionPrint = "Print";
        private const string NavigationActionReprint = "Reprint";
        private const string NavigationActionReceipt = "Receipt";
        private const string NavigationActionExportToPdf = "ExportToPdf";
        private const string NavigationActionViewQRCode = "ViewQRCode";

        

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor only stores the injected services. Everything that needs the view waits
        /// for ConfigureView and the load hooks.
        /// </summary>
        public SalesPresenter(IOperationService operationService, IPdfService pdfService,
            IMailService mailService, INetworkService networkService, IDocumentManager documentManager)
        {
            _operationService = operationService;
            _pdfService = pdfService;
            _mailService = mailService;
            _networkService = networkService;
            _documentManager = documentManager;
        }
        #endregion

        #region Overrides
        public override void ConfigureView()
        {
            // Two view flags pick one of four titles: unconfirmed returns, unconfirmed sales,
            // returns, or sales.
            if (View.ShowOnlyUnconfirmedSales)
                View.Title = View.DisplayReturns ? Resources.Sales_UnconfirmedReturns : Resources.Sales_UnconfirmedSales;
            else

                View.Title = View.DisplayReturns ? Resources.CommonTexts_ReturnPlural : Resources.CommonTexts_SalePlural;

            AddDocumentsCategories();
            View.AllowSort = true;
            // Sorting works by property name strings, so these names must match SaleRowItem
            // properties. The list starts sorted by sale date, newest first.
            View.SetSortingProperties(new List<PropertyNameInfo>
            {
                new PropertyNameInfo("FormattedSaleDateTime", Resources.CommonTexts_Date),
                new PropertyNameInfo("FormattedWeight", Resources.CommonTexts_Weight),
                new PropertyNameInfo("FormattedTotalValue", Resources.CommonTexts_TotalValue)
            }, new PropertySortDescriptor("FormattedSaleDateTime", SortDirection.Descending));
        }

        protected override Task LoadFiltersData()
        {
            // Notifications are switched off while the employee combo gets its data source.
            // Otherwise filling the combo could raise FilterChanged and re-run the filter in the
            // middle of loading.
            _filterData.SuppressChangeNotifications = true;

            // When a customer is selected, only employees with sales for that customer are listed.
            // When no customer is selected, a null ID is passed.
            var employees = _operationService.SaleManager.GetEmployeesWithSales(View.SelectedCustomer?.ID);
            var empFilter = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(SalesFilterData.EmployeeID));
            empFilter.DataSource = employees;
            View.UpdateFilterProperties(empFilter);

            _filterData.SuppressChangeNotifications = false;
            return Task.CompletedTask;
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            // The new filter model starts with the current employee's ID, so the employee filter
            // begins on the signed-in employee and not on "all".
            _filterData = new SalesFilterData(ApplicationContext.Current.CurrentEmployeeInfo.ID);
            View.AddFilter(new DetailComboBoxItemDescriptor(View.DisplayReturns ? Resources.Operations_ReturnType : Resources.Operations_SaleType,
                nameof(SalesFilterData.SaleTypeID), "ID", "Name", SalesFilterData.GetSaleTypes(View.DisplayReturns)));
            // The state filter is added only when the PendingSales setting is true; the setting
            // defaults to false. Without it, SaleStateID is never set by the user, so the state
            // condition in ApplyFilterCore does not apply.
            if(ApplicationContext.Current.GetSetting<bool>("PendingSales", false))
            {
                View.AddFilter(new DetailComboBoxItemDescriptor(Resources.CommonTexts_Status, nameof(SalesFilterData.SaleStateID),
                    "ID", "Name", SalesFilterData.GetSaleStates()));
            }
            // An empty period is allowed, which leaves DatePeriod without a value. ApplyFilterCore
            // then adds no date range.
            View.AddFilter(new DetailPeriodItemDescriptor(Resources.CommonTexts_Period, nameof(SalesFilterData.DatePeriod),
                DateTimePickerStyle.ShortDate)
            {
                AllowEmptyPeriod = true,
                EmptyPeriodText = Resources.CommonTexts_NoneF
            });
            // The employee combo is created without a data source. LoadFiltersData fills it later
            // with the employees who have sales.
            View.AddFilter(new DetailComboBoxItemDescriptor(Resources.CommonTexts_Employee, nameof(SalesFilterData.EmployeeID), "ID", "Name"));
            // This subscription is paired with the unsubscription in OnUnloadData. Without it,
            // changes to the filter would not re-filter the list.
            _filterData.FilterChanged += OnFilterDataChanged;

            View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced));
            View.FiltersDataSource = _filterData;

            // The base load runs only after the filter model and its controls are in place, so
            // filtering during the load can already read _filterData.
            return base.OnBeginLoadViewDataAsync();
        }

        protected override Task OnEndLoadViewDataAsync()
        {
            // The unconfirmed view opens on the All tab, so every unconfirmed document shows
            // whatever its date. The normal view opens on Today.
            View.SelectTab(View.ShowOnlyUnconfirmedSales ? DocumentsCategory.All.ToString() : DocumentsCategory.Today.ToString());
            return Task.CompletedTask;
        }

        protected override BusinessObjectCollection<SaleRowItem> ProvideListItems()
        {
            var customerID = View.SelectedCustomer?.ID;
            var isReturns = View.DisplayReturns;
            // Both queries follow the same rule: restricted to the selected customer when there is
            // one, otherwise across all customers, and to returns or sales depending on the view.
            var sales = customerID != null ? Sale.GetByCustomerIDs(new int[]{ customerID.Value }, isReturns) : Sale.GetAll(isReturns);
            var pendingSales = customerID != null ? Sale.GetUnfinishedByCustomerID(customerID.Value, isReturns) : Sale.GetUnfinishedAll(isReturns);

            // An unfinished entry whose UHeaderID also appears in the sales list is dropped, so
            // the same header does not show twice. For each header only the first matching
            // unfinished entry is removed.
            foreach (var uHeaderID in sales.Where(s => s.UHeaderID.HasValue).Select(s => s.UHeaderID.Value).Distinct().ToList())
            {
                var sFound = pendingSales.FirstOrDefault(s => s.UHeaderID == uHeaderID);
                if (sFound != null)
                {
                    pendingSales.Remove(sFound);
                }
            }

            var salesList = new BindingList<SaleRowItem>();
            // OrdinalNo numbers the rows as they are added. Unfinished entries take the first
            // numbers, and each sale header takes the next number after them.
            var ordinalNo = 1;

            foreach (var sp in pendingSales)

            {
                // Each unfinished entry gets its own number. With two of them they are numbered 1
                // and 2, and ordinalNo moves on to 3.
                salesList.Add(new SaleRowItem(sp) { OrdinalNo = ordinalNo++ });
            }

            // GroupBy keeps the order in which each header first appears, and sales without a
            // header form one group with a null key.
            foreach (var group in sales.GroupBy(s => s.UHeaderID, s => s))
            {
                // All rows of one header share one number, and sales without a header get 0. With
                // pending rows 1 and 2, header 7 with two rows and header 9 with one row, both
                // header 7 rows get 3 and the header 9 row gets 4. Headerless rows get 0 and do
                // not move the counter.
                var groupHeaderOrdinalNo = group.Key.HasValue ? ordinalNo : 0;

                foreach (var sale in group)
                {
                    salesList.Add(new SaleRowItem(sale) { OrdinalNo = groupHeaderOrdinalNo });
                }

                if (groupHeaderOrdinalNo > 0) ordinalNo++;
            }

            var itemCollection = new BusinessObjectCollection<SaleRowItem>(salesList);
            // The ordinal numbers are set before this sort, so they follow the grouping and not
            // the date order the list then shows.
            itemCollection.ApplySort(new PropertySortDescriptor(nameof(SaleRowItem.FormattedSaleDateTime), SortDirection.Descending));

            return itemCollection;
        }

        protected override void ApplyFilterCore()
        {
            base.ApplyFilterCore();

            // The None category hides every row with a filter that matches nothing, and skips the
            // other conditions.
            if (View.SelectedCategory == DocumentsCategory.None)
            {
                Items.ApplyFilter(BusinessObject<SaleRowItem>.NoMatchingFilter);
                return;
            }

            IFilterSpecification<SaleRowItem> filterSpec = null;

            // Only Today and History add a date condition. Today keeps rows dated today and
            // History keeps earlier rows. Any other category, such as All, adds nothing here.
            switch (View.SelectedCategory)
            {
                case DocumentsCategory.Today:
                    filterSpec = BusinessObjectBase<SaleRowItem>.PropertyEquals(nameof(SaleRowItem.SaleDateWithoutTime), DateTime.Today);
                    break;
                case DocumentsCategory.History:
                    filterSpec = BusinessObjectBase<SaleRowItem>.PropertyLessThan(nameof(SaleRowItem.SaleDateWithoutTime), DateTime.Today);
                    break;
            }
            if (View.ShowOnlyPendingSales)
            {
                var pendingFilterSpec = BusinessObjectBase<SaleRowItem>.PropertyEquals(nameof(SaleRowItem.IsUnfinished), true);
                // Every condition below is joined with And in the same way, so a row must pass all
                // active conditions. The first active condition starts the specification.
                filterSpec = filterSpec == null ? pendingFilterSpec : filterSpec.And(pendingFilterSpec);
            }
            // The unconfirmed condition is kept in its own variable because the check after
            // ApplyFilter uses it again on its own.
            IFilterSpecification<SaleRowItem> unconfirmedFilterSpec = null;
            if (View.ShowOnlyUnconfirmedSales)
            {
                unconfirmedFilterSpec = new ExpressionFilterSpecification<SaleRowItem>(item => item.BusinessObject.IsUnconfirmed);
                filterSpec = filterSpec == null ? unconfirmedFilterSpec : filterSpec.And(unconfirmedFilterSpec);
            }

            if (_filterData != null)
            {
                // A SaleTypeID of 0 or less means that any type is accepted. The lambda reads
                // _filterData when the filter is evaluated, not when it is built.
                if(_filterData.SaleTypeID > 0)
                {
                    var saleTypeFilterSpec = new ExpressionFilterSpecification<SaleRowItem>(item => item.BusinessObject.SaleTypeID == _filterData.SaleTypeID);
                    filterSpec = filterSpec == null ? saleTypeFilterSpec : filterSpec.And(saleTypeFilterSpec);
                }

                if (_filterData.SaleStateID > 0)
                {
                    // The state filter compares IsUnfinished with the choice made in the filter
                    // model, so one state keeps unfinished rows and the other keeps the rest.
                    var pendingFilterSpec = BusinessObjectBase<SaleRowItem>.PropertyEquals(nameof(SaleRowItem.IsUnfinished), _filterData.IsUnfinishedSelected);
                    filterSpec = filterSpec == null ? pendingFilterSpec : filterSpec.And(pendingFilterSpec);
                }

                if (_filterData.DatePeriod.HasValue)
                {
                    // Both ends of the period are inclusive, and they are compared with the date
                    // part only. A period from the 1st to the 3rd therefore keeps rows dated the
                    // 1st, 2nd and 3rd.
                    var datePeriodSpec = BusinessObjectBase<SaleRowItem>.PropertyGreaterOrEqualThan(nameof(SaleRowItem.SaleDateWithoutTime), _filterData.DatePeriod.Value.Start)
                        .And(BusinessObjectBase<SaleRowItem>.PropertyLessOrEqualThan(nameof(SaleRowItem.SaleDateWithoutTime), _filterData.DatePeriod.Value.End));
                    filterSpec = filterSpec == null ? datePeriodSpec : filterSpec.And(datePeriodSpec);
                }

                // An EmployeeID of -1 means all employees, and no employee condition is added.
                if (_filterData.EmployeeID != -1)
                {
                    var employeeIdSpec = BusinessObjectBase<SaleRowItem>.PropertyEquals(nameof(SaleRowItem.EmployeeID), _filterData.EmployeeID);
                    filterSpec = filterSpec == null ? employeeIdSpec : filterSpec.And(employeeIdSpec);
                }
            }
            // The search text matches what the row shows: the customer's name, the sale type or the series.
            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                var searchFilterSpec = BusinessObjectBase<SaleRowItem>.PropertyContains(nameof(SaleRowItem.Customer), View.SearchBarText)
                    .Or(BusinessObjectBase<SaleRowItem>.PropertyContains(nameof(SaleRowItem.SaleType), View.SearchBarText))
                    .Or(BusinessObjectBase<SaleRowItem>.PropertyContains(nameof(SaleRowItem.Series), View.SearchBarText));
                filterSpec = filterSpec == null ? searchFilterSpec : filterSpec.And(searchFilterSpec);
            }
            // When no condition applies, filterSpec stays null and is passed to ApplyFilter as it
            // is.
            Items.ApplyFilter(filterSpec);

            // This check uses only the unconfirmed condition against the whole collection, not the
            // combined filter. The view's result is set to Cancel only when no unconfirmed
            // document is left at all, even if other filters currently hide some.
            if (View.ShowOnlyUnconfirmedSales && Items.GetByFilter(unconfirmedFilterSpec).IsNullOrEmpty())
            {
                View.Result = ViewResult.Cancel;
            }
        }

        protected override void UpdateFooter()
        {
            // The footer and the totals are updated together, so every footer refresh also
            // recomputes the value and weight sums.
            UpdateTotals();
        }

        protected override string FormatFooter(long count)
        {
            // The singular and plural texts follow the returns flag, so the count reads as sales
            // or as returns.
            var singleText = View.DisplayReturns ? Resources.CommonTexts_Return : Resources.CommonTexts_Sale;
            var pluralText = View.DisplayReturns ? Resources.CommonTexts_ReturnPlural : Resources.CommonTexts_SalePlural;
            return Utilities.FormatCount(count, singleText, pluralText, !View.DisplayReturns);
        }

        protected override async Task OnShowDocumentAsync(SaleRowItem documentItem)
        {
            // The detail view is disposed when the using block ends, after the modal display
            // returns.
            using (var saleView = GetView<ISaleView>())
            {
                // The unfinished flag is passed on because an unfinished document and a stored one
                // are shown from the same SaleID.
                saleView.SaleID = documentItem.ID;
                saleView.IsUnfinished = documentItem.IsUnfinished;
                await View.DisplayPresentationViewAsync(saleView, PredefinedButtons.Close);
            }
        }

        protected override void OnUnloadData()
        {
            // The handler is removed before disposal, so a disposed filter model cannot raise
            // FilterChanged into this presenter.
            base.OnUnloadData();

            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }
            // The view's filter source is cleared, so the view does not keep a reference to the
            // disposed model.
            View.FiltersDataSource = null;
        }

        public override void RebindData()
        {
            base.RebindData();
            // After the base rebind, the existing filter model is attached again. The current
            // filter values stay as they are and are not rebuilt.
            View.FiltersDataSource = _filterData;
        }
        #endregion

        #region Public members

        /// <summary>
        /// Passes through the operation service's currency-price setting.
        /// </summary>
        public bool ShouldDisplayBanks
        {
            get
            {
                return _operationService.UseCurrencyPrices;
            }
        }

        #endregion

        #region Protected members
        protected override NavigationGroup GetDocumentActions(SaleRowItem saleItem)
        {
            var optionsGroup = new NavigationGroup("SaleOptions");
            // In multiple selection mode no per-document actions are offered, and the returned
            // group is empty.
            if (View.SelectionMode != SelectionMode.Multiple)
            {
                // Unfinished documents offer delete and finalize. Modify needs a current visit,
                // and PDF export is offered unless IsBeltazo is set.
                if (saleItem.IsUnfinished)
                {
                    // delete & finalize
                    optionsGroup.Items.Add(new NavigationAction(NavigationActionDelete, Resources.CommonActions_Delete));
                    optionsGroup.Items.Add(new NavigationAction(NavigationActionFinalize, Resources.CommonActions_Finalize));
                    if (ApplicationContext.Current.CurrentVisit != null)
                    {
                        // modify
                        optionsGroup.Items.Add(new NavigationAction(NavigationActionModify, Resources.CommonActions_Modify));
                    }

                    if (!TaltedexClients.IsBeltazo)
                    {
                        // export to pdf
                        optionsGroup.Items.Add(new NavigationAction(NavigationActionExportToPdf, Resources.CommonActions_ExportToPdf));
                    }
                }
                else
                {
                    // cancel
                    if (saleItem.BusinessObject.CanBeCanceled())
                    {
                        // The business object decides whether cancel, print and reprint apply, so
                        // a stored document can show any combination of them.
                        optionsGroup.Items.Add(new NavigationAction(NavigationActionCancel, Resources.CommonActions_Cancel));
                    }

                    // print
                    if (saleItem.BusinessObject.CanBePrinted())
                    {
                        optionsGroup.Items.Add(new NavigationAction(NavigationActionPrint, Resources.CommonActions_Print));
                    }
                    if (saleItem.BusinessObject.CanBeReprinted())
                    {
                        optionsGroup.Items.Add(new NavigationAction(NavigationActionReprint, Resources.CommonActions_Reprint));
                    }

                    //receipt
                    if (ApplicationContext.Current.CurrentVisit != null && _operationService.ConfigurationService.Authorization.CanMakeReceipts() &&
                        saleItem.BusinessObject.CanBeEncashed())
                    {
                        // A receipt needs all three: a current visit, authorization to make
                        // receipts, and a sale that can still be encashed.
                        optionsGroup.Items.Add(new NavigationAction(NavigationActionReceipt, Resources.CommonActions_Receipt));
                    }

                    if (saleItem.IsPrinted)
                    {
                        // PrepareQRCode runs before the property check, so the PrintQRCode
                        // property it may add decides whether the QR action is offered. This call
                        // happens each time the actions are built for a printed row.
                        _operationService.SaleManager.PrepareQRCode(saleItem.BusinessObject);
                        if (saleItem.BusinessObject.HasProperty("PrintQRCode"))
                        {
                            optionsGroup.Items.Add(new NavigationAction(NavigationActionViewQRCode, Resources.CommonActions_ViewQRCode));
                        }
                    }

                    // export to pdf
                    optionsGroup.Items.Add(new NavigationAction(NavigationActionExportToPdf, Resources.CommonActions_ExportToPdf));
                }
            }

            return optionsGroup;
        }

        public async Task PerformActionAsync(NavigationAction action, SaleRowItem saleItem)
        {
            // Each case runs its validation first. Delete and cancel show any message and then ask
            // for confirmation. Modify and finalize show the message only when the validation
            // fails.
            switch (action.Name)
            {
                case NavigationActionDelete:
                    // A message is shown even when deletion is still allowed. A synchronized sale
                    // fails without a message, so nothing is shown and no question is asked.
                    var deleteValidationResult = CanDeleteSale(saleItem);
                    if (!string.IsNullOrEmpty(deleteValidationResult.Message))
                    {
                        await View.ShowWarningAsync(deleteValidationResult.Message);
                    }
                    if (deleteValidationResult.IsValid &&
                        await View.ShowYesNoQuestionAsync(View.DisplayReturns ? Resources.Sales_ConfirmDeleteReturn : Resources.Sales_ConfirmDeleteSale) == ViewResult.Yes)
                    {
                        // Deletion goes by UHeaderID and relies on it having a value. The row is
                        // then removed locally without reloading the list.
                        _operationService.DeleteUnfinishedSale(saleItem.BusinessObject.UHeaderID.Value);
                        RemoveSale(saleItem);
                    }
                    break;
                case NavigationActionModify:
                    // When the check fails with no message, for example for a synchronized sale,
                    // the action does nothing visible.
                    var modifyValidationResult = CanModifySale(saleItem);
                    if (modifyValidationResult.IsValid)
                    {
                        await ModifySaleAsync(saleItem);
                    }
                    else if (!string.IsNullOrEmpty(modifyValidationResult.Message))
                    {
                        await View.ShowWarningAsync(modifyValidationResult.Message);
                    }
                    break;
                case NavigationActionFinalize:
                    var finalizeValidationResult = CanFinalizeSale(saleItem);
                    if (finalizeValidationResult.IsValid)
                    {
                        await FinalizeSaleAsync(saleItem);
                    }
                    else if (!string.IsNullOrEmpty(finalizeValidationResult.Message))
                    {
                        await View.ShowWarningAsync(finalizeValidationResult.Message);
                    }
                    break;
                case NavigationActionCancel:
                    var cancelValidationResult = CanCancelSale(saleItem);
                    if (!string.IsNullOrEmpty(cancelValidationResult.Message))
                    {
                        await View.ShowWarningAsync(cancelValidationResult.Message);
                    }
                    if (cancelValidationResult.IsValid &&
                        await View.ShowYesNoQuestionAsync(
                            View.DisplayReturns ? Resources.Sales_ConfirmCancelReturn : Resources.Sales_ConfirmCancelSale) == ViewResult.Yes)
                    {
                        // In unconfirmed mode the cancelled document leaves the list. Otherwise
                        // the row is refetched in place so that it shows its new state.
                        _operationService.CancelSale(saleItem.BusinessObject);
                        if (View.ShowOnlyUnconfirmedSales)
                        {
                            RemoveSale(saleItem);
                        }
                        else
                        {
                            saleItem.Refetch();
                        }
                    }
                    break;
                case NavigationActionPrint:
                    // The third argument is true only when PaymentTerm is 0. If the task reports
                    // failure, the row is left as it is.
                    if (await new PrintDocumentTask(View, saleItem.BusinessObject, saleItem.BusinessObject.PaymentTerm == 0).ExecuteAsync())
                    {
                        if (View.ShowOnlyUnconfirmedSales)
                        {
                            // In unconfirmed mode the row leaves the list only when printing
                            // actually moved it to Printed. Otherwise it stays for another try.
                            if (saleItem.BusinessObject.Status == DocumentStatus.Printed)
                            {
                                RemoveSale(saleItem);
                            }
                        }
                        else
                        {
                            // Outside unconfirmed mode a fresh Sale is loaded from storage, so the
                            // row shows the changes that printing made.
                            saleItem.BusinessObject = Sale.GetByID(saleItem.ID);
                        }
                    }
                    break;
                case NavigationActionReprint:
                    // The sale is reloaded whatever the print task returns.
                    await new PrintDocumentTask(View, saleItem.BusinessObject, true).ExecuteAsync();
                    saleItem.BusinessObject = Sale.GetByID(saleItem.ID);
                    break;
                case NavigationActionReceipt:
                    // The receipt view gets the list's selected customer and the sale ID. Only a
                    // Yes saving result reloads the sale, so that its encashed state is current.
                    using (var makeReceiptView = GetView<IMakeReceiptView>())
                    {
                        makeReceiptView.SelectedCustomer = View.SelectedCustomer;
                        makeReceiptView.SaleID = saleItem.ID;
                        await View.DisplayPresentationViewAsync(makeReceiptView, PredefinedButtons.Save | PredefinedButtons.Close);

                        if (makeReceiptView.SavingResult == ViewResult.Yes)
                        {
                            saleItem.BusinessObject = Sale.GetByID(saleItem.ID);
                        }
                    }
                    break;
                case NavigationActionExportToPdf:                    
                    // The ExportPDFViaWeb setting, false by default, picks the server route. That
                    // route can still fall back to the local export.
                    if (ApplicationContext.Current.GetSetting<bool>("ExportPDFViaWeb", false))
                        await WebExportSaleToPdfAsync(saleItem);
                    else
                        await ExportSaleToPdfAsync(saleItem);
                    break;
                case NavigationActionViewQRCode:
                    // The property is checked again before reading, because the action runs later
                    // than the menu was built.
                    if (saleItem.BusinessObject.HasProperty("PrintQRCode"))
                    {
                        await base.View.ShowQRCode(saleItem.BusinessObject.GetPropertyValue<string>("PrintQRCode"));
                    }
                    break;
            }
        }

        public void UpdateTotals()
        {
            if (Items != null)
            {
                // When any rows are selected the totals cover only those rows, otherwise all rows.
                // With 5 rows and 2 selected, the sums cover 2 rows, the counts passed are 2 and
                // 5, and the footer text uses 5.
                var selectedItems = Items.Where(x => x.Selected).ToList();
                IList<SaleRowItem> itemsEvaluated = selectedItems.Count > 0 ? selectedItems : Items;
                var totals = GetFormattedTotals(itemsEvaluated);
                View.UpdateTotals(selectedItems.Count, Items.Count, FormatFooter(Items.Count), totals.Item1, totals.Item2);
            }
        }

        #endregion

        #region Private members

        private (string, string) GetFormattedTotals(IList<SaleRowItem> items)
        {
            // Values are summed from the business objects and then formatted. The weight uses the
            // weight measure unit.
            var formattedTotalValue = Utilities.FormatCurrencyValue(items.Sum(x => x.BusinessObject.TotalValue));
            var formattedTotalWeight = Utilities.FormatQuantityValue(items.Sum(x => x.BusinessObject.Weight),
                MeasureUnitInfo.GetWeightMeasureUnit(), true);
            return (formattedTotalValue, formattedTotalWeight);
        }

        #region Sale Operations

        /// <summary>
        /// Starts from valid and narrows it down. A synchronized document can never be deleted. For
        /// returns, stock must be restorable to the employee, and when the credit controller
        /// feature is licensed, the sale must also be revocable.
        /// </summary>
        private ValidationResult CanDeleteSale(SaleRowItem saleItem)
        {
            var result = new ValidationResult(true);
            // This result carries no message, so the caller shows neither a warning nor a
            // confirmation.
            if (saleItem.IsSynchronized)
            {
                result.IsValid = false;
            }
            else if (View.DisplayReturns)
            {
                if (!_operationService.StockManager.CanRestoreEmployeeProductsStock(saleItem.BusinessObject))
                {
                    result.IsValid = false;
                    result.Message = Resources.Sales_IncompleteReturn;
                }
                else if (_operationService.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.CreditControllerFeature) &&
                         !_operationService.CanRevokeSale(saleItem.BusinessObject))
                {
                    // The credit check runs only after the stock check passes, so the stock
                    // message takes precedence.
                    result.IsValid = false;
                    result.Message = Resources.Sales_CreditRestrictionsDeleteReturn;
                }
            }

            return result;
        }

        /// <summary>
        /// Same order as delete: synchronized first and without a message, then an unknown
        /// reference, then the stock check for returns. The unknown reference text is inserted into
        /// the message.
        /// </summary>
        private ValidationResult CanModifySale(SaleRowItem saleItem)
        {
            var result = new ValidationResult(true);
            if (saleItem.IsSynchronized)
            {
                result.IsValid = false;
            }
            else
            {
                var unknownReference = saleItem.GetUnknownContextDescription();
                if (!string.IsNullOrEmpty(unknownReference))
                {
                    result.IsValid = false;
                    result.Message = string.Format(View.DisplayReturns ? Resources.Sales_CannotModifyUnknownReturn : Resources.Sales_CannotModifyUnknownSale,
                        unknownReference);
                }
                else if (View.DisplayReturns)
                {
                    if (!_operationService.StockManager.CanRestoreEmployeeProductsStock(saleItem.BusinessObject))
                    {
                        result.IsValid = false;
                        result.Message = Resources.Sales_IncompleteReturn;
                    }
                }
            }

            return result;
        }

        private async Task ModifySaleAsync(SaleRowItem saleItem)
        {
            var headerID = saleItem.BusinessObject.UHeaderID.Value;
            // The operation check gets the current visit, the header, the selected customer and
            // the sale's credit-affecting value. This code relies on CurrentVisit and
            // SelectedCustomer being set, and GetDocumentActions offers Modify only when a visit
            // exists.
            var validationResult = _operationService.CanPerformOperation(
                View.DisplayReturns ? Operation.Return : Operation.Sale,
                OperationTypes.All,
                ApplicationContext.Current.CurrentVisit.ID,
                headerID,
                View.SelectedCustomer.BusinessObject,
                saleItem.BusinessObject.GetValueThatAffectsCredit());
            // A warning is shown even when the operation is still allowed, and the same result is
            // passed to the edit view as its restrictions.
            if (!string.IsNullOrEmpty(validationResult.Message))
            {
                await View.ShowWarningAsync(validationResult.Message);
            }

            if (validationResult.IsValid)
            {
                using (var makeSaleView = GetView<IMakeSaleView>())
                {
                    makeSaleView.SelectedCustomer = View.SelectedCustomer;
                    makeSaleView.HeaderID = headerID;
                    makeSaleView.IsReturn = View.DisplayReturns;
                    // The operation code and the return flag both follow the list's returns mode,
                    // so the editor opens as a sale or as a return to match the list.
                    makeSaleView.OperationCode = View.DisplayReturns ? "MakeReturn" : "MakeSale";
                    makeSaleView.AllowedOperationTypes = OperationTypes.All;
                    makeSaleView.Restrictions = validationResult;

                    await View.DisplayPresentationViewAsync(makeSaleView, PredefinedButtons.Save | PredefinedButtons.Close);
                    if (makeSaleView.SavingResult == ViewResult.Yes)
                    {
                        // Only a saved edit reloads the whole list, because editing can change
                        // grouping, numbering and totals.
                        await LoadListDataAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Finalizing is blocked only by an unknown reference in the row's context. The reference
        /// text goes into the message.
        /// </summary>
        private ValidationResult CanFinalizeSale(SaleRowItem saleItem)
        {
            var result = new ValidationResult(true);
            var unknownReference = saleItem.GetUnknownContextDescription();
            if (!string.IsNullOrEmpty(unknownReference))
            {
                result.IsValid = false;
                result.Message = string.Format(View.DisplayReturns ? Resources.Sales_CannotFinalizeUnknownReturn : Resources.Sales_CannotFinalizeUnknownSale, unknownReference);
            }

            return result;
        }

        private async Task FinalizeSaleAsync(SaleRowItem saleItem)
        {
            // The header is loaded with the row's ID. Its Main flag decides which of the two
            // argument slots receives it, and the other slot gets null.
            var uHeader = UHeader.GetByID(saleItem.ID);
            await new FinalizeOperationTask(View, _operationService, uHeader.Main ? uHeader : null, uHeader.Main ? null : uHeader, null, true).ExecuteAsync();
            // The list is updated the same way whatever the finalize task returned. The row is
            // removed in unconfirmed mode, otherwise the whole list is reloaded.
            if (View.ShowOnlyUnconfirmedSales)
            {
                RemoveSale(saleItem);
            }
            else
            {
                await LoadListDataAsync();
            }
        }

        /// <summary>
        /// Only returns are checked: stock restore first, then the licensed credit check. A sale
        /// that is not a return always passes.
        /// </summary>
        private ValidationResult CanCancelSale(SaleRowItem saleItem)
        {
            var result = new ValidationResult(true);
            if (saleItem.IsReturn)
            {
                if (!_operationService.StockManager.CanRestoreEmployeeProductsStock(saleItem.BusinessObject))
                {
                    result.IsValid = false;
                    result.Message = Resources.Sales_IncompleteReturn;
                }
                else if (_operationService.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.CreditControllerFeature) &&
                         !_operationService.CanRevokeSale(saleItem.BusinessObject))
                {
                    result.IsValid = false;
                    result.Message = Resources.Sales_CreditRestrictionsCancelReturn;
                }
            }

            return result;
        }

        #endregion

        #region Export

        /// <summary>
        /// The web route applies unless IsBeltazo is set and the document is a sale; that case goes
        /// to the IsBeltazo export. It falls back to the local export when there is no internet
        /// connection or the server reports no print templates for this document type.
        /// </summary>
        private async Task WebExportSaleToPdfAsync(SaleRowItem saleItem)
        {
            if (!TaltedexClients.IsBeltazo || saleItem.IsReturn)
            {
                bool performNormalExport = _networkService.InternetConnectionStatus() == NetworkStatus.NotReachable;
                if(!performNormalExport)
                {
                    performNormalExport = !await _operationService.CheckForPrintTemplates(saleItem.GetDocumentType(), saleItem.BusinessObject.IsReturn ? "Return" : "Sale");
                }
                if (performNormalExport)
                {
                    await ExportSaleToPdfAsync(saleItem);
                    return;
                }
                // Contact name and signature are asked for before the overlay appears. Each is
                // empty when its setting is off or the prompt is cancelled.
                var contactName = await ProvideContactName();
                var signature = await ProvideSignature();
                
                View.ShowOverlayView(Resources.CommonTexts_GeneratingFileOnWebServer);
                // Generation runs off the UI thread while the overlay is shown. A null or empty
                // path means the server call failed, and nothing is mailed or opened.
                var pdfFilePath = await Task.Run(() => GenerateWebPdfDocument(saleItem, contactName, signature));
                await View.HideOverlayViewAsync();
                if (string.IsNullOrEmpty(pdfFilePath))
                {
                    await View.ShowInfoAsync(Resources.CommonTexts_CouldNotGenerateFileOnWebServer);
                    return;
                }
                else
                {

                    string settingFileName;
                    string settingPath1 = string.Empty;
                    string settingPath2 = string.Empty;
                    string extraFilePath = string.Empty;
                    // Both settings are read with the "s"-prefixed name first and the plain name
                    // as fallback. One names the attachment file and the other names a source
                    // extra file. Each name that is found is resolved to a full path.
                    settingFileName = Business.Common.ApplicationContext.Current.GetSetting<string>("s" + "pdfExtraFileAttachName", true);
                    if (string.IsNullOrEmpty(settingFileName))
                    {
                        settingFileName = Business.Common.ApplicationContext.Current.GetSetting<string>("pdfExtraFileAttachName");
                    }
                    if (!string.IsNullOrEmpty(settingFileName))
                    {
                        extraFilePath = _documentManager.ProvideFullFilePath(settingFileName, true);
                    }
                    settingPath2 = Business.Common.ApplicationContext.Current.GetSetting<string>("s" + "pdfExtraFileName", true);
                    if (string.IsNullOrEmpty(settingPath2))
                    {
                        settingPath2 = Business.Common.ApplicationContext.Current.GetSetting<string>("pdfExtraFileName");
                    }
                    if (!string.IsNullOrEmpty(settingPath2))
                    {
                        settingPath1 = _documentManager.ProvideFullFilePath(settingPath2, true);
                    }
                    // When an attachment name exists but its file path is empty or the file is
                    // empty, and the extra file exists with content, the extra file is copied over
                    // the attachment path. If the first lookup gave no path, a second lookup with
                    // false supplies the target. Without an attachment name, the extra file itself
                    // is used.
                    if (!string.IsNullOrEmpty(settingFileName))
                    {
                        if ((string.IsNullOrEmpty(extraFilePath) || FileHelper.IsFileEmpty(extraFilePath)) && (!string.IsNullOrEmpty(settingPath1) && !FileHelper.IsFileEmpty(settingPath1)))
                        {
                            if (string.IsNullOrEmpty(extraFilePath))
                            {
                                extraFilePath = _documentManager.ProvideFullFilePath(settingFileName, false);
                            }
                            FileHelper.SafeDelete(extraFilePath);
                            FileHelper.SafeCopy(settingPath1, extraFilePath);
                        }
                    }
                    else
                    {
                        extraFilePath = settingPath1;
                    }

                    // The customer comes from the list's selection, or else is loaded by the
                    // sale's CustomerID. If none is found, no mail is sent, but the documents
                    // still open.
                    var customer = View.SelectedCustomer != null ? View.SelectedCustomer.BusinessObject : Customer.GetByID(saleItem.BusinessObject.CustomerID);
                    if (customer != null)
                    {
                        var attachment = new List<string> { pdfFilePath };
                        // The extra file is attached only when it has content. The generated PDF
                        // is always the first attachment.
                        if (!string.IsNullOrEmpty(extraFilePath) && !FileHelper.IsFileEmpty(extraFilePath))
                        {
                            attachment.Add(extraFilePath);
                        }
                        var mailInfo = new MailInfo
                        {
                            Recipients = new string[] { customer.Address.Email },
                            Subject = (saleItem.IsReturn ? Resources.CommonTexts_Return : Resources.CommonTexts_Sale) + " " + saleItem.Customer,
                            Body = Resources.Operations_AutomaticMailBody,
                            Attachment = attachment
                        };

                        _mailService.SendMail(mailInfo, View, false);
                    }

                    // The extra file is opened whenever its path is set, even if it was not
                    // attached because it was empty.
                    await View.OpenDocumentAsync(pdfFilePath);
                    if (!string.IsNullOrEmpty(extraFilePath))
                        await View.OpenDocumentAsync(extraFilePath);
                }
            }
            else
            {
                await BeltazoExportSaleToPdfAsync(saleItem);
            }
        }

        /// <summary>
        /// The PDF is generated off the UI thread and saved before any mail is built, so its
        /// FilePath exists when it is attached.
        /// </summary>
        private async Task ExportSaleToPdfAsync(SaleRowItem saleItem)
        {
            if (!TaltedexClients.IsBeltazo || saleItem.IsReturn)
            {
                var pdfDocument = await Task.Run(() => GeneratePdfDocument(saleItem));

                _pdfService.SaveDocument(pdfDocument);
                string extraFilePath = string.Empty;
                string extraFilePath2 = string.Empty;
                string settingFileName;
                string settingPath1 = string.Empty;
                string settingPath2 = string.Empty;
                // Same extra-file rule as the web route, with the roles renamed: extraFilePath2 is
                // the attachment target and extraFilePath is the source extra file. Here the
                // settings are read without the second argument.
                settingPath2 = Business.Common.ApplicationContext.Current.GetSetting<string>("s" + "pdfExtraFileAttachName");
                if (string.IsNullOrEmpty(settingPath2))
                {
                    settingPath2=Business.Common.ApplicationContext.Current.GetSetting<string>("pdfExtraFileAttachName");
                }
                if (!string.IsNullOrEmpty(settingPath2))
                {
                    extraFilePath2 = _documentManager.ProvideFullFilePath(settingPath2, true);
                }
                settingFileName = Business.Common.ApplicationContext.Current.GetSetting<string>("s"+"pdfExtraFileName");
                if (string.IsNullOrEmpty(settingFileName))
                {
                    settingFileName = Business.Common.ApplicationContext.Current.GetSetting<string>("pdfExtraFileName"); 
                }
                if (!string.IsNullOrEmpty(settingFileName))
                {
                    extraFilePath = _documentManager.ProvideFullFilePath(settingFileName, true);
                }
                if (!string.IsNullOrEmpty(settingPath2))
                {
                    if ((string.IsNullOrEmpty(extraFilePath2) || FileHelper.IsFileEmpty(extraFilePath2)) && (!string.IsNullOrEmpty(extraFilePath) && !FileHelper.IsFileEmpty(extraFilePath)))
                    {
                        if (string.IsNullOrEmpty(extraFilePath2))
                        {
                            extraFilePath2 = _documentManager.ProvideFullFilePath(settingPath2, false);
                        }
                        FileHelper.SafeDelete(extraFilePath2);
                        FileHelper.SafeCopy(extraFilePath, extraFilePath2);
                    }
                }
                else
                {
                    extraFilePath2 = extraFilePath;
                }

                var customer = View.SelectedCustomer != null ? View.SelectedCustomer.BusinessObject : Customer.GetByID(saleItem.BusinessObject.CustomerID);
                if (customer != null)
                {
                    var attachment = new List<string> { pdfDocument.FilePath };
                    if (!string.IsNullOrEmpty(extraFilePath2) && !FileHelper.IsFileEmpty(extraFilePath2))
                    {
                        attachment.Add(extraFilePath2);
                    }
                    var mailInfo = new MailInfo
                    {
                        Recipients = new string[] { customer.Address.Email },
                        Subject = Resources.CommonTexts_Sale + " " + saleItem.Customer,
                        Body = Resources.Operations_AutomaticMailBody,
                        Attachment = attachment
                    };

                    _mailService.SendMail(mailInfo, View, false);
                }
                // Opening the documents comes after the mail request, and the extra file opens
                // only when its path is set.
                _pdfService.OpenDocument(pdfDocument, View);
                if(!string.IsNullOrEmpty(extraFilePath2))
                    await View.OpenDocumentAsync(extraFilePath2);
            }
            else
            {
                await BeltazoExportSaleToPdfAsync(saleItem);
            }
        }

        /// <summary>
        /// Collects contact details, then the contact's signature, then the employee's, each in a
        /// modal. Cancelling any step ends the export before a PDF exists. It then builds, mails
        /// and opens the IsBeltazo PDF. Finally, if a consent attribute is configured and set to
        /// false, it collects a consent document and sets the attribute to true.
        /// </summary>
        private async Task BeltazoExportSaleToPdfAsync(SaleRowItem saleItem)
        {
            using (var contactDetailsView = GetView<IContactDetailsView>())
            {
                var contactDetailsPresenter = (ContactDetailsPresenter)contactDetailsView.Presenter;

                contactDetailsPresenter.Sale = saleItem.BusinessObject;
                // WithoutSave is false here, so the details entered apply to the real sale. The
                // edited sale then replaces the row's business object.
                contactDetailsPresenter.WithoutSave = false;

                var popupResult = await View.DisplayPresentationViewAsync(contactDetailsView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Modal);
                if (popupResult != ViewResult.OK)
                {
                    return;
                }

                saleItem.BusinessObject = contactDetailsPresenter.Sale;
            }

            // A short pause separates the closing of one modal from the opening of the next.
            await Task.Delay(250);
            var contactSignaturePath = string.Empty;
            using (var contactSignatureView = GetView<ISignatureView>())
            {
                contactSignatureView.Title = Resources.Signature_ContactSignature;
                if (await View.DisplayPresentationViewAsync(contactSignatureView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Modal) != ViewResult.OK)
                {
                    // ReclaimMemory runs on every exit after a signature modal, whether cancelled
                    // or completed.
                    Device.Current.ReclaimMemory(true);
                    return;
                }
                contactSignaturePath = ((SignaturePresenter)contactSignatureView.Presenter).SignaturePath;
            }

            await Task.Delay(250);
            var employeeSignaturePath = string.Empty;
            using (var employeeSignatureView = GetView<ISignatureView>())
            {
                employeeSignatureView.Title = Resources.Signature_EmployeeSignature;
                if (await View.DisplayPresentationViewAsync(employeeSignatureView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Modal) != ViewResult.OK)
                {
                    Device.Current.ReclaimMemory(true);
                    return;
                }
                employeeSignaturePath = ((SignaturePresenter)employeeSignatureView.Presenter).SignaturePath;
            }
            Device.Current.ReclaimMemory(true);

            // The signature paths go into the PDF's signature images. The PDF is generated on a
            // worker thread.
            var pdfDocument = await Task.Run(() => GeneratePdfDocument(saleItem, contactSignaturePath, employeeSignaturePath));

            _pdfService.SaveDocument(pdfDocument);
            var customer = View.SelectedCustomer != null ? View.SelectedCustomer.BusinessObject : Customer.GetByID(saleItem.BusinessObject.CustomerID);
            if (customer != null)
            {
                var mailInfo = new MailInfo
                {
                    Recipients = new[] { customer.Address.Email },
                    Subject = "PVPP " + saleItem.Customer,
                    Body = Resources.Operations_AutomaticMailBody,
                    Attachment = new List<string> { pdfDocument.FilePath }
                };

                _mailService.SendMail(mailInfo, View, false);
            }
            _pdfService.OpenDocument(pdfDocument, View);

            // Without a customer there is no attribute owner, so the consent step is skipped.
            if (customer == null)
                return;

            var customerAttribute = -1;
            // GDPRAttributeID must parse as an integer above 0 and name an existing attribute.
            // Otherwise nothing further happens.
            if (int.TryParse(Business.Common.ApplicationContext.Current.GetSetting<string>("GDPRAttributeID"), out customerAttribute))
            {
                CustomAttributeInfo customerAttributeInfo = null;
                CustomAttributesRepository customerAttributesRepository = null;
                BooleanAttributeValue gdprAttributeValue = null;
                if (customerAttribute > 0)
                    customerAttributeInfo = CustomAttributeInfo.GetByID(customerAttribute);
                if (customerAttributeInfo != null)
                {
                    customerAttributesRepository = new CustomAttributesRepository(customer.ID, CustomAttributeEntity.Customer);
                    gdprAttributeValue = customerAttributesRepository.GetValue(customerAttributeInfo) as BooleanAttributeValue;
                }

                // A missing or non-boolean value skips the consent step. Only an explicit false
                // triggers it.
                if (gdprAttributeValue != null && gdprAttributeValue.Value == false)
                {
                    await View.ShowInfoAsync(Resources.CustomPdf_GDPR);

                    var gdprInfoFilePath = _documentManager.ProvideBeltazoGDPRInfoPath();
                    // The details are collected on a deep clone with WithoutSave set to true, so
                    // what is entered for consent does not replace the row's sale.
                    var fakeSale = saleItem.BusinessObject.DeepClone();
                    using (var contactDetailsView = GetView<IContactDetailsView>())
                    {
                        var contactDetailsPresenter = (ContactDetailsPresenter)contactDetailsView.Presenter;

                        contactDetailsPresenter.Sale = fakeSale;
                        contactDetailsPresenter.WithoutSave = true;

                        var popupResult = await View.DisplayPresentationViewAsync(contactDetailsView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Modal);
                        if (popupResult != ViewResult.OK)
                        {
                            return;
                        }

                        fakeSale = contactDetailsPresenter.Sale;
                    }

                    await Task.Delay(250);
                    var gdprSignaturePath = string.Empty;
                    using (var contactSignatureView = GetView<ISignatureView>())
                    {
                        contactSignatureView.Title = Resources.Signature_ContactSignature;
                        if (await View.DisplayPresentationViewAsync(contactSignatureView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Modal) != ViewResult.OK)
                        {
                            Device.Current.ReclaimMemory(true);
                            return;
                        }
                        gdprSignaturePath = ((SignaturePresenter)contactSignatureView.Presenter).SignaturePath;
                    }
                    Device.Current.ReclaimMemory(true);

                    var gdprDocument = await Task.Run(() => GenerateGDPRDocument(customer.CustomerName, fakeSale, gdprSignaturePath));

                    _pdfService.SaveDocument(gdprDocument);
                    // The consent PDF is always attached. The info file is added only when the
                    // document manager returns a path for it.
                    var attachment = new List<string>
                        {
                            gdprDocument.FilePath
                        };
                    if (gdprInfoFilePath != null)
                    {
                        attachment.Add(gdprInfoFilePath);
                    }

                    var mailInfo = new MailInfo
                    {
                        Recipients = new[] {customer.Address.Email},
                        Subject = "GDPR " + customer.Name,
                        Body = Resources.Operations_AutomaticMailBody,
                        Attachment = attachment
                    };
                    _mailService.SendMail(mailInfo, View, false);
                    _pdfService.OpenDocument(gdprDocument, View);

                    if (gdprInfoFilePath != null)
                    {
                        await View.OpenDocumentAsync(gdprInfoFilePath);
                    }

                    // The attribute is set to true only after the consent document was generated,
                    // mailed and opened. A cancel earlier leaves it false, so the next export asks
                    // again.
                    gdprAttributeValue.Value = true;
                    customerAttributesRepository.UpdateCachedValue(customerAttributeInfo, gdprAttributeValue);
                    customerAttributesRepository.Save(true);
                }
            }
        }

        /// <summary>
        /// Removes the row and refreshes the totals. In unconfirmed mode, removing the last row
        /// sets the view's result to Cancel.
        /// </summary>
        private void RemoveSale(SaleRowItem saleItem)
        {
            Items.Remove(saleItem);
            UpdateTotals();
            if (Items.Count == 0 && View.ShowOnlyUnconfirmedSales)
            {
                View.Result = ViewResult.Cancel;
            }
        }
        #endregion
        #endregion


        /// <summary>
        /// Reads the "s"-prefixed setting first and uses the plain name only when that is empty.
        /// Only the exact text "1" counts as on. For example, an empty "spdfSignature" with
        /// "pdfSignature" set to "1" gives true, while "spdfSignature" set to "0" gives false
        /// whatever the plain setting holds.
        /// </summary>
        private bool VerifySetting(string propertyName)
        {
            var settingName = "s" + propertyName;
            var setting = Business.Common.ApplicationContext.Current.GetSetting<string>(settingName);
            if (string.IsNullOrEmpty(setting))
                setting = Business.Common.ApplicationContext.Current.GetSetting<string>(propertyName);
            if (!string.IsNullOrEmpty(setting) && setting == "1")
                return true;
            return false;
        }

        /// <summary>
        /// The name is asked for only when the setting is on. A cancelled prompt leaves it empty,
        /// and the export goes on without it.
        /// </summary>
        private async Task<string> ProvideContactName()
        {
            var contactName = string.Empty;
            if (VerifySetting("pdfContactName"))
            {
                using (var contactDetailView = GetView<IContactDetailView>())
                {
                    if (await View.DisplayPresentationViewAsync(contactDetailView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Modal) == ViewResult.OK)
                    {
                        contactName = ((ContactDetailPresenter)contactDetailView.Presenter).Response;
                    }
                }
                await Task.Delay(250);
            }
            return contactName;
        }


        /// <summary>
        /// The signature file is returned as a PNG data URI with base64 content. It is empty when
        /// the setting is off, the prompt is cancelled or the file is missing.
        /// </summary>
        private async Task<string> ProvideSignature()
        {
            var signaturePath = string.Empty;
            if (VerifySetting("pdfSignature"))
            {
                using (var signatureView = GetView<ISignatureView>())
                {
                    signatureView.Title = Resources.Signature_ContactSignature;
                    if (await View.DisplayPresentationViewAsync(signatureView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Modal) == ViewResult.OK)
                    {
                        signaturePath = ((SignaturePresenter)signatureView.Presenter).SignaturePath;
                    }
                }
                await Task.Delay(250);
            }
            if (!string.IsNullOrEmpty(signaturePath) && File.Exists(signaturePath))
            {
                var imageBytes = File.ReadAllBytes(signaturePath);
                var base64string = Convert.ToBase64String(imageBytes);
                return "data:image/png;base64," + base64string;
            }
            return string.Empty;
        }

        /// <summary>
        /// The file name joins the invoice text, the series and the row's ordinal number and then
        /// passes through FixFileName. The print object gets Contact and Signature entries. The
        /// path is returned only when the server generation succeeds, otherwise null.
        /// </summary>
        private async Task<string> GenerateWebPdfDocument(SaleRowItem saleItem, string contactName, string signature)
        {
            var pdfName = FileHelper.FixFileName($"{Resources.CommonTexts_Invoice}{saleItem.Series}{saleItem.OrdinalNo}.pdf");
            string filePath = _operationService.DocumentManager.ProvideFullFilePath(pdfName);
            var pdfJson = saleItem.GeneratePrintObject();
            pdfJson.Add("Contact", contactName);
            pdfJson.Add("Signature", signature);
            return await _operationService.GeneratePdfDocumentAsync(pdfJson, filePath) ? filePath : null;
        }

        /// <summary>
        /// Uses the same name pattern as the web route, without FixFileName, and hands generation
        /// to GeneratePdfDocumentTask for a Sale operation.
        /// </summary>
        private async Task<IPdfDocument> GeneratePdfDocument(SaleRowItem saleItem)
        {
            var pdfName = $"{Resources.CommonTexts_Invoice}{saleItem.Series}{saleItem.OrdinalNo}.pdf";
            return await new GeneratePdfDocumentTask(View, _pdfService, _operationService, pdfName, Operation.Sale, saleItem).ExecAsync();
        }

        /// <summary>
        /// The file name uses the customer and today's date as ddMMyyyy. The two custom styles must
        /// be added before PrepareDocument and before any text that names them.
        /// </summary>
        private IPdfDocument GeneratePdfDocument(SaleRowItem saleItem, string contactSignaturePath, string employeeSignaturePath)
        {
            var fileName = "PVPP_" + saleItem.Customer + "_" + DateTime.Today.ToString("ddMMyyyy") + ".pdf";
            var pdfDocument = _pdfService.CreateDocument(fileName);
            var customNormalStyle = new PdfTextStyle("BeltazoNormal", PdfTextStyle.Normal) { Padding = 2 };
            pdfDocument.Styles.Add(customNormalStyle);
            var customSmallStyle = new PdfTextStyle("BeltazoSmall", PdfTextStyle.Cell) { Padding = 2 };
            pdfDocument.Styles.Add(customSmallStyle);

            _pdfService.PrepareDocument(pdfDocument);

            var filePath = _operationService.DocumentManager.ProvideBeltazoLogoPath();
            pdfDocument.DrawImage(filePath, -1, 80, HorizontalAlignment.Center, false, false);
            pdfDocument.DrawEmptyLine();
            pdfDocument.DrawText(Resources.CustomPdf_Title.ToUpper(), -1, -1, false, HorizontalAlignment.Right, PdfTextStyle.Title);
            pdfDocument.DrawEmptyLine();
            pdfDocument.DrawEmptyLine();
            pdfDocument.DrawText(string.Format(Resources.CustomPdf_Header1, DateTime.Now.ToShortDateString()), -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawText(string.Format(Resources.CustomPdf_ContractParts1, ApplicationContext.Current.CurrentEmployeeInfo.Name), -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawText(Resources.CommonTexts_And, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawText(string.Format(Resources.CustomPdf_ContractParts2, saleItem.BusinessObject.ContactName, saleItem.Customer), -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawEmptyLine();
            pdfDocument.DrawText(Resources.CustomPdf_ContractObject, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);

            var tableDescription = new PdfTableDescription();
            // The quantity column is 65 wide, and the product column takes -1 as its width.
            tableDescription.AddColumnDescription(new PdfColumnDescription(nameof(SaleDetailRowItem.FormattedQuantity), Resources.Operations_Quantity, 65f, true));
            tableDescription.AddColumnDescription(new PdfColumnDescription(nameof(SaleDetailRowItem.Product), Resources.CommonTexts_Product, -1));


            BindingList<SaleDetailRowItem> itemsList = new BindingList<SaleDetailRowItem>();
            foreach (var detailItem in saleItem.BusinessObject.Details)
            {
                itemsList.Add(new SaleDetailRowItem(detailItem));
            }
            var itemCollection = new BusinessObjectCollection<SaleDetailRowItem>(itemsList);
            // Detail rows are sorted by LineNo, so the table follows the sale's line order.
            itemCollection.ApplySort(new PropertySortDescriptor(nameof(SaleDetailRowItem.LineNo), SortDirection.Ascending));

            pdfDocument.DrawTable(tableDescription, itemCollection, item => customSmallStyle.Name, true, true);
            if (!string.IsNullOrEmpty(saleItem.Comment))
            {
                // The comment line is drawn only when the sale has a comment.
                pdfDocument.DrawText(string.Format(Resources.CustomPdf_Period, saleItem.Comment), -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            }
            pdfDocument.DrawEmptyLine();
            pdfDocument.DrawText(Resources.CustomPdf_Receiver, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawText(Resources.CustomPdf_Fullname + ": " + saleItem.BusinessObject.ContactName, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawText(Resources.CustomPdf_CNP + ": " + saleItem.BusinessObject.ContactPersonalCode, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawText(Resources.CustomPdf_Disclaimer, -1, -1, false, HorizontalAlignment.Center, customSmallStyle);
            pdfDocument.DrawEmptyLine();

            // This table gets a null data source, so only its captions are drawn. The two 270-wide
            // columns carry the given and received captions, and the third column takes -1 as its
            // width.
            tableDescription = new PdfTableDescription();
            tableDescription.AddColumnDescription(new PdfColumnDescription("left", Resources.CustomPdf_Given.ToUpper(), 270));
            tableDescription.AddColumnDescription(new PdfColumnDescription("right", Resources.CustomPdf_Received.ToUpper(), 270, true));
            tableDescription.AddColumnDescription(new PdfColumnDescription("marginRight", "", -1f));
            pdfDocument.DrawEmptyLine();
            pdfDocument.DrawTable(tableDescription, null, item => customNormalStyle.Name, false, true);
            pdfDocument.DrawEmptyLine();
            // The employee signature is drawn first. Its last flag is true only when the contact
            // signature path is empty.
            if (employeeSignaturePath != null)
                pdfDocument.DrawImage(employeeSignaturePath, 80, 50, HorizontalAlignment.Center, true, string.IsNullOrEmpty(contactSignaturePath));
            if (contactSignaturePath != null)
                pdfDocument.DrawImage(contactSignaturePath, 80, 50, HorizontalAlignment.Default, true, true);
            pdfDocument.DrawEmptyLine();
            pdfDocument.DrawText(Resources.CustomPdf_Distributor, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);

            var stampFilePath = _operationService.DocumentManager.ProvideBeltazoStampPath();
            pdfDocument.DrawImage(stampFilePath, 80, 80, HorizontalAlignment.Center, false, false);
            pdfDocument.DrawEmptyLine();

            return pdfDocument;
        }

        /// <summary>
        /// Builds the consent PDF from the cloned sale's contact fields, with one 14-point style
        /// added before PrepareDocument. The file name joins a fixed prefix, the customer name and
        /// today's date as ddMMyyyy.
        /// </summary>
        private IPdfDocument GenerateGDPRDocument(string customerName, Sale sale, string contactSignaturePath)
        {
            var fileName = "ConsimtamantGDPR_" + customerName + "_" + DateTime.Today.ToString("ddMMyyyy") + ".pdf";
            var pdfDocument = _pdfService.CreateDocument(fileName);
            var customNormalStyle = new PdfTextStyle("BeltazoNormal", PdfTextStyle.Normal) { Padding = 2, FontSize = 14f };
            pdfDocument.Styles.Add(customNormalStyle);

            _pdfService.PrepareDocument(pdfDocument);

            pdfDocument.DrawEmptyLine();
            pdfDocument.DrawText(Resources.CustomPdf_GDPR_Paragraph1, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawEmptyLine();
            pdfDocument.DrawText(Resources.CustomPdf_Fullname + ": " + sale.ContactName, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawText(Resources.CustomPdf_CNP + ": " + sale.ContactPersonalCode, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawText(Resources.CustomPdf_Email + ": " + sale.ContactICIssuedBy, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawText(Resources.CustomPdf_PhoneNumber + ": " + sale.ContactICNumber, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            pdfDocument.DrawText(Resources.CustomPdf_Signature, 100, -1, false, HorizontalAlignment.Center, customNormalStyle);
            if (contactSignaturePath != null)
                pdfDocument.DrawImage(contactSignaturePath, 80, 30, HorizontalAlignment.Left, true, true);
            pdfDocument.DrawEmptyLine();
            pdfDocument.DrawText(Resources.CustomPdf_GDPR_Paragraph2, -1, -1, false, HorizontalAlignment.Center, customNormalStyle);
            return pdfDocument;
        }

        private void DrawHeaderProperty(IPdfDocument pdfDocument, string caption, string content, ref int count)
        {
            var style = pdfDocument.Styles["SaleHeader"];
            pdfDocument.DrawText(caption, 150, -1, false, HorizontalAlignment.Left, style);
            pdfDocument.DrawText(content, -1, -1, false, HorizontalAlignment.Left, style);
            count++;
        }

        #region Event handlers

        /// <summary>
        /// The handler is async void because it serves an event. If the view lock cannot be taken,
        /// the change is dropped and the filter is not re-applied for it.
        /// </summary>
        private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!AquireViewLock(true))
            {
                return;
            }
            try
            {
                // IsBusy is set around the filtering, and the finally block clears it and releases
                // the lock even when filtering throws.
                _filterData.IsBusy = true;
                await ApplyFilterAsync();
            }
            finally
            {
                _filterData.IsBusy = false;
                ReleaseViewLock();
            }
        }

        #endregion
    }
}
