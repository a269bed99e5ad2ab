/*
 * Builds a new receipt for one customer by loading that customer's unpaid invoices and open sales
 * as selectable rows, then spreading the receipt value across the rows the user picks.
 * ConfigureView and ConfigureHeaderView lay out the header and filters. OnBeginLoadViewDataAsync
 * picks the cash ceiling, OnLoadDataAsync prepares the lists, creates the receipt and loads the
 * rows, and OnEndLoadViewDataAsync preselects the row when the screen is opened for one sale. The
 * shared state is _receipt, _selectedUnpaidDocuments and _cumulus, the running amount given to
 * selected rows; selection, deselection and reevaluation keep these three consistent whenever the
 * value, type or payment mode changes. Saving validates, turns the selected rows into receipt
 * details, persists the receipt, advances a range series and can print a cash receipt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Printing;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
	/// <summary>
	/// Works as the operation presenter for IMakeReceiptView and also implements
	/// IUnpaidInvoicesPresenter, whose members appear near the end of the class.
	/// </summary>
	public class MakeReceiptPresenter: BaseOperationPresenter<IMakeReceiptView>, IUnpaidInvoicesPresenter
	{
		#region Ctr.

	    /// <summary>
	    /// The operation service goes to the base class and is reached later as _operationService;
	    /// the activity service is kept for document-series lookup and activation.
	    /// </summary>
	    public MakeReceiptPresenter(IOperationService operationService, IActivityService activityService): base(operationService)
	    {
	        _activityService = activityService;
	    }

	    #endregion

		#region Protected methods

        /// <summary>
        /// Header items and filters are declared before the receipt exists and are bound later, so
        /// this must run before OnLoadDataAsync sets the data sources. Details load at once rather
        /// than lazily, which matches CreateDetailsEnumerator refusing to be used.
        /// </summary>
        public override void ConfigureView()
        {
            View.Title = Resources.Receipt_NewReceipt;
            View.NeedsSavingConfirmation = true;
            
            AddTabs(null, Resources.CommonTexts_UnpaidInvoicePlural);

            ConfigureHeaderView();
            ConfigureFilters();

            ((IBaseOperationView)View).DelayLoadDetails = false;
            ((ISortingView)View).AllowSort = true;

            // Each property name must match a property of UnpaidDocumentRowItem, because the view
            // sorts the rows by these names.
            var properties = new List<PropertyNameInfo>() { new PropertyNameInfo("CustomerName", Resources.CommonTexts_Customer), new PropertyNameInfo("FormattedDate", Resources.CommonTexts_Date),
                                                            new PropertyNameInfo("FormattedDueDate", Resources.Receipt_DueDate), new PropertyNameInfo("OverdueDays", Resources.Receipts_OverdueDays),
                                                            new PropertyNameInfo("IssueDays", Resources.Receipts_IssueDays), new PropertyNameInfo("FormattedTotalValue", Resources.CommonTexts_TotalValue),
                                                            new PropertyNameInfo("FormattedCashValue", Resources.Receipt_CashValue), new PropertyNameInfo("PaidValue", Resources.Receipts_PaidValue),
                                                            new PropertyNameInfo("FormattedUnpaidValue", Resources.Receipt_UnpaidValue)};

            // The unconfirmed-value column is offered only when the TradeEffectsInCredit setting
            // is false.
            if (!ApplicationContext.Current.GetSetting("TradeEffectsInCredit", false))
                properties.Add(new PropertyNameInfo("FormattedUnconfirmedValue", Resources.Receipt_UnconfirmedValue));

            ((ISortingView)View).SetSortingProperties(properties);
        }
		
		/// <summary>
		/// Every header item is bound by property name to _receipt once SetHeaderDataSource is
		/// called. The combo boxes get their lists later in SetHeaderDataSources. IssueDate,
		/// DueDate and Series start hidden; UpdatePaymentModeRelatedProperties and
		/// UpdateSeriesItemProperties show them when the chosen payment mode needs them. The issue
		/// date may range from one month back to twelve months ahead, while the due date may range
		/// only from today to twelve months ahead. The four label items show details of the
		/// customer's owner, not of the customer.
		/// </summary>
		protected override void ConfigureHeaderView()
		{
		    ((IPresentationView)View).Subtitle = CurrentCustomer?.Name;

            ((IBaseOperationView)View).BeginUpdateHeaderLayout(true);

            ((IBaseOperationView)View).AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Resources.CommonTexts_PaymentMode, "PaymentModeID")
            {
                ImageName = "ReceiptsPaymentMode",
                ValueMember = "ID",
                DisplayMember = "Name",
                AllowEmptySelection = true,
                EmptySelectionText = Resources.CommonTexts_NoneM,
                EmptyItemText = Resources.CommonTexts_NoneM,
                Mandatory = true
            });

            ((IBaseOperationView)View).AddHeaderDateTimeItem(new DetailDateTimeItemDescriptor(Resources.Receipt_IssueDate, "IssueDate")
            {
                ImageName = "ReceiptsDueDate",
                Visible = false,
                Mandatory = true,
                AllowEmptyDate = true,
                MaxAllowedPeriod = new TimePeriod(DateTime.Today.AddMonths(-1), DateTime.Today.AddMonths(12))
            });
            
            ((IBaseOperationView)View).AddHeaderDateTimeItem(new DetailDateTimeItemDescriptor(Resources.Receipt_DueDate, "DueDate")
            {
                ImageName = "ReceiptsDueDate",
                Visible = false,
                MaxAllowedPeriod = new TimePeriod(DateTime.Today, DateTime.Today.AddMonths(12))
            });

            ((IBaseOperationView)View).AddHeaderCustomItem(new DetailDocumentSeriesItemDescriptor(Resources.CommonTexts_Series, "Series")
            {
                ImageName = "ReceiptsSerial",
                Visible = false
            });

            ((IBaseOperationView)View).AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Resources.Receipt_Type, "ReceiptTypeID")
            {
                ImageName = "ReceiptsType",
                ValueMember = "ID",
                DisplayMember = "Name"
            });

            ((IBaseOperationView)View).AddHeaderNumericItem(new DetailNumericItemDescriptor(Resources.CommonTexts_Value, "Value", ApplicationContext.Current.DefaultCurrency.Precision)
            {
                MinValue = 0,
                ImageName = "ReceiptsValue"
            });
            
            ((IBaseOperationView)View).AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.CommonTexts_Owner)
            {
                ImageName = "CustomersPlaceholder",
                Text = CurrentCustomer?.Owner.Name
            });

            ((IBaseOperationView)View).AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.Customer_RegistrationNo)
            {
                ImageName = "ReceiptsRegNo",
                Text = CurrentCustomer?.Owner.RegistrationNo
            });

            ((IBaseOperationView)View).AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.Customer_FiscalCode)
            {
                ImageName = "ReceiptsFiscalCode",
                Text = CurrentCustomer?.Owner.FiscalCode
            });

            ((IBaseOperationView)View).AddHeaderLabelItem(new DetailTextItemDescriptor(Resources.Customer_AddressInfo)
            {
                ImageName = "ReceiptsAddress",
                Text = CurrentCustomer?.Owner.AddressInfo
            });

            ((IBaseOperationView)View).EndUpdateHeaderLayout();
        }

        /// <summary>
        /// Adds no navigation actions of its own.
        /// </summary>
        protected override void ConfigureNavigationActions()
		{
		}

        /// <summary>
        /// Sorting and searching are enabled only while the details tab is active. Advanced search
        /// is added only when InitializeFilters has set ShouldDisplayFilters. Both changes are made
        /// while navigation-action change notifications are suppressed.
        /// </summary>
        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
            ((IPresentationView)View).SuppressNavigationActionsChangeNotifications = true;

            ((ISortingView)View).AllowSort = isDetailsCategory;

            ((IBaseOperationView)View).SetSearchMode(isDetailsCategory ? (ShouldDisplayFilters ? (SearchMode.Simple | SearchMode.Advanced) : SearchMode.Simple) : SearchMode.None);

            ((IPresentationView)View).SuppressNavigationActionsChangeNotifications = false;
        }

        /// <summary>
        /// Decides whether the customer is a natural or a legal person, then stores the matching
        /// daily cash ceiling in _maxAllowedCashParam before the base load runs. If the attribute
        /// setting is zero or missing, the customer counts as a legal person. If the customer is
        /// not an owner, the attribute is read from its owner. A null attribute value also means
        /// legal person.
        /// </summary>
        protected override Task OnBeginLoadViewDataAsync()
        {
            // Se verifica daca customerul curent e o persoana fizica (0), altfel e juridica(1)

            bool isNaturalPerson = false;
            var naturalPersonAttributeID = ApplicationContext.Current.GetSetting<int>("CustomerNaturalPersonAttributeID", false);
            if (naturalPersonAttributeID > 0)
            {
                // The property name is built from the configured ID, so an ID of 7 reads the
                // property Attribute7.
                var attributeValue = CurrentCustomer.IsOwner ? CurrentCustomer.GetPropertyValue<object>($"Attribute{naturalPersonAttributeID}") : CurrentCustomer.Owner.GetPropertyValue<object>($"Attribute{naturalPersonAttributeID}");
                isNaturalPerson = attributeValue == null ? false : Convert.ToBoolean(attributeValue);
            }

            _maxAllowedCashParam = isNaturalPerson ? ApplicationContext.Current.GetSetting<decimal>("MaxReceiptValue4NaturalPerson", false) : ApplicationContext.Current.GetSetting<decimal>("MaxReceiptValue4LegalPerson", false);

            return base.OnBeginLoadViewDataAsync();
        }

	    /// <summary>
	    /// Runs the load in a fixed order. The overlay is shown first. The payment modes, receipt
	    /// types and series are prepared on a worker thread. The combo sources are set before the
	    /// receipt is created, because InitializeReceipt picks a payment mode from _paymentModes.
	    /// The header is bound to the finished receipt, the filters are set, and then the rows are
	    /// loaded. Finally the overlay is hidden and the first tab is selected.
	    /// </summary>
	    protected override async Task OnLoadDataAsync()
        {
            ((IPresentationView) View).ShowOverlayView(Resources.CommonTexts_Loading);

            // Initial, nu trebuie sa fie nici un document selectat

            _selectedUnpaidDocuments = new List<UnpaidDocumentRowItem>();
            // The selection state starts empty on every load, so a reload never carries
            // allocations over from an earlier receipt.
            _cumulus = 0.0M;

            // PrepareHeaderData only fills lists, so it can run off the UI thread; the view is
            // touched only after it returns.
            await Task.Run(PrepareHeaderData);

            ((IBaseOperationView)View).BeginUpdateHeaderLayout();

            SetHeaderDataSources();
            
            // Awaited because it may show dialogs, such as the no-payment-mode error or the series
            // choice.
            await InitializeReceipt();

            ((IBaseOperationView)View).EndUpdateHeaderLayout();

            ((IBaseOperationView)View).SetHeaderDataSource(_receipt);

            // Uses _unpaidDocument and CurrentCustomer to decide which filter controls are
            // visible.
            InitializeFilters();

            // Fills Items through ProvideDetailsItems, which also sets _unpaidDocument when the
            // view was opened for a sale.
            await LoadDetailsDataAsync();

	        await ((IPresentationView) View).HideOverlayViewAsync();

            ((ITabView)View).SelectTab(0);
        }

        /// <summary>
        /// When the screen was opened for a single sale, its row was already created with Selected
        /// set to true. Running HandleSelectionAsync on it here allocates its unpaid value at once.
        /// The row is looked up by ID in Items; if it is not found, nothing is allocated.
        /// </summary>
        protected override async Task OnEndLoadViewDataAsync()
        {
            // Documentul selectat include intreaga suma, nu poate fi 'despramtit'

            if (_unpaidDocument != null)
            {
                var unpaidDocument = ((BusinessObjectCollection<UnpaidDocumentRowItem>)Items).GetByID(_unpaidDocument.ID);
                if (unpaidDocument != null)
                    await HandleSelectionAsync(unpaidDocument, true);
            }

            await base.OnEndLoadViewDataAsync();
        }

        /// <summary>
        /// Loads the active payment modes, sorted by ID. It then removes the modes that cannot be
        /// used for receipts, builds the list of allowed receipt types, and reads the active
        /// receipt series, which may be null.
        /// </summary>
        protected override void PrepareHeaderData()
        {
            base.PrepareHeaderData();

            _paymentModes = PaymentModeInfo.GetList(TaltedexBusinessObject<PaymentModeInfo>.ActiveObjectFilter, new PropertySortDescriptor("ID", SortDirection.Ascending));

            // After Remove the index steps back by one, so the element that moved into the freed
            // slot is still checked. For example, removing B from [A, B, C] at index 1 moves C to
            // index 1, and the loop visits it next.
            for (var index = 0; index < _paymentModes.Count; index++)
            {
                var paymentMode = _paymentModes[index];
                // A mode with no document type is kept without any document-type checks.
                if (paymentMode.DocumentType == DocumentType.Unspecified) continue;

                var documentTypeInfo = DocumentTypeInfo.GetByDocumentType(paymentMode.DocumentType);
                // && binds tighter than ||, so a mode is dropped when its document type is not
                // used for receipts, or when it takes series from a range while the document type
                // has no series.
                if (!documentTypeInfo.UsedForReceipts || paymentMode.IsSeriesFromRange && !documentTypeInfo.HasSeries)
                {
                    _paymentModes.Remove(paymentMode);
                    index--;
                }
            }

            // All three types start enabled. Advance is removed when the user may not make advance
            // receipts, or when the screen was opened for a specific sale.
            var receiptTypes = ReceiptTypes.Advance | ReceiptTypes.Value | ReceiptTypes.Invoices;

            if (!_operationService.ConfigurationService.Authorization.CanMakeAdvanceReceipts() || (View.SaleID != null))
                receiptTypes &= ~ReceiptTypes.Advance;

            _receiptTypes = ReceiptTypeInfo.GetReceiptTypes(receiptTypes);

            // GetActiveSeries

            _currentDocumentSeries = _activityService.DocumentManager.GetActiveDocumentSeries(DocumentType.Receipt);
        }
		
		/// <summary>
		/// GetHeaderItemProperties can return null when an item is missing, so each data source is
		/// set only when its item exists.
		/// </summary>
		protected override void SetHeaderDataSources()
		{
            base.SetHeaderDataSources();

			var comboBoxProperties = ((IBaseOperationView)View).GetHeaderItemProperties<DetailComboBoxItemDescriptor>("PaymentModeID");

			if (comboBoxProperties != null)
			{
				comboBoxProperties.DataSource = _paymentModes;
				((IBaseOperationView)View).UpdateHeaderItemProperties(comboBoxProperties);
			}

			comboBoxProperties = ((IBaseOperationView)View).GetHeaderItemProperties<DetailComboBoxItemDescriptor>("ReceiptTypeID");

			if (comboBoxProperties != null)
			{
				comboBoxProperties.DataSource = _receiptTypes;
				((IBaseOperationView)View).UpdateHeaderItemProperties(comboBoxProperties);
			}
		}

        /// <summary>
        /// Builds the row list in one of two ways. With a SaleID it builds one preselected row,
        /// from the sale's unpaid invoice or, if there is none, from the sale itself. Otherwise it
        /// builds one row for each unpaid invoice and each sale of the customer, or of all
        /// customers of the owner for a cash collector. The employee name is left null when the
        /// document belongs to the current employee. Rows are ordered by OverdueDays, highest
        /// first.
        /// </summary>
        protected override IBindingListViewEx ProvideDetailsItems()
        {
            var unpaidDocuments = new BindingList<UnpaidDocumentRowItem>();
            // This employee list is used only to resolve names for the rows' employee column.
            var employees = _operationService.ReceiptManager.GetEmployeesWithUnpaidInvoices(CurrentCustomer.ID, null);
            
            if (View.SaleID != null)
            {
                var unpaidInvoice = UnpaidInvoice.GetBySaleID(View.SaleID.Value);

                // Kept in _unpaidDocument so OnEndLoadViewDataAsync can preselect this row, and so
                // filters and selection can be disabled for it.
                _unpaidDocument = new UnpaidDocument(unpaidInvoice ?? (IUnpaidDocument)Sale.GetByID(View.SaleID.Value));

                unpaidDocuments.Add(new UnpaidDocumentRowItem(_unpaidDocument, CurrentCustomer, true,
                                                              _unpaidDocument.EmployeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID ? null : employees.FirstOrDefault(e => e.ID == _unpaidDocument.EmployeeID)?.Name, 
                                                              false, false) { Selected = true });
            }
            else
            {
                // A cash collector sees documents of every customer that shares its owner; any
                // other customer sees only its own.
                var customerIDs = CurrentCustomer.IsCashCollector ? CustomerInfo.GetByOwner(CurrentCustomer.Owner.ID).Select(customer => customer.ID).ToArray() : new[] {CurrentCustomer.ID};

                // The setting is passed to both queries, so invoices and sales are included or
                // left out together.
                var allowNegativeInvoices = ApplicationContext.Current.GetSetting<bool>("NegativeInvoiceInReceipts", false);

                var unpaidInvoices = UnpaidInvoice.GetByCustomers(customerIDs, allowNegativeInvoices);
                var sales = _operationService.SaleManager.GetSales(customerIDs, allowNegativeInvoices);

                // Collects the customer IDs of both result sets so that all customers are fetched
                // in one query, instead of one query per row.
                var customerIds = unpaidInvoices.Select(item => item.CustomerID).ToList();
                customerIds.AddRange(sales.Select(item => item.CustomerID));

                var customers = Customer.GetByFilter(BusinessObjectBase<Customer>.PropertyIn("ID", customerIds)).ToList();

                foreach (var unpaidInvoice in unpaidInvoices)
                {
                    // The third argument tells whether the document belongs to the current
                    // customer rather than to another customer of the same owner.
                    var unpaidDocumentRow = new UnpaidDocumentRowItem(new UnpaidDocument(unpaidInvoice),
                                                                      customers.FirstOrDefault(customer => customer.ID == unpaidInvoice.CustomerID), unpaidInvoice.CustomerID == CurrentCustomer.ID,
                                                                      unpaidInvoice.EmployeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID ? null : employees.FirstOrDefault(e => e.ID == unpaidInvoice.EmployeeID)?.Name,
                                                                      false, false);

                    unpaidDocuments.Add(unpaidDocumentRow);
                }

                foreach (var sale in sales)
                {
                    var unpaidDocumentRow = new UnpaidDocumentRowItem(new UnpaidDocument(sale), customers.FirstOrDefault(customer => customer.ID == sale.CustomerID), sale.CustomerID == CurrentCustomer.ID,
                                                                      sale.EmployeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID ? null : employees.FirstOrDefault(e => e.ID == sale.EmployeeID)?.Name, 
                                                                      false, false);
                    unpaidDocuments.Add(unpaidDocumentRow);
                }
            }
            // Highest OverdueDays first, so the most overdue documents are at the top of the list.
            return new BusinessObjectCollection<UnpaidDocumentRowItem>(unpaidDocuments.OrderByDescending(item => item.OverdueDays).ToList());
        }

        /// <summary>
        /// Clears any earlier filter and rebuilds one specification by AND-ing the active
        /// conditions. Filter-panel conditions apply only when ShouldDisplayFilters is set; the
        /// search text always applies. If no condition is active, Items stays unfiltered.
        /// </summary>
        protected override void ApplyFilterCore()
        {
            Items.RemoveFilter();

            IFilterSpecification<UnpaidDocumentRowItem> spec = null;

                // Filtrele nu se displaiaza daca operatia este chemata pentru un singur document

            if (ShouldDisplayFilters)
            {
                // An EmployeeID of -1, set by ConfigureFilters when the show-all setting is on,
                // fails this test, so no employee condition is added.
                if (_filterData.EmployeeID > 0)
                    spec = BusinessObjectBase<UnpaidDocumentRowItem>.PropertyEquals("EmployeeID", _filterData.EmployeeID);

                if (_filterData.OnlyWithDueDateExceeded)
                {
                    // Overdue means the due date is strictly before today; a document due today is
                    // not overdue.
                    var overDueSpec = BusinessObjectBase<UnpaidDocumentRowItem>.PropertyLessThan("DueDate", DateTime.Now.Date);
                    spec = spec != null ? spec.And(overDueSpec) : overDueSpec;
                }

                // When the all-customers box is off, only documents of the current customer
                // remain, even for a cash collector whose list holds the owner's other customers.
                if (!_filterData.ForAllOwnersCustomers)
                    spec = spec != null ? spec.And(BusinessObjectBase<UnpaidDocumentRowItem>.PropertyEquals("CustomerID", CurrentCustomer.ID)) : BusinessObjectBase<UnpaidDocumentRowItem>.PropertyEquals("CustomerID", CurrentCustomer.ID);

                if (!_filterData.ShowPackagings)
                    spec = spec != null ? spec.And(BusinessObjectBase<UnpaidDocumentRowItem>.PropertyEquals("IsPackaging", false)) : BusinessObjectBase<UnpaidDocumentRowItem>.PropertyEquals("IsPackaging", false);
            }

                // Se filtreaza dupa numele clientului sau dupa nr. factura

            if (!string.IsNullOrEmpty(((IBaseOperationView)View).SearchBarText))
            {
                // The search text matches either the customer name or the document series.
                var searchBarSpec = BusinessObjectBase<UnpaidDocumentRowItem>.PropertyFilteredBy("CustomerName", ((IBaseOperationView)View).SearchBarText)
                                                                             .Or(BusinessObjectBase<UnpaidDocumentRowItem>.PropertyFilteredBy("Series", ((IBaseOperationView)View).SearchBarText));

                spec = spec != null ? spec.And(searchBarSpec) : searchBarSpec;
            }
            
            if (spec != null)                
                ((BusinessObjectCollection<UnpaidDocumentRowItem>)Items).ApplyFilter(spec);
        }

	    /// <summary>
	    /// The footer shows the row count and the sum of current UnpaidValue, which already
	    /// reflects the amounts allocated to selected rows.
	    /// </summary>
	    protected override string FormatFooter(long count)
	    {
            return $"{Utilities.FormatCount(count, Resources.CommonTexts_UnpaidInvoice, Resources.CommonTexts_UnpaidInvoicePlural)}\n"
                   + $"{Utilities.FormatLabelText(Resources.CommonTexts_TotalValue)}{Utilities.FormatCurrencyValue(((BusinessObjectCollection<UnpaidDocumentRowItem>)Items).Sum(item => item.UnpaidValue), ApplicationContext.Current.DefaultCurrency)}";
	    }

        /// <summary>
        /// Details come from ProvideDetailsItems and DelayLoadDetails is false, so no delayed
        /// enumerator is ever needed here.
        /// </summary>
        protected override IDelayedEnumerator CreateDetailsEnumerator() => throw new NotSupportedException();

        /// <summary>
        /// Binds the header to _receipt and the filter panel to _filterData again after the base
        /// rebind.
        /// </summary>
        public override void RebindData()
        {
            base.RebindData();
            
			((IBaseOperationView)View).SetHeaderDataSource(_receipt);

            ((IFiltersView)View).FiltersDataSource = _filterData;
		}

        #endregion

		#region Base class overrides

		/// <summary>
		/// Counts as changed only when the receipt has edits and it is either an advance receipt or
		/// has at least one selected document. Editing only header fields on an invoice or value
		/// receipt with nothing selected does not count.
		/// </summary>
		public override bool IsDataChanged()
		{
            // E considerata modificarea in momentul in care documentul e de avans
            // sau cind sint documente selectate la stingere

			return _receipt.HasChanges() && (_receipt.ReceiptTypeID == (int)ReceiptTypes.Advance || _selectedUnpaidDocuments?.Count > 0);
		}

        /// <summary>
        /// Runs the checks in order and stops at the first failure: base validation, a payment mode
        /// is set, the issue date rules, a positive value, the series, an exact match for value
        /// receipts, and then the cash ceiling.
        /// </summary>
        public override async Task<ValidationResult> ValidateDataAsync()
		{
			var result = await base.ValidateDataAsync();

			if (!result.IsValid)
				return result;

			if (_receipt.PaymentModeID == null)
			{
				result.IsValid = false;
				result.Message = Resources.Receipt_MandatoryPaymentMode;
				return result;
			}

		    // PaymentMode can be read here because PaymentModeID was checked above.
		    if (_receipt.PaymentMode.IsMandatoryIssueDate)
		    {
                // When an issue date is required it must exist and must not be later than the due
                // date; only the calendar dates are compared.
                if (_receipt.IssueDate != null)
                {
                    if ( _receipt.DueDate != null && _receipt.IssueDate.Value.Date > _receipt.DueDate.Value.Date)
		                return new ValidationResult(false, Resources.ReceiptValidation_IssueDateGreaterThenDueDate);
		        }
                else
		            return new ValidationResult(false, Resources.ReceiptValidation_IssueDateMandatory);
		    }

		    if (_receipt.Value <= 0.0M)
			{
                result.IsValid = false;
                result.Message = string.Format(Resources.ReceiptValidation_ValueGreaterThan, Utilities.FormatCurrencyValue(0.0M, ApplicationContext.Current.DefaultCurrency));
				return result;
			}

            // ValidateSeries applies only when the payment mode requires a series or a range
            // series.
            var seriesResult = ValidateSeries(_receipt.Series);

            if (!seriesResult.IsValid)
                return seriesResult;
            

            if (_receipt.ReceiptTypeID == (int)ReceiptTypes.Value)
			{
                // A value receipt must be fully allocated. For example, a value of 500 with 450
                // allocated fails, and the message shows the 50 still to allocate.
                if (_cumulus != _receipt.Value)
                {
                    result.IsValid = false;
                    result.Message = string.Format(Resources.Receipt_ValueDifference, Utilities.FormatCurrencyValue(_receipt.Value - _cumulus, ApplicationContext.Current.DefaultCurrency));
                    return result;
                }
            }

            // Trebuie verificat, pe cit posibil, ca suma incasata cash
            // nu depaseste plafonul.

            if (CashPaymentModeSelected && _receipt.Value > RemainingAllowedCashValue)
            {
                // The cash value may not be more than what is left of today's ceiling, as computed
                // by RemainingAllowedCashValue; the message shows that remaining amount.
                result.IsValid = false;
                result.Message = string.Format(Resources.ReceiptValidation_MaximumCashAllowed, Utilities.FormatCurrencyValue(RemainingAllowedCashValue, ApplicationContext.Current.DefaultCurrency));
                return result;
            }
            
            return result;
		}

        /// <summary>
        /// Persists the receipt and returns true. A range series first records the typed number as
        /// its current number. The issue date is then cleared unless it is mandatory, details are
        /// built from the selected rows, and the receipt is saved. The series counter is advanced,
        /// printing is offered for cash receipts, and traced receipts are exported.
        /// </summary>
        public override async Task<bool> SaveDataAsync()
        {
            // Daca modul de incasare e cu serii de pe interval trebuie pregatit urmatorul numar disponibil si seria

            if (_receipt.PaymentMode?.IsSeriesFromRange == true)
            {
                // The series text is either a bare number or parts separated by dots. If the
                // active series has no prefix, the number is the first part; otherwise it is the
                // second. For example, "AB.0042" with prefix AB gives 42, and "0042" gives 42.
                var number = 0;

                if (_receipt.Series.Contains('.'))
                {
                    var strings = _receipt.Series.Split('.');
                    if (string.IsNullOrEmpty(_currentDocumentSeries.Prefix))
                        number = (int)TypeHelper.ConvertValue(strings[0], typeof(int));
                    else
                        number = (int)TypeHelper.ConvertValue(strings[1], typeof(int));
                }
                else
                    number = (int)TypeHelper.ConvertValue(_receipt.Series, typeof(int));
                    

                _currentDocumentSeries.UpdateCurrentNumber(number);                
            }

            // If the issue date is not mandatory it should be empty
            if (_receipt.PaymentMode?.IsMandatoryIssueDate != true)
                _receipt.IssueDate = null;

            // Documentele selecate se salveaza in tabela de detalii

            await Task.Run(GenerateReceiptDetails);

            // SaveReceipt returns the saved receipt, which replaces _receipt, so later steps such
            // as printing and series lookup use the saved object.
            _receipt = _operationService.ReceiptManager.SaveReceipt(_receipt, _selectedUnpaidDocuments.Select(u => u.BusinessObject).ToList(), IsFeatureLicensed(SalesModule.CreditControllerFeature));

            // Must follow the save, because it reads the payment mode of the saved receipt and
            // counts its series as used.
            UpdateUsedDocumentSeries();

            if (_operationService.ConfigurationService.Authorization.CanPrintReceipts() && CashPaymentModeSelected)
            {
                // Printing is offered only when the receipt's series has a print layout and the
                // user agrees.
                var documentSeries = DocumentSeries.GetBySeries(_receipt.Series, DocumentType.Receipt);

                if (documentSeries?.PrintLayoutID != null &&
                    await View.ShowYesNoQuestionAsync(Resources.Receipts_ConfirmPrintReceipt) == ViewResult.Yes)
                {
                    await new PrintDocumentTask(View, _receipt, false, false).ExecuteAsync();
                }
            }
    
            _operationService.ExportTracedReceipts();

            return true;
        }

        /// <summary>
        /// Rolls back the single preselected document, if any, and then the receipt. CancelEdit
        /// comes before RejectChanges.
        /// </summary>
        public override void RejectDataChanges()
        {
            _unpaidDocument?.RejectChanges();

            if (_receipt == null) return;

            _receipt.CancelEdit();
            _receipt.RejectChanges();
        }

        /// <summary>
        /// Releases the per-load state so that the next load starts from scratch. Event handlers
        /// are removed before their sources are disposed, so a disposed object cannot call back
        /// into this presenter.
        /// </summary>
        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            _cumulus = 0;

            // Clearing the cache makes RemainingAllowedCashValue query the day's cash receipts
            // again on the next load.
            _remainingAllowedCashValue = null;

			// CurrentCustomer is fetched again on next use, which may give a different customer on
			// the next load.
			_currentCustomer = null;

			_currentDocumentSeries = null;

            if (_filterData != null)
            {
                // Se pun si se scot events pe _filterData (filtrele din detail)
                // ca sa se refaca filtrul curent pentru detail.

                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }

            ((IFiltersView)View).FiltersDataSource = null;

            _unpaidDocument = null;

            if (_receipt != null)
            {
                _receipt.PropertyChanged -= OnReceiptPropertyChanged;
                DisposeHelper.DisposeAndNullify(ref _receipt);
            }

            _selectedUnpaidDocuments?.Clear();
            _selectedUnpaidDocuments = null;

            _paymentModes?.Clear();
            _paymentModes = null;

            _receiptTypes?.Clear();
            _receiptTypes = null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates the receipt inside BeginEdit/EndEdit, fills its defaults, and picks a payment
        /// mode and series. The PropertyChanged handler is attached only at the end, so none of
        /// these initial assignments trigger reallocation or notifications.
        /// </summary>
        private async Task InitializeReceipt()
		{
			_receipt = Receipt.CreateNew();

			_receipt.BeginEdit();

            _receipt.CustomerID = CurrentCustomer.ID;
			// The new receipt starts with no status (not Invalidated, which is terminal and saves
			// the receipt without paying the invoices); printing sets it later.
			_receipt.Status = DocumentStatus.None;
			_receipt.IssueDate = null;
			_receipt.DueDate = DateTime.Now;
			_receipt.ReceiptDate = DateTime.Now;
            _receipt.ReceiptTypeID = (int)ReceiptTypes.Invoices;
            _receipt.VisitID = ApplicationContext.Current.CurrentVisit.ID;


            // Se selecteza modul de incasare

            if (_paymentModes?.Count > 0)
            {
                // The payment mode is chosen in this order: the customer's own mode, then the
                // owner's mode for a non-owner customer, then the mode marked default, then the
                // first in the list. SingleOrDefault requires at most one match for each of the
                // first three steps.
                var paymentMode = _paymentModes.SingleOrDefault(pm => pm.ID == CurrentCustomer.PaymentModeID);

                if (paymentMode == null && !CurrentCustomer.IsOwner)
                    paymentMode = _paymentModes.SingleOrDefault(pm => pm.ID == CurrentCustomer.Owner.PaymentModeID);

                if (paymentMode == null)
                    paymentMode = _paymentModes.SingleOrDefault(pm => pm.IsDefault);

                if (paymentMode == null)
                    paymentMode = _paymentModes.FirstOrDefault();

                _receipt.PaymentModeID = paymentMode?.ID;
            }
            else
                await View.ShowErrorAsync(Resources.Operations_NoPaymentModeAvailable);
            
            // Shows or hides the due-date and issue-date fields for the chosen mode.
            UpdatePaymentModeRelatedProperties();

			// May prompt for a series. If a range mode has no usable series, the mode is cleared.
			await UpdateSeriesProperties();

			// For invoice receipts the value is computed from the selected rows, so the field is
			// read-only; the other types let the user type a value.
			RefreshHeaderItemProperties("Value", _receipt.ReceiptTypeID != (int)ReceiptTypes.Invoices, true);

			_receipt.PropertyChanged += OnReceiptPropertyChanged;

            _receipt.EndEdit();
        }

		/// <summary>
		/// Filters are shown when employees are known and the screen was not opened for a single
		/// document, or whenever the customer is a cash collector. The employee combo is shown only
		/// in the first case; the all-customers box only for a cash collector.
		/// </summary>
		private void InitializeFilters()
		{
            var employees = _operationService.ReceiptManager.GetEmployeesWithUnpaidInvoices(CurrentCustomer.ID, CurrentCustomer.IsCashCollector ? (int?)CurrentCustomer.OwnerID : null);

            // && binds tighter than ||, so a cash collector always gets the filter panel.
            if (employees != null && _unpaidDocument?.InnerDocument == null || CurrentCustomer.IsCashCollector)
            {
                ShouldDisplayFilters = true;

                var filterProperties = ((IFiltersView)View).GetFilterProperties<DetailComboBoxItemDescriptor>("EmployeeID");

                if (employees != null && _unpaidDocument?.InnerDocument == null)
                {
                    filterProperties.DataSource = employees;
                    filterProperties.Visible = true;
                }
                else
                    filterProperties.Visible = false;
                
                ((IFiltersView)View).UpdateFilterProperties(filterProperties);

                var allOwnersFilterProperties = ((IFiltersView)View).GetFilterProperties<DetailCheckBoxItemDescriptor>("ForAllOwnersCustomers");
                allOwnersFilterProperties.Visible = CurrentCustomer.IsCashCollector;
                ((IFiltersView)View).UpdateFilterProperties(allOwnersFilterProperties);
            }
            else
                ShouldDisplayFilters = false;
        }

		/// <summary>
		/// Creates the filter data with its defaults and declares the four filter controls, most of
		/// them hidden until InitializeFilters runs. A default employee ID of -1 stands for all
		/// employees. The all-customers default is on only when the setting is set and the customer
		/// is a cash collector.
		/// </summary>
		private void ConfigureFilters()
		{
            var packagingInvoicesUplinkOption = ApplicationContext.Current.GetSetting<int>("UnpaidInvoicesOnPalm", false);

            _filterData = new UnpaidDocumentsFilterData
            {
                UseRouteFilter = false,
                UseAllCustomersFilter = true,
                UsePackagingsFilter = packagingInvoicesUplinkOption > 0 && packagingInvoicesUplinkOption < 5
            };

            _filterData.SetFilterDefaults(ApplicationContext.Current.GetSetting<bool>("UnpaidInvoicesEmployeeFilterAll", false) ? -1 : ApplicationContext.Current.CurrentEmployeeInfo.ID,
                                          ApplicationContext.Current.GetSetting<bool>("UnpaidInvoicesCashCollectorFilterAll", false) && CurrentCustomer.IsCashCollector,
                                          ApplicationContext.Current.GetSetting<bool>("UnpaidInvoicesPackagingsFilter", false));

            ((IFiltersView)View).AddFilter(new DetailComboBoxItemDescriptor(Resources.CommonTexts_Employee, "EmployeeID", "ID", "Name") {Visible = false});

            ((IFiltersView)View).AddFilter(new DetailCheckBoxItemDescriptor(Resources.Receipt_ForAllOwnersCustomers, "ForAllOwnersCustomers") {Visible = false});

            ((IFiltersView)View).AddFilter(new DetailCheckBoxItemDescriptor(Resources.UnpaidInvoices_IncludePackagings, "ShowPackagings") {Visible = _filterData.UsePackagingsFilter});

            ((IFiltersView)View).AddFilter(new DetailCheckBoxItemDescriptor(Resources.UnpaidInvoices_ShowOnlyOverdueInvoices, "OnlyWithDueDateExceeded") { Visible = true });

            // Each filter change triggers OnFilterDataChanged, which refilters the rows;
            // OnUnloadData removes this handler.
            _filterData.FilterChanged += OnFilterDataChanged;

            ((IFiltersView)View).FiltersDataSource = _filterData;
            ((IFiltersView)View).FiltersTitle = Resources.UnpaidDocuments_FilterTitle;
        }
        
        /// <summary>
        /// Sets a header item's enabled and visible flags; an item that does not exist is ignored.
        /// </summary>
        private void RefreshHeaderItemProperties(string propertyName, bool enabled, bool visible)
		{
			var properties = ((IBaseOperationView)View).GetHeaderItemProperties<DetailItemDescriptor>(propertyName);

			if (properties != null)
			{
				properties.Enabled = enabled;
				properties.Visible = visible;

				((IBaseOperationView)View).UpdateHeaderItemProperties(properties);
			}
		}

        /// <summary>
        /// Called with no arguments it hides and disables the series field. For a range series it
        /// fixes the length to the start number's length and limits the number to the range from
        /// CurrentNumber to the end number, showing the series prefix and suffix. For a free series
        /// any number from 1 upward is accepted, and prefix, suffix and value are cleared.
        /// </summary>
        private void UpdateSeriesItemProperties(bool range = false, DocumentSeriesPartProperties prefixProperties = DocumentSeriesPartProperties.None, DocumentSeriesPartProperties suffixProperties = DocumentSeriesPartProperties.None)
		{
			var properties = ((IBaseOperationView)View).GetHeaderItemProperties<DetailDocumentSeriesItemDescriptor>("Series");

			if (properties != null)
			{
				properties.PrefixProperties = prefixProperties;
				properties.SuffixProperties = suffixProperties;

				if (!range && prefixProperties == DocumentSeriesPartProperties.None && suffixProperties == DocumentSeriesPartProperties.None)
				{
					properties.Visible = false;
					properties.Enabled = false;
				}
				else
				{
					properties.Visible = true;
					properties.Enabled = true;

					if (range && _currentDocumentSeries != null)
					{
						properties.FixedLength = _currentDocumentSeries.StartNumber.Length;
                        properties.MaximumValue = DocumentSeries.GetNumber(_currentDocumentSeries.EndNumber);
						properties.MinimumValue = _currentDocumentSeries.CurrentNumber;
						properties.Prefix = _currentDocumentSeries.Prefix;
						properties.Suffix = _currentDocumentSeries.Suffix;
					}
					else
					{
						properties.FixedLength = null;
						properties.MaximumValue = int.MaxValue;
						properties.MinimumValue = 1;
						properties.Prefix = null;
						properties.Suffix = null;
                        properties.Value = null;
					}
				}

				((IBaseOperationView)View).UpdateHeaderItemProperties(properties);
			}
		}

        /// <summary>
        /// Updates the details header with the receipt total and, for value receipts, the amount
        /// not yet allocated, for example 500 − 450 = 50. The overdue index is recomputed only when
        /// asked and the payment mode requires a due date; otherwise that slot is left empty.
        /// </summary>
        private void RefreshDetailsHeader(bool shouldRecompute)
		{
			var valueLeft = string.Empty;

			if (shouldRecompute)
				if (_receipt.PaymentMode?.IsMandatoryDueDate == true)
					valueLeft = RecomputeOverdueIndex();

			View.UpdateDetailsHeader(_receipt.FormattedTotalValue, _receipt.ReceiptTypeID == (int)ReceiptTypes.Value ? Utilities.FormatCurrencyValue(_receipt.Value - _cumulus, ApplicationContext.Current.DefaultCurrency) : null, valueLeft);
        }

        #endregion
		
		#region EventHandlers

        /// <summary>
        /// Async void because it is an event handler. When the all-customers box changes, the
        /// employee list is reloaded, passing the owner ID only for a cash collector with the box
        /// checked. Every change then reapplies the filter.
        /// </summary>
        private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ForAllOwnersCustomers")
            {
                var employees = _operationService.ReceiptManager.GetEmployeesWithUnpaidInvoices(CurrentCustomer.ID, CurrentCustomer.IsCashCollector && _filterData.ForAllOwnersCustomers  ? (int?)CurrentCustomer.OwnerID : null);

                var filterProperties = ((IFiltersView)View).GetFilterProperties<DetailComboBoxItemDescriptor>("EmployeeID");
                filterProperties.DataSource = employees;
                ((IFiltersView)View).UpdateFilterProperties(filterProperties);
            }

            await ApplyFilterAsync();
        }

        /// <summary>
        /// Keeps the allocation in line with header edits. Async void because it is an event
        /// handler, so it is not awaited by whoever set the property.
        /// </summary>
        private async void OnReceiptPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            switch (propertyChangedEventArgs.PropertyName)
            {
                // A zero value clears all selections. The value is then checked against the cash
                // ceiling, and the rows are reallocated only when the value differs from the
                // allocated total. When the value was just set from _cumulus by the selection
                // code, no reallocation is needed.
                case "Value":

                    // Daca valoarea devine zero este momentul in care se reinitializeaza incasarea, in cazul in care posibilitatile
                    // de selectie au fost epuizate, si datele sint blocate.

                    if (_receipt.Value == 0.0M)
                        await ResetReceipt();

                    await EnsureCorrectReceiptInitialValue();

                    if (_receipt.Value != _cumulus)
                        await ReevaluateSelectedUnpaidDocuments();

                    // Daca e modificata valoarea se recalculeaza indexul de intirziere

                    RefreshDetailsHeader(_receipt.PaymentMode?.IsMandatoryDueDate == true);

                    break;

                case "DueDate":

                    RefreshDetailsHeader(_receipt.PaymentMode?.IsMandatoryDueDate == true);

                    break;

                // The list is rebound first, because ShouldAllowSelection depends on the type.
                // When setting Value to zero raises PropertyChanged, the Value case then resets
                // the selections.
                case "ReceiptTypeID":

                    View.RebindDetailsList();
                    
                    _receipt.Value = 0.0M;

                    RefreshHeaderItemProperties("Value", _receipt.ReceiptTypeID != (int)ReceiptTypes.Invoices, true);
                        
                    break;

                // Cash and trade-effect rules depend on the mode, so the value is checked again
                // and every selected row is reallocated before the series and date fields are
                // updated.
                case "PaymentModeID":

                    await EnsureCorrectReceiptInitialValue();

                    await ReevaluateSelectedUnpaidDocuments();

                    RefreshDetailsHeader(_receipt.PaymentMode?.IsMandatoryDueDate == true);

                    await UpdateSeriesProperties();
                    
                    UpdatePaymentModeRelatedProperties();
                    
                    break;
            }
        }

		/// <summary>
		/// By the time this runs, the caller has already flipped the row's Selected flag. Selecting
		/// a row that is already in the list, or deselecting one that is not, does nothing.
		/// PerformDocumentItemSelection may set Selected back to false to refuse the row, which is
		/// why the flag is tested again before the row is added.
		/// </summary>
		public async Task HandleSelectionAsync(UnpaidDocumentRowItem unpaidDocumentRow, bool shouldRecompute = true)
		{
			// Prin click se selecteaza,respectiv se deselecteaza, cite un item.

			// In prealabil, deja inainte de setarea property-ului Selected, item-ul e
			// introdus, respectiv scos din colectie

			if (unpaidDocumentRow.Selected)
			{
				// Daca documentul e deja inclus in selectii, se retrage

				if (_selectedUnpaidDocuments.Any(p => p == unpaidDocumentRow))
					return;

				await PerformDocumentItemSelection(unpaidDocumentRow);

				if (unpaidDocumentRow.Selected)
					_selectedUnpaidDocuments.Add(unpaidDocumentRow);
			}
			else
			{
				if (_selectedUnpaidDocuments.All(p => p != unpaidDocumentRow))
					return;

				PerformDocumentItemDeselection(unpaidDocumentRow);

				_selectedUnpaidDocuments.Remove(unpaidDocumentRow);
			}

            // Refetch updates the row so it shows its new unpaid and cash values.
            unpaidDocumentRow.Refetch();

			// Daca e incasare cu dovada, fara valoare, se actualizeaza cu valoarea resurselor

            if (_receipt.ReceiptTypeID == (int)ReceiptTypes.Invoices)
                _receipt.Value = _cumulus;

            // Se reactualizeaza detailsHeader-ul

            RefreshDetailsHeader(shouldRecompute);
        }
        
        /// <summary>
        /// Drops all receipt details and allocations, clears the cached cash ceiling, and reloads
        /// the rows, so every row returns to its stored unpaid value.
        /// </summary>
        private async Task ResetReceipt()
		{
			_receipt.Details.Clear();

			_cumulus = 0.0M;

			_selectedUnpaidDocuments.Clear();
			
			_remainingAllowedCashValue = null;

            await LoadDetailsDataAsync();
		}

        /// <summary>
        /// Runs only when no receipt series is active. It counts the receipt series that are not
        /// used up: with none it warns and leaves the series null; with one it activates it
        /// directly; with several it lets the user choose.
        /// </summary>
        private async Task PrepareCustomSeries()
        {
            if (_currentDocumentSeries == null)
            {
                // Seria va fi extrasa din seria activ selectata pentru chitanta

                ((IPresentationView)View).UpdateOverlayView(Resources.CommonTexts_Loading);
                
                var documentSeries = DocumentSeries.GetList(DocumentSeries.GetDocumentTypeFilter(DocumentType.Receipt)).Where(series => !series.IsConsumed).ToList();

                switch (documentSeries.Count)
                {
                    // Nu exista nici o serie de tip 'liste' si nu se poate proceda

                    case 0:

                        await View.ShowWarningAsync(Resources.Receipt_NoSeriesAvailable);
                        break;


                    // E singura serie, poate fi active direct

                    case 1:

                        _activityService.DocumentManager.ActivateDocumentSeries(documentSeries[0]);
                        _currentDocumentSeries = await GetActiveDocumentSeries();
                        break;


                    // Utilizatorul trebuie sa aleaga seria sau sa se renunte la alegere

                    default:

                        await DisplayDocumentSeriesView();
                        _currentDocumentSeries = await GetActiveDocumentSeries();
                        break;
                }

                await ((IPresentationView)View).HideOverlayViewAsync();
            }
        }

		/// <summary>
		/// Handles three cases by payment mode. A range mode gets a prepared series and a proposed
		/// number, or the mode is cleared if no series can be activated. A mode that requires a
		/// series gets editable prefix and suffix parts. Any other mode hides the series field.
		/// </summary>
		private async Task UpdateSeriesProperties()
		{
            if (_receipt.PaymentModeID != null)
                if (_receipt.PaymentMode.IsSeriesFromRange)
                {
                    if (_currentDocumentSeries == null)
                        await PrepareCustomSeries();
                    
                    if (_currentDocumentSeries != null)
                    {
                        // The proposed series fills the field; its prefix and suffix are fixed
                        // when the series defines them and hidden otherwise.
                        _receipt.Series = _currentDocumentSeries.GetProposedSeries();

                        UpdateSeriesItemProperties(true, string.IsNullOrEmpty(_currentDocumentSeries.Prefix) ? DocumentSeriesPartProperties.Hidden : DocumentSeriesPartProperties.Fixed,
                                                         string.IsNullOrEmpty(_currentDocumentSeries.Suffix) ? DocumentSeriesPartProperties.Hidden : DocumentSeriesPartProperties.Fixed);

                        return;
                    }

                    // Daca nu se mai gaseste o serie activa, modul de incasare redevine normal

                    _receipt.PaymentModeID = null;
                    return;
                }
                else if (_receipt.PaymentMode.IsMandatorySeries)
                {
                    UpdateSeriesItemProperties(false, DocumentSeriesPartProperties.Editable, DocumentSeriesPartProperties.Editable);
                    return;
                }


            UpdateSeriesItemProperties();
        }

        /// <summary>
        /// Opens the series picker only if the user confirms; otherwise no series is activated.
        /// </summary>
        private async Task DisplayDocumentSeriesView()
		{
			if (await View.ShowYesNoQuestionAsync(Resources.Receipt_ChooseSeriesActivate) == ViewResult.Yes)
			{
				var view = GetView<IDocumentSeriesView>();

				view.DocumentType = DocumentType.Receipt;
				view.PrintLayout = null;
				view.MandatorySeriesActivation = true;

				await View.DisplayPresentationViewAsync(view);
			}
		}

        /// <summary>
        /// Refuses a zero value with a notification. When the value is 0 and equals the remaining
        /// cash, the message says the cash maximum has been reached; otherwise it says the value
        /// must be positive. For cash receipts that are not invoice receipts, a value above the
        /// remaining ceiling is cut down, for example 500 to 300 when 300 remains.
        /// </summary>
        private async Task EnsureCorrectReceiptInitialValue()
        {
            if (_receipt.Value == 0.0M)
            {
                if (CashPaymentModeSelected && _receipt.Value == RemainingAllowedCashValue)
                    await View.ShowNotificationAsync(Resources.ReceiptValidation_MaximumCashValueReached);
                else
                    await View.ShowNotificationAsync(string.Format(Resources.ReceiptValidation_ValueGreaterThan, Utilities.FormatCurrencyValue(0.0M, ApplicationContext.Current.DefaultCurrency)));
                return;
            }

            // Verificarile ce tin de incasarea in limita documentului sint in cazul dovezii de incasare

            if (CashPaymentModeSelected && _receipt.ReceiptTypeID != (int)ReceiptTypes.Invoices)
                if (_receipt.Value > RemainingAllowedCashValue)
                {
                    await View.ShowNotificationAsync(string.Format(Resources.ReceiptValidation_MaximumCashAllowed, Utilities.FormatCurrencyValue(RemainingAllowedCashValue, ApplicationContext.Current.DefaultCurrency)));
                    _receipt.Value = RemainingAllowedCashValue;
                }
        }

        /// <summary>
        /// Works out how much of the row's unpaid value this receipt covers and applies it to the
        /// row and to _cumulus. It refuses the row by setting Selected to false. Example for a cash
        /// invoice receipt with a 1000 ceiling, 400 remaining today and 250 already allocated,
        /// where the row owes 300: the chosen value of 300 is capped at 400 − 250 = 150,
        /// UnpaidValue goes from 300 to 150, CashValue rises by 150, and _cumulus becomes 400.
        /// </summary>
        private async Task PerformDocumentItemSelection(UnpaidDocumentRowItem currentDocumentRowItem)
		{
            // Prin selectie, aici, deja se calculeaza si o valoare provizorie

			// O selectie nu este posibila in cazul documentului de avans

			if (_receipt.ReceiptTypeID == (int)ReceiptTypes.Advance)
			{
				currentDocumentRowItem.Selected = false;
				return;
			}

			// Daca nu e setata valoarea pentru incasarea partiala nu se realizeaza nimic

			if (_receipt.ReceiptTypeID == (int)ReceiptTypes.Value)
			{
				if (_receipt.Value == 0.0M)
				{
                    currentDocumentRowItem.Selected = false;
					await View.ShowNotificationAsync(string.Format(Resources.ReceiptValidation_ValueGreaterThan, Utilities.FormatCurrencyValue(0.0M, ApplicationContext.Current.DefaultCurrency)));
                    return;
				}
			}

			// Nu se poate utiliza factura incasata cash, in cazul modului de incasare cash, daca totalul e mai mare decit parametrul in sine

            if (CashPaymentModeSelected)
            {
                // A document whose total is above the cash ceiling and that was already partly
                // paid in cash cannot be paid in cash again.
                if (currentDocumentRowItem.TotalValue > _maxAllowedCashParam && currentDocumentRowItem.InitialCashValue > 0.0M)
                {
                    await View.ShowNotificationAsync(Resources.ReceiptValidation_AlreadyCashed);
                    currentDocumentRowItem.Selected = false;
                    return;
                }
            }

            // Valoarea ce se doreste a se incasa

            var chosenValue = currentDocumentRowItem.InitialUnpaidValue;

            if (CashPaymentModeSelected)
            {
                // Chiar daca suma es mai mica decit calculul uzual al acoperirii tuturor facturilor, totusi se va cauta acoperirea
                // in cash pentru intregul document pina la pragul parametrului

                if (chosenValue > _maxAllowedCashParam)
                    chosenValue = _maxAllowedCashParam;
            }


            // Eventual e nevoie de ajustarea valorii incasate, la cea maxima admisa

            var maximumAllowedValue = decimal.MaxValue;

            // The cap is the receipt value for value receipts and today's remaining cash for cash
            // invoice receipts; otherwise there is no cap.
            if (_receipt.ReceiptTypeID == (int)ReceiptTypes.Value)
		        maximumAllowedValue = _receipt.Value;
            else if (CashPaymentModeSelected && _receipt.ReceiptTypeID == (int)ReceiptTypes.Invoices)
                maximumAllowedValue = RemainingAllowedCashValue;

            // Once the cap is reached, positive rows are refused, but rows with negative amounts
            // still pass because they lower _cumulus.
            if (_cumulus >= maximumAllowedValue && chosenValue > 0.0M)
            {
                await View.ShowNotificationAsync(CashPaymentModeSelected && _receipt.Value == _maxAllowedCashParam ? Resources.ReceiptValidation_MaximumCashValueReached : Resources.ReceiptValidation_ValueReached);
                currentDocumentRowItem.Selected = false;
                return;
            }

            // A row that would go over the cap is covered only up to the cap.
            if (_cumulus + chosenValue > maximumAllowedValue)
            {
                await View.ShowNotificationAsync(CashPaymentModeSelected && _receipt.ReceiptTypeID == (int)ReceiptTypes.Invoices ? Resources.ReceiptValidation_MaximumCashValueReached : Resources.ReceiptValidation_ValueReached);
                chosenValue = maximumAllowedValue - _cumulus;
            }

            // Incasarea in cash e numai partiala, se ia in calcul atat partea incasata anterior cit si partea incasata in cash

            if (CashPaymentModeSelected)
                currentDocumentRowItem.CashValue += chosenValue;

			// Acopera partial sau chiar totul

			currentDocumentRowItem.UnpaidValue -= chosenValue;

		    // With a trade-effect mode the covered amount is also recorded as unconfirmed.
		    if (_receipt.PaymentMode != null && _receipt.PaymentMode.IsTradeEffect)
		        currentDocumentRowItem.UnconfirmedValue += chosenValue;

		    _cumulus += chosenValue;
		}

		/// <summary>
		/// Sets each row's Selected flag to match whether that same row object is in
		/// _selectedUnpaidDocuments, undoing flags that selection refused or that a dialog changed.
		/// </summary>
		private void UpdateSelectedUnpaidDocuments()
		{
			foreach (var item in Items)
				if (item is ISelectableObject selectableItem)
                    selectableItem.Selected = _selectedUnpaidDocuments.Any(p => item == p);
		}

		/// <summary>
		/// Constituie recalcularea vietii documentelor selectate.
		/// Daca de ex. valoarea documentului de avans e marita concomitent cu atingerea limitei se fac lucrurile posibile, adica
		/// o parte din suma ajunge la incasarea unui document si o alta parte la alt document.
		/// Operatia e complexa fiindca toate selectiile trebuie inlaturate si reaplicate cu o atentie speciala
		/// ca inlaturarea (celui de al doilea document atins) sa aiba loc pe ultimul rind
		/// </summary>
		private async Task ReevaluateSelectedUnpaidDocuments()
		{
            // Releases every selected row and then selects them again in a fixed order. For
            // example, take a value receipt of 500 with rows owing 400, −100 and 300. Selecting
            // the −100 row first allows 400 + 200 = 500 in total. In list order the 300 row would
            // get only 100, and the −100 row would then drop the total to 400.
            if (_selectedUnpaidDocuments?.Count > 0)
            {

                // A copy is needed because the original list is cleared and refilled while the
                // loop runs.
                var initialList = _selectedUnpaidDocuments.ToList();

                foreach (var documentRowItem in initialList)
                    PerformDocumentItemDeselection(documentRowItem);

                _selectedUnpaidDocuments.Clear();

                _cumulus = 0;


                // Mai intii se selecteza toate documentele cu valoare negativa ca sa se ajunga mai in urma la documentele cu valoare pozitiva

                foreach (var documentRowItem in initialList.Where(rowItem => rowItem.InitialUnpaidValue < 0.0M))
                {
                    // Selected is set before each call, because PerformDocumentItemSelection
                    // reports a refusal only by setting it back to false.
                    documentRowItem.Selected = true;
                    await PerformDocumentItemSelection(documentRowItem);
                    if (documentRowItem.Selected)
                        _selectedUnpaidDocuments.Add(documentRowItem);
                }

                foreach (var documentRowItem in initialList.Where(rowItem => rowItem.InitialUnpaidValue >= 0.0M))
                {
                    documentRowItem.Selected = true;
                    await PerformDocumentItemSelection(documentRowItem);
                    if (documentRowItem.Selected)
                        _selectedUnpaidDocuments.Add(documentRowItem);
                }

                initialList.Clear();
                initialList = null;
                
                // Makes the visible checkmarks match the selections that survived.
                UpdateSelectedUnpaidDocuments();
            }
            
            // An invoice receipt follows the new allocated total, unless its value is zero, which
            // means the receipt was just reset.
            if (_receipt.ReceiptTypeID == (int)ReceiptTypes.Invoices)
            {
                if (_receipt.Value != 0.0M)
                    _receipt.Value = _cumulus;
            }
		}

        /// <summary>
        /// Decides whether the receipt may be confirmed. Non-advance receipts need at least one
        /// selected document and must pass validation before the preview opens, whose OK or Cancel
        /// is returned. Advance receipts need a positive value and a yes to the amount question.
        /// Every refusal returns Cancel.
        /// </summary>
        public async Task<ViewResult> DemandReceiptConfirmationAsync()
		{
			if (_receipt.ReceiptTypeID != (int)ReceiptTypes.Advance)
			{
                // Se verifica daca sint documente selectate

                if (_selectedUnpaidDocuments?.Count > 0)
				{
					var result = await ValidateDataAsync();

					if (!result.IsValid)
					{
						await View.ShowNotificationAsync(result.Message);
						return ViewResult.Cancel;
					}

					// se prezinta viewul pentru confirmarea incasarii

                    using (var previewReceiptView = GetView<IPreviewReceiptView>())
                    {
                        previewReceiptView.SelectedCustomer = new CustomerRowItem(CurrentCustomer);
                        ((PreviewReceiptPresenter)previewReceiptView.Presenter).SetReceiptData(_receipt, _selectedUnpaidDocuments);

                        var previewResult = await View.DisplayPresentationViewAsync(previewReceiptView, PredefinedButtons.OK | PredefinedButtons.Cancel);

                        // The preview may change the rows' Selected flags, so they are synced back
                        // to the list before returning.
                        UpdateSelectedUnpaidDocuments();

                        return previewResult;
					}
				}

                await View.ShowWarningAsync(Resources.ReceiptValidation_SelectInvoices);
                return ViewResult.Cancel;
			}

            if (_receipt.Value <= 0.0M)
            {
                await View.ShowWarningAsync(string.Format(Resources.ReceiptValidation_ValueGreaterThan, Utilities.FormatCurrencyValue(0.0M, ApplicationContext.Current.DefaultCurrency)));
                return ViewResult.Cancel;
            }

            return await View.ShowYesNoQuestionAsync(string.Format(Resources.Receipt_AdvanceConfirmation, _receipt.FormattedTotalValue));
		}
        
		/// <summary>
		/// The due-date and issue-date fields are shown and editable only when the payment mode
		/// requires them; with no mode, both are hidden.
		/// </summary>
		private void UpdatePaymentModeRelatedProperties()
		{
		    var enabled = _receipt.PaymentMode?.IsMandatoryDueDate ?? false;
		    RefreshHeaderItemProperties("DueDate", enabled, enabled);

		    enabled = _receipt.PaymentMode?.IsMandatoryIssueDate ?? false;
		    RefreshHeaderItemProperties("IssueDate", enabled, enabled);
        }

        /// <summary>
        /// Averages, weighted by the paid amounts, the days between each document's due date and
        /// the receipt's due date, then divides the total by the receipt value. Example: a receipt
        /// due on the 10th covers 200 of a document due on the 1st and 300 of one due on the 5th,
        /// with a value of 500: (9 × 200 + 5 × 300) / 500 = 6.60. It returns "0" formatted to two
        /// decimals when nothing is selected or there is no due date.
        /// </summary>
        private string RecomputeOverdueIndex()
		{
			var overdueIndex = 0.0M;
			var overdueIndexNumerator = 0.0M;
			if (_selectedUnpaidDocuments.Count > 0)
			{
				if (_receipt.DueDate != null)
				{
					foreach (var documentRowItem in _selectedUnpaidDocuments)
					{
						var tsp = _receipt.DueDate.Value.Date - documentRowItem.DueDate.Date;
						var partialAverage = (int)Math.Ceiling(tsp.TotalDays) * documentRowItem.PaidValue;
						overdueIndexNumerator += partialAverage;
					}
					overdueIndex = overdueIndexNumerator / _receipt.Value;
				}
			}

			return overdueIndex.FormatDecimalValue(2);
		}

		/// <summary>
		/// Undoes a selection. The amount to remove is the difference between the row's initial and
		/// current unpaid value. The row's cash and unpaid values go back to their initial values,
		/// and the amount is taken off _cumulus and, for trade-effect modes, off the unconfirmed
		/// value.
		/// </summary>
		private void PerformDocumentItemDeselection(UnpaidDocumentRowItem currentDocumentRowItem)
		{
			if (_receipt.ReceiptTypeID == (int)ReceiptTypes.Advance)
			{
				currentDocumentRowItem.Selected = false;
                return;
			}

			var value = currentDocumentRowItem.InitialUnpaidValue - currentDocumentRowItem.UnpaidValue;

			currentDocumentRowItem.CashValue = currentDocumentRowItem.InitialCashValue;
            currentDocumentRowItem.UnpaidValue = currentDocumentRowItem.InitialUnpaidValue;

		    if (_receipt.PaymentMode != null && _receipt.PaymentMode.IsTradeEffect)
		        currentDocumentRowItem.UnconfirmedValue -= value;

		    _cumulus -= value;
		}

		/// <summary>
		/// Adds one receipt detail per selected row. The paid amount is the row's initial unpaid
		/// value minus its remaining unpaid value, so a row reduced from 300 to 150 gives a detail
		/// paying 150.
		/// </summary>
		private void GenerateReceiptDetails()
		{
			foreach (var unpaidDocument in _selectedUnpaidDocuments)
			{
				var receiptDetail = Business.Model.Receipts.ReceiptDetail.CreateNew(_receipt);

                receiptDetail.PayedValue = unpaidDocument.InitialUnpaidValue - unpaidDocument.UnpaidValue;

                receiptDetail.InvoiceSeries = unpaidDocument.Series;
                receiptDetail.SaleID = unpaidDocument.SaleID;
                receiptDetail.InvoiceLinkID = unpaidDocument.LinkID;
                receiptDetail.Extra = unpaidDocument.Extra;
                receiptDetail.Date = unpaidDocument.Date;
                receiptDetail.DueDate = unpaidDocument.DueDate;
                receiptDetail.TotalValue = unpaidDocument.TotalValue;
                receiptDetail.UnpaidValue = unpaidDocument.InitialUnpaidValue;

				_receipt.Details.Add(receiptDetail);
			}
		}

        /// <summary>
        /// Reads the active receipt series on a worker thread; the result may be null.
        /// </summary>
        private async Task<DocumentSeries> GetActiveDocumentSeries()
        {
            DocumentSeries series = null;

            await Task.Run(() => { series = _activityService.DocumentManager.GetActiveDocumentSeries(DocumentType.Receipt); });

            return series;
        }

        /// <summary>
        /// For a range series, counts one more number as used, saves the series, and deletes it
        /// once the save reports it used up.
        /// </summary>
        private void UpdateUsedDocumentSeries()
        {
            if (_receipt.PaymentMode.IsSeriesFromRange)
            {
                _currentDocumentSeries.Counter++;

                _currentDocumentSeries = DocumentSeries.Save(_currentDocumentSeries);

                if (_currentDocumentSeries.IsConsumed)
                    _activityService.DocumentManager.DeleteConsumedSeries(_currentDocumentSeries.ID);
            }
        }

        private decimal EnsureCorrectAddedValue(decimal value)
		{
			var availableValue = 0.0M;

			// Suma in sine de incasat, e fixata ori in valoarea documentului (cazul incasarii partiale), ori in valoarea resurselor, atunci
			// cind nu e acoperita

			if (_receipt.ReceiptTypeID == (int)ReceiptTypes.Value)
				availableValue = _receipt.Value;

			if (_receipt.ReceiptTypeID == (int)ReceiptTypes.Invoices)
				availableValue = CashPaymentModeSelected ? RemainingAllowedCashValue : decimal.MaxValue;

			if (_cumulus < availableValue)
			{
				if (_cumulus + value > availableValue)
				{
					// Ajustarea: se va muri in limita diferentei,deci se scoate din _valueToAdd diferenta disponibil + cumulus calculat

					View.ShowNotificationAsync((_receipt.ReceiptTypeID == (int)ReceiptTypes.Invoices && CashPaymentModeSelected) ? Resources.ReceiptValidation_MaximumCashValueReached : Resources.ReceiptValidation_ValueReached).Wait();
					return availableValue - _cumulus;
				}

				return value;
			}

			// Se returneaza zero pentru ca primul termen e egal cu valoarea maxima

			return 0.0M;
		}

        private ValidationResult ValidateSeries(string series)
        {
            var result = new ValidationResult(true, null);

            if (_receipt.PaymentMode.IsMandatorySeries || _receipt.PaymentMode.IsSeriesFromRange)
            {
                if (string.IsNullOrEmpty(series))
                {
                    result.IsValid = false;
                    result.Message = Resources.Receipt_MandatorySeries;
                    return result;
                }

                if (_receipt.PaymentMode.IsMandatorySeries)
                {
                    if (series.StartsWith("."))
                    {
                        result.IsValid = false;
                        result.Message = string.Format(Resources.ValidationMessages_MandatoryField, Resources.DocumentSeries_Prefix);
                    }

                    var number = 0;

                    var isValidSeries = series.Contains(".") ? true : int.TryParse(series, out number);

                    if (!isValidSeries)
                    {
                        result.IsValid = false;
                        result.Message = string.Format(Resources.ValidationMessages_MandatoryField, Resources.DocumentSeries_Number);
                    }

                    if (series.Length > Receipt.SeriesMaxLength)
                    {
                        result.IsValid = false;
                        result.Message = string.Format(Resources.Receipt_SeriesMaxLengthExcedeed, Receipt.SeriesMaxLength);
                    }

                    return result;
                }

            }

            return result;
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Set by InitializeFilters; controls whether filter-panel conditions and advanced search
        /// apply.
        /// </summary>
        bool ShouldDisplayFilters { get; set; }

        /// <summary>
        /// Loaded once and cached until unload. It is the customer of the single preselected
        /// document when there is one, otherwise the customer selected in the view.
        /// </summary>
        protected override Customer CurrentCustomer
		{
		    get
		    {
                return _currentCustomer ??
                       (_currentCustomer = Customer.GetByID(_unpaidDocument?.InnerDocument?.CustomerID ??
                                                            View.SelectedCustomer.ID));
		    }
		}

		/// <summary>
		/// False when no payment mode is chosen.
		/// </summary>
		private bool CashPaymentModeSelected => _receipt.PaymentMode?.IsCash == true;

        /// <summary>
        /// Today's cash ceiling minus the cash already received today, never below zero. A lone
        /// owner counts only its own receipts; any other customer counts receipts of all customers
        /// of the owner. The result is cached until ResetReceipt or unload. Example: with a ceiling
        /// of 10000, 7500 already received gives 2500, and 12000 received gives 0.
        /// </summary>
        private decimal RemainingAllowedCashValue
        {
            get
            {
                if (_remainingAllowedCashValue.HasValue)
                    return _remainingAllowedCashValue.Value;

                var cashValue = 0.0M;

                if (CurrentCustomer.IsOwner && !CurrentCustomer.IsOwnerForOtherCustomers)
                    cashValue = _operationService.ReceiptManager.GetReceiptsCashValue(DateTime.Today, CurrentCustomer.ID);
                else
                {
                    var customers = CustomerInfo.GetByOwner(CurrentCustomer.OwnerID);

                    if (!customers.IsNullOrEmpty())
                        cashValue = _operationService.ReceiptManager.GetReceiptsCashValue(DateTime.Today, customers.Select(x => x.ID).ToArray());
                }

                _remainingAllowedCashValue = cashValue >= _maxAllowedCashParam ? 0.0M : _maxAllowedCashParam - cashValue;

                return _remainingAllowedCashValue.Value;
            }
        }

        /// <summary>
        /// Daily cash ceiling for the customer's person type, read in OnBeginLoadViewDataAsync.
        /// </summary>
        decimal _maxAllowedCashParam;

        /// <summary>
        /// Cache for RemainingAllowedCashValue; null means it must be computed again.
        /// </summary>
        decimal? _remainingAllowedCashValue;

        #endregion

        #region Public properties

        /// <summary>
        /// Customer names are shown only for an owner of other customers with the all-customers
        /// filter on.
        /// </summary>
        public bool ShouldDisplayCustomerName => (CurrentCustomer?.IsOwnerForOtherCustomers ?? false) ? (_filterData?.ForAllOwnersCustomers ?? false) : false;

        /// <summary>
        /// Rows can be selected unless the receipt is an advance or the screen was opened for one
        /// preselected document.
        /// </summary>
        public bool ShouldAllowSelection => (_receipt?.ReceiptTypeID != (int)ReceiptTypes.Advance) && (_unpaidDocument?.InnerDocument == null);

        #endregion

        public Task ShowMoreInfoAsync(UnpaidDocumentRowItem unpaidDocumentRow)
        {
            throw new NotSupportedException();
        }
		
		#region Data members
		
		private readonly IActivityService _activityService;

		/// <summary>
		/// Filter state bound to the filter panel; created in ConfigureFilters and disposed on
		/// unload.
		/// </summary>
		private UnpaidDocumentsFilterData _filterData;

		private Customer _currentCustomer;
		private Receipt _receipt;

		/// <summary>
		/// The active receipt series; null until one is found or activated, and needed by range
		/// payment modes.
		/// </summary>
		private DocumentSeries _currentDocumentSeries;

		private List<PaymentModeInfo> _paymentModes;
		private List<ReceiptTypeInfo> _receiptTypes;

		/// <summary>
		/// Selected rows, in the order they were allocated; replaced with a new list on each load.
		/// </summary>
		private List<UnpaidDocumentRowItem> _selectedUnpaidDocuments = new List<UnpaidDocumentRowItem>();
		/// <summary>
		/// Set only when the view was opened for a specific sale; it locks the list to that
		/// document.
		/// </summary>
		private UnpaidDocument _unpaidDocument;

		/// <summary>
		/// Sum of InitialUnpaidValue − UnpaidValue over the selected rows. Selection adds to it and
		/// deselection subtracts from it, and invoice receipts copy it into the receipt value.
		/// </summary>
		private decimal _cumulus = 0.0M;

		#endregion
	}
}
