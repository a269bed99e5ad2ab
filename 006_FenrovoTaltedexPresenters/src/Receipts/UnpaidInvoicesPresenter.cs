/*
 * Shows a customer's or route's unpaid invoices as a sortable, filterable list, keeps a user
 * selection with running totals, and exports the selection (or the whole list) to a PDF that is
 * then mailed to the selected customer. Loading starts in OnBeginLoadViewDataAsync, which builds
 * the filter data and descriptors; LoadFiltersData fills the employee and route combos;
 * ProvideListItems queries the receipt manager and turns each invoice into a row; ApplyFilterCore
 * narrows and sorts the rows in memory. Changes to the filter data come back through
 * OnFilterDataChanged, which either re-filters or reloads. OnUnloadData tears the shared state
 * down, and RebindData reattaches the filter source.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Mailing;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Properties;
using Pdf = Fenrovo.CompactFramework.Pdf;

#endregion

namespace Fenrovo.Taltedex.Presenters.Receipts
{
	public class UnpaidInvoicesPresenter : ListPresenter<UnpaidDocument, UnpaidDocumentRowItem, IUnpaidInvoicesView>,
		IUnpaidInvoicesPresenter
	{
		#region Public Fields

		/// <summary>
		/// Name matched in PerformActionAsync to route the action to ExportToPdfAsync;
		/// OnEndLoadViewDataAsync also uses it to find the action and toggle its visibility.
		/// </summary>
		public const string NavigationActionPdfExport = "PdfExport";
		public const string DisplayUnconfirmedReceiptsAction = "DisplayUnconfirmedReceipts";

		#endregion

		#region Private Fields

		private readonly IReceiptManager _receiptManager;
		private readonly Pdf.IPdfService _pdfService;
		private readonly IMailService _mailService;
		private readonly IOperationService _operationService;

		/// <summary>
		/// Filter state shared by every load and filter step. It is created per load in
		/// OnBeginLoadViewDataAsync and disposed in OnUnloadData.
		/// </summary>
		private UnpaidDocumentsFilterData _filterData;
		/// <summary>
		/// Filled in LoadFiltersData and read by ProvideListItems to turn an invoice's EmployeeID
		/// into a display name, so it has to be loaded before the rows are built.
		/// </summary>
		private List<NamedItem> _employees;
		/// <summary>
		/// Rows the user has ticked. While it is non-empty, footer totals and PDF export use only
		/// these rows instead of the full list.
		/// </summary>
		private List<UnpaidDocumentRowItem> _selectedUnpaidDocuments;
		/// <summary>
		/// Receipts loaded with the rows. ProvideListItems flags rows that have receipts, and
		/// ShowMoreInfoAsync later shows those receipts.
		/// </summary>
		private List<UnpaidInvoiceReceipt> _unpaidInvoiceReceipts;

		#endregion

		#region Constructors

		public UnpaidInvoicesPresenter(
			Pdf.IPdfService pdfService, IMailService mailService, IOperationService operationService, IReceiptManager receiptManager)
		{
			_pdfService = pdfService;
			_mailService = mailService;
			_operationService = operationService;
			_receiptManager = receiptManager;
		}

		#endregion

		#region Public Methods

		public override void ConfigureView()
		{
			// Sets the list columns, the default sort and a hidden PDF action; the action's
			// visibility is decided after each load.
			View.Title = Resources.CommonTexts_UnpaidInvoicePlural;

			View.DelayLoad = false;
			View.AllowSort = true;
			var properties = new List<PropertyNameInfo>
				{
					new PropertyNameInfo("CustomerName", Resources.CommonTexts_Customer),
					new PropertyNameInfo("Series", Resources.CommonTexts_Series),
					new PropertyNameInfo("FormattedDate", Resources.CommonTexts_Date),
					new PropertyNameInfo("FormattedDueDate", Resources.Receipt_DueDate),
					new PropertyNameInfo("OverdueDays", Resources.Receipts_OverdueDays),
					new PropertyNameInfo("IssueDays", Resources.Receipts_IssueDays),
					new PropertyNameInfo("FormattedTotalValue", Resources.CommonTexts_TotalValue),
					new PropertyNameInfo("FormattedCashValue", Resources.Receipt_CashValue),
					new PropertyNameInfo("PaidValue", Resources.Receipts_PaidValue),
					new PropertyNameInfo("FormattedUnpaidValue", Resources.Receipt_UnpaidValue)
				};
			// The unconfirmed-value column is offered only when the TradeEffectsInCredit setting
			// is off, the same condition that makes ProvideListItems build rows with unconfirmed
			// values.
			if (ApplicationContext.Current.GetSetting<bool>("TradeEffectsInCredit", false) == false)
				properties.Add(new PropertyNameInfo("FormattedUnconfirmedValue", Resources.Receipt_UnconfirmedValue));
			View.SetSortingProperties(properties, new PropertySortDescriptor("FormattedDate", SortDirection.Ascending));

			View.AddNavigationActions(
				new List<NavigationAction>
					{
						new NavigationAction(NavigationActionPdfExport, Resources.CommonActions_ExportToPdf,
						null,
						null)
							{
								// Starts hidden; OnEndLoadViewDataAsync shows it only once a
								// customer is selected.
								AlwaysShown = false,
								Visible = false
							}
					}, null);
		}

		#endregion

		#region ListPresenter Members

		protected override Task OnBeginLoadViewDataAsync()
		{
			// A fresh selection per load, so totals and export never use rows from an earlier
			// load.
			_selectedUnpaidDocuments = new List<UnpaidDocumentRowItem>();

			// The packagings filter is enabled only for setting values 1 to 4: 3 enables it, while
			// 0 or 5 do not. LoadFiltersData shows the employee combo only for values of 2 or
			// more.
			var unpaidInvoicesOnPalm = ApplicationContext.Current.GetSetting<int>("UnpaidInvoicesOnPalm", false);
			_filterData = new UnpaidDocumentsFilterData
				{
					UseRouteFilter = true,
					UseAllCustomersFilter = true,
					UsePackagingsFilter = unpaidInvoicesOnPalm > 0 && unpaidInvoicesOnPalm < 5
				};
			// Employee -1 is passed when the "all employees" setting is on; otherwise the current
			// employee is the default. The cash-collector default needs both its setting and a
			// selected customer that is a cash collector.
			_filterData.SetFilterDefaults(
				ApplicationContext.Current.GetSetting<bool>("UnpaidInvoicesEmployeeFilterAll", false)
					? -1
					: ApplicationContext.Current.CurrentEmployeeInfo.ID,
				ApplicationContext.Current.GetSetting<bool>("UnpaidInvoicesCashCollectorFilterAll", false) && View.SelectedCustomer?.BusinessObject.IsCashCollector == true,
				ApplicationContext.Current.GetSetting<bool>("UnpaidInvoicesPackagingsFilter", false));

			View.AddFilter(new DetailComboBoxItemDescriptor(
			                         Resources.CommonTexts_Employee, "EmployeeID", "ID", "Name"));
			View.AddFilter(new DetailComboBoxItemDescriptor(Resources.UnpaidInvoices_Route, "RouteID", "ID", "Name"));
			// Hidden here; LoadFiltersData makes it visible only for a selected cash-collector
			// customer.
			View.AddFilter(new DetailCheckBoxItemDescriptor(Resources.Receipt_ForAllOwnersCustomers, "ForAllOwnersCustomers") {Visible = false});
			View.AddFilter(new DetailCheckBoxItemDescriptor(Resources.UnpaidInvoices_IncludePackagings, "ShowPackagings") { Visible = _filterData.UsePackagingsFilter });
			View.AddFilter(new DetailCheckBoxItemDescriptor(
			                         Resources.UnpaidInvoices_ShowOnlyOverdueInvoices, "OnlyWithDueDateExceeded") { Visible = true });
			View.AddFilter(new DetailPeriodItemDescriptor(Resources.Receipt_DueDate, "DueDatePeriod",
			                        DateTimePickerStyle.Date)
								{
									AllowEmptyPeriod = true,
									EmptyPeriodText = Resources.CommonTexts_NoneF
								});

			// Subscribed before the filter data is bound to the view; OnUnloadData removes this
			// handler before disposing the object.
			_filterData.FilterChanged += OnFilterDataChanged;
			View.FiltersDataSource = _filterData;
			View.FiltersTitle = Resources.UnpaidDocuments_FilterTitle;
			View.SetSearchMode(
				(SearchMode.Simple | SearchMode.Advanced),
				LocalSettings.Instance.SearchCustomersByAddress
					? Resources.Customers_SearchByNameOrAddress
					: Resources.Customers_SearchByName);

			return base.OnBeginLoadViewDataAsync();
		}

		protected override Task LoadFiltersData()
		{
			// Notifications are switched off while the descriptors are rebuilt and switched on
			// again at the end of the method.
			_filterData.SuppressChangeNotifications = true;

			// For a cash collector the owner ID is also passed, so the employee list can include
			// invoices of the owner's customers.
			var isCashCollector = View.SelectedCustomer?.BusinessObject.IsCashCollector ?? false;
			_employees = _receiptManager.GetEmployeesWithUnpaidInvoices(
				View.SelectedCustomer?.ID, isCashCollector ? View.SelectedCustomer?.BusinessObject.OwnerID : null);
			var employeesDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("EmployeeID");
			employeesDescriptor.DataSource = _employees;
			employeesDescriptor.Visible = ApplicationContext.Current.GetSetting<int>("UnpaidInvoicesOnPalm", false) >= 2;
			View.UpdateFilterProperties(employeesDescriptor);

			// The route combo always starts with two fixed entries, -2 for all and -1 for
			// unplanned, followed by one entry per day from DayInfo.GetAll.
			var routes =
				new BindingList<NamedItem>
					{
						new NamedItem(-2, Resources.Customers_ChooseAll),
						new NamedItem(-1, Resources.Customers_ChooseUnplanned)
					};
			foreach (var dayInfo in DayInfo.GetAll())
				routes.Add(new NamedItem(dayInfo.ID, dayInfo.Name));
			var routeDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("RouteID");
			routeDescriptor.DataSource = routes;
			View.UpdateFilterProperties(routeDescriptor);

			var allOwnersCustomersDescriptor = View.GetFilterProperties<DetailCheckBoxItemDescriptor>("ForAllOwnersCustomers");
			allOwnersCustomersDescriptor.Visible = View.SelectedCustomer?.BusinessObject.IsCashCollector ?? false;
			View.UpdateFilterProperties(allOwnersCustomersDescriptor);

			_filterData.SuppressChangeNotifications = false;
			return Task.CompletedTask;
		}

		protected override BusinessObjectCollection<UnpaidDocumentRowItem> ProvideListItems()
		{
			// With ForAllOwnersCustomers the query uses the selected customer's owner ID in place
			// of the customer ID. The route filter counts only when no customer is selected;
			// otherwise 0 is passed.
			var unpaidInvoices = _receiptManager.GetUnpaidInvoices(
				_filterData.EmployeeID,
				_filterData.ForAllOwnersCustomers ? View.SelectedCustomer?.BusinessObject.OwnerID : View.SelectedCustomer?.ID,
				View.SelectedCustomer == null ? _filterData.RouteID : 0,
				_filterData.ForAllOwnersCustomers,
				_filterData.ShowPackagings);
			// The customers behind the invoices are fetched with one filtered query, not one
			// lookup per row; an invoice with no matching customer gets null.
			var customers =
				Customer.GetByFilter(BusinessObjectBase<Customer>.PropertyIn("ID", unpaidInvoices.Select(item => item.CustomerID).ToList())).ToList();

			// All receipts are loaded once and matched to invoices by LinkID, both here and later
			// in ShowMoreInfoAsync.
			_unpaidInvoiceReceipts = UnpaidInvoiceReceipt.GetList();

			var showUnconfirmed = !ApplicationContext.Current.GetSetting<bool>("TradeEffectsInCredit", false);
			return new BusinessObjectCollection<UnpaidDocumentRowItem>(unpaidInvoices.Select(
				unpaidInvoice =>
				new UnpaidDocumentRowItem(
					unpaidInvoice, customers.FirstOrDefault(c => c.ID == unpaidInvoice.CustomerID),
					View.SelectedCustomer?.ID == unpaidInvoice.CustomerID,
					unpaidInvoice.EmployeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID ? (string) null :
							_employees.FirstOrDefault(e => e.ID == unpaidInvoice.EmployeeID)?.Name,
					showUnconfirmed, 
					_unpaidInvoiceReceipts.Any(r => r.UnpaidInvoiceLinkID == unpaidInvoice.LinkID))).ToList());
		}

		protected override void ApplyFilterCore()
		{
			// Every step here works in memory on rows already loaded; nothing is re-queried.
			IFilterSpecification<UnpaidDocumentRowItem> filter = null;

			DateTime? startDate = null;
			DateTime? endDate = null;
			if (_filterData.DueDatePeriod != null)
			{
				startDate = _filterData.DueDatePeriod.Value.Start;
				endDate = _filterData.DueDatePeriod.Value.End;
			}
			// "Only overdue" caps the end of the due-date range at yesterday unless the chosen end
			// is already earlier. A period ending in five days is cut back to yesterday; one that
			// ended a week ago is kept.
			if (_filterData.OnlyWithDueDateExceeded &&
				(endDate == null || endDate >= DateTime.Now.Date))
				endDate = DateTime.Now.Date.AddDays(-1);

			// With a start date the filter is a closed range; with only an end date (for example
			// from the overdue cap alone) it is an upper bound.
			if (startDate != null)
				filter = BusinessObjectBase<UnpaidDocumentRowItem>.PropertyGreaterOrEqualThan("DueDate", startDate).And(BusinessObjectBase<UnpaidDocumentRowItem>.PropertyLessOrEqualThan("DueDate", endDate));
			else if (endDate != null)
				filter = BusinessObjectBase<UnpaidDocumentRowItem>.PropertyLessOrEqualThan("DueDate", endDate);
			
			if (!string.IsNullOrEmpty(View.SearchBarText))
			{
				// The search text matches the customer name and, when address search is enabled,
				// the address as well. It is then ANDed with any due-date filter.
				var nameFilter = BusinessObjectBase<UnpaidDocumentRowItem>.PropertyFilteredBy("CustomerName", View.SearchBarText, false, true);
				if (LocalSettings.Instance.SearchCustomersByAddress)
					nameFilter = nameFilter.Or(BusinessObjectBase<UnpaidDocumentRowItem>.PropertyFilteredBy("CustomerAddressInfo", View.SearchBarText, false, true));
				filter = filter == null ? nameFilter : filter.And(nameFilter);
			}

			if (filter == null)
				Items.RemoveFilter();
			else
				Items.ApplyFilter(filter);
			// The view's sort is applied again after filtering, and the footer is recomputed for
			// the rows that remain.
			Items.ApplySort(View.SortDescriptor);
			UpdateFooter();
		}

		protected override string FormatFooter(long count)
		{
			return Utilities.FormatCount(count, Resources.CommonTexts_UnpaidInvoice,
				Resources.CommonTexts_UnpaidInvoicePlural, true);
		}

		protected override Task OnEndLoadViewDataAsync()
		{
			// Notifications are held back while the PDF action's visibility is set to whether a
			// customer is selected.
			View.SuppressNavigationActionsChangeNotifications = true;
			((NavigationItem) View.GetNavigationAction(NavigationActionPdfExport)).Visible = View.SelectedCustomer != null;
			View.SuppressNavigationActionsChangeNotifications = false;

			return base.OnEndLoadViewDataAsync();
		}

		protected override void OnUnloadData()
		{
			// Lists are cleared and dropped after the base unload. The filter handler is detached
			// before the filter data is disposed, and the view's filter source is cleared.
			base.OnUnloadData();
			_selectedUnpaidDocuments?.Clear();
			_selectedUnpaidDocuments = null;
			_unpaidInvoiceReceipts?.Clear();
			_unpaidInvoiceReceipts = null;
			_employees?.Clear();
			_employees = null;
			if (_filterData != null)
			{
				_filterData.FilterChanged -= OnFilterDataChanged;
				DisposeHelper.DisposeAndNullify(ref _filterData);
			}
			View.FiltersDataSource = null;
		}

		public override void RebindData()
		{
			base.RebindData();
			// The base rebind does not restore the filter source, so it is set again here.
			View.FiltersDataSource = _filterData;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// An async void event handler. If the view lock cannot be taken the change is ignored;
		/// otherwise IsBusy is set and the lock is held until the work ends, even if it throws.
		/// </summary>
		private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!AquireViewLock(true))
				return;
			try
			{
				_filterData.IsBusy = true;

				// A due-date change only re-runs the in-memory filter and keeps the selection. Any
				// other property clears the selection and reloads the data from the receipt
				// manager.
				if (e.PropertyName == "DueDatePeriod")
				{
					await ApplyFilterAsync();
					return;
				}

				_selectedUnpaidDocuments.Clear();
				await LoadListDataAsync();
			}
			finally
			{
				_filterData.IsBusy = false;
				ReleaseViewLock();
			}
		}
		
		#region IUnpaidInvoicesPresenter Members

		/// <summary>
		/// Keeps _selectedUnpaidDocuments in line with the row's Selected flag, adding a row at
		/// most once, and refreshes the footer totals.
		/// </summary>
		public void HandleSelection(UnpaidDocumentRowItem unpaidDocumentRow)
		{
			if (unpaidDocumentRow.Selected)
			{
				if (!_selectedUnpaidDocuments.Contains(unpaidDocumentRow))
					_selectedUnpaidDocuments.Add(unpaidDocumentRow);
			}
			else
			{
				// The row is set back to Selected = true, the state it was in when it was added,
				// while it is looked up and removed; afterwards it is cleared again.
				unpaidDocumentRow.Selected = true;
				if (_selectedUnpaidDocuments.Contains(unpaidDocumentRow))
					_selectedUnpaidDocuments.Remove(unpaidDocumentRow);
				unpaidDocumentRow.Selected = false;
			}
			UpdateFooter();
		}

		public override async Task PerformActionAsync(NavigationAction action)
		{
			if (action.Name == NavigationActionPdfExport)
				await ExportToPdfAsync();
			else
				await base.PerformActionAsync(action);
		}

		/// <summary>
		/// Totals come from the selection when it has rows and from all items otherwise;
		/// Items.Count is passed in both cases. With 3 of 20 rows ticked, totals cover the 3 rows
		/// and the count passed is 20.
		/// </summary>
		protected override void UpdateFooter()
		{
			if (Items != null)
			{
				var selectedCount = _selectedUnpaidDocuments.Count;
				var totals =
					new UnpaidInvoicesTotals(selectedCount > 0 ? (IList<UnpaidDocumentRowItem>) _selectedUnpaidDocuments : Items, Items.Count);
				View.UpdateFooterTotals(totals);
			}
			else
				base.UpdateFooter();
		}

		/// <summary>
		/// Exports the selection, or every row currently in Items when nothing is selected. The PDF
		/// is built on a worker thread, saved, opened, and then mailed if a customer is selected.
		/// </summary>
		private async Task ExportToPdfAsync()
		{
			List<UnpaidDocumentRowItem> unpaidDocuments = null;
			if (_selectedUnpaidDocuments == null || _selectedUnpaidDocuments.Count == 0)
				unpaidDocuments = Items.ToList();
			else
				unpaidDocuments = _selectedUnpaidDocuments.ToList();

			var document = await Task.Run(() => GeneratePdfDocument(unpaidDocuments));
			_pdfService.SaveDocument(document);
			_pdfService.OpenDocument(document, View);

			// The mail goes to the selected customer's address email, with the saved PDF file path
			// as its attachment.
			if (View.SelectedCustomer != null)
			{
				var mailInfo = new MailInfo
				{
					Recipients = new[] { View.SelectedCustomer.BusinessObject.Address.Email },
					Subject = Resources.CommonTexts_UnpaidInvoicePlural + "_" + View.SelectedCustomer.Name,
					Body = Resources.Operations_AutomaticMailBody,
					Attachment = new List<string> { document.FilePath }
				};

				_mailService.SendMail(mailInfo, View, false);
			}
		}

		/// <summary>
		/// The branded layout applies only for the IsIxlenix client when a customer is selected.
		/// The other branch also reads the selected customer's name, so it relies on the export
		/// action being shown only when a customer is selected.
		/// </summary>
		private Pdf.IPdfDocument GeneratePdfDocument(List<UnpaidDocumentRowItem> unpaidDocuments)
		{
			if (TaltedexClients.IsIxlenix && View.SelectedCustomer != null)
			{
				var fileName = "FişăClient_" + View.SelectedCustomer.Name + ".pdf";
				// Header and footer images are resolved through the document manager and given to
				// CreateDocument.
				var headerPath = _operationService.DocumentManager.ProvideFullFilePath("pdfHeader.png", true);
				var footerPath = _operationService.DocumentManager.ProvideFullFilePath("pdfFooter.png", true);
				var pdfDocument = _pdfService.CreateDocument(fileName, headerPath, footerPath);
				var smallStyle = new Pdf.PdfTextStyle("MSmall", Pdf.PdfTextStyle.Cell) { Padding = 2 };
				pdfDocument.Styles.Add(smallStyle);

				_pdfService.PrepareDocument(pdfDocument);
				pdfDocument.DrawText("FIŞĂ CLIENT", -1, -1, false, HorizontalAlignment.Center, Pdf.PdfTextStyle.Title);
				pdfDocument.DrawEmptyLine();
				pdfDocument.DrawText(Resources.CommonTexts_Supplier + ": Example Trading Co.", -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawText(Resources.Customer_FiscalCode + ": RO00000000", -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawText(Resources.Customer_RegistrationNo + ": J00/0000/0000", -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawText("Capital social: 0 RON", -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawText(Resources.Customer_AddressInfo + ": 100000 Example City, Str. Example nr 1", -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawText(Resources.CustomPdf_PhoneNumber + ": 0200-000000, 0200-000001", -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawEmptyLine();

				// Half of the page width after subtracting 30. On a 595-wide page this is (595 -
				// 30) / 2 = 282.5, the width passed for the left-hand customer fields.
				float halfColumnWidth = (pdfDocument.PageSize.Width - 30) / 2f;
				pdfDocument.DrawText(Resources.CommonTexts_Customer + ": " + View.SelectedCustomer.Name, halfColumnWidth, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawText("Cont client: " + View.SelectedCustomer.BusinessObject.BankAccount, -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawText(Resources.Customer_FiscalCode + ": " + View.SelectedCustomer.BusinessObject.FiscalCode, halfColumnWidth, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawText(Resources.Operations_PaymentTerm + ": " + View.SelectedCustomer.BusinessObject.PaymentTerm.Value + " " + Resources.CommonTexts_DayPlural, -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawText(Resources.Customer_RegistrationNo + ": " + View.SelectedCustomer.BusinessObject.RegistrationNo, halfColumnWidth, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawText(Resources.CommonTexts_Currency + ": " + ApplicationContext.Current.DefaultCurrency.Code, -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawText(Resources.Customer_AddressInfo + ": " + View.SelectedCustomer.AddressInfo, -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawEmptyLine();
				pdfDocument.DrawText(Resources.CommonTexts_Date + ": " + Utilities.FormatShortDateAndTime(DateTime.Now, false), -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawEmptyLine();

				pdfDocument.DrawText("Vă înştiinţăm că, în evidenţele noastre, la data sus menţionată, unitatea dvs., figurează cu următoarele debite:", -1, -1, false, HorizontalAlignment.Left, Pdf.PdfTextStyle.Normal);
				pdfDocument.DrawEmptyLine();
				var tableDescription = new Pdf.PdfTableDescription();
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("FormattedDate",
																 Resources.CommonTexts_Date, 70));
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("Series",
																 Resources.CommonTexts_Series, 100));
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("DocumentTypeText",
																 "Text Tranzactie", 100));
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("FormattedDueDate",
																 Resources.Receipt_DueDate, 70));
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("FormattedUnpaidValue",
																 Resources.Receipt_UnpaidValue, -1, true));
				var collection = new BusinessObjectCollection<UnpaidDocumentRowItem>(unpaidDocuments);
				// Rows are sorted by Date ascending, whatever sort the list view uses.
				collection.ApplySort(new PropertySortDescriptor("Date", SortDirection.Ascending));
				pdfDocument.DrawTable(tableDescription, collection, item => Pdf.PdfTextStyle.Cell.Name, true, true);

				// The closing row is drawn across the declared column widths: the timestamp over
				// columns 0–1 (70 + 100) and the closing label over columns 2–3 (100 + 70). The
				// unpaid total comes last with width -1, like the unpaid column.
				pdfDocument.DrawText(Utilities.FormatShortDateAndTime(DateTime.Now, false),
									 tableDescription.GetTotalWidth(0, 1), -1,
									 true, HorizontalAlignment.Left, Pdf.PdfTextStyle.Header);
				pdfDocument.DrawText("Închidere", tableDescription.GetTotalWidth(2, 3), -1,
									 true, HorizontalAlignment.Left, Pdf.PdfTextStyle.Header);
				// The total is summed from the raw UnpaidValue of the exported rows, not from the
				// formatted column text.
				pdfDocument.DrawText(Utilities.FormatCurrencyValue(unpaidDocuments.Sum(ui => ui.UnpaidValue), ApplicationContext.Current.DefaultCurrency), -1, -1, true, HorizontalAlignment.Right, Pdf.PdfTextStyle.Header);

				pdfDocument.DrawEmptyLine();
				pdfDocument.DrawText("Document editat prin sistem informatic, valabil fără semnătură şi ştampilă.", -1, -1, false, HorizontalAlignment.Center, Pdf.PdfTextStyle.Normal);
				return pdfDocument;
			}
			else
			{
				var fileName = Resources.CommonTexts_UnpaidInvoicePlural + "_" + View.SelectedCustomer.Name + ".pdf";
				var pdfDocument = _pdfService.CreateDocument(fileName);
				// Smaller padding and an 8-point font than the branded layout's style, used for
				// every table cell in this branch.
				var smallStyle = new Pdf.PdfTextStyle("MSmall", Pdf.PdfTextStyle.Cell) { Padding = 1, FontSize = 8 };
				pdfDocument.Styles.Add(smallStyle);

				_pdfService.PrepareDocument(pdfDocument);
				pdfDocument.DrawText(Resources.CommonTexts_UnpaidInvoicePlural.ToUpper(), -1, -1, false, HorizontalAlignment.Center,
									 Pdf.PdfTextStyle.Title);
				pdfDocument.DrawEmptyLine();

				var tableDescription = new Pdf.PdfTableDescription();
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("CustomerName",
																 Resources.CommonTexts_Customer, 120));
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("Series",
																 Resources.CommonTexts_Series, 120));
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("FormattedDate",
																 Resources.CommonTexts_Date, 60));
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("FormattedDueDate",
																 Resources.Receipt_DueDate, 60));
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("OverdueDays",
																 Resources.Receipts_OverdueDays, 50, true));
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("FormattedTotalValue",
																 Resources.CommonTexts_TotalValue, 75, true));
				tableDescription.AddColumnDescription(new Pdf.PdfColumnDescription("FormattedUnpaidValue",
																 Resources.Receipt_UnpaidValue, -1, true));
				var collection = new BusinessObjectCollection<UnpaidDocumentRowItem>(unpaidDocuments);
				collection.ApplySort(new PropertySortDescriptor("Date", SortDirection.Ascending));
				pdfDocument.DrawTable(tableDescription, collection, item => smallStyle.Name, true, true);

				// The label spans columns 0–4 (120 + 120 + 60 + 60 + 50). The next value is given
				// 75, the TotalValue column width, and the last uses -1 like the unpaid column.
				pdfDocument.DrawText(Resources.CommonTexts_Total, tableDescription.GetTotalWidth(0, 4), -1,
									 true, HorizontalAlignment.Right, Pdf.PdfTextStyle.Header);
				pdfDocument.DrawText(Utilities.FormatCurrencyValue(unpaidDocuments.Sum(ui => ui.TotalValue), ApplicationContext.Current.DefaultCurrency), 75, -1,
									 true, HorizontalAlignment.Right, Pdf.PdfTextStyle.Header);
				pdfDocument.DrawText(Utilities.FormatCurrencyValue(unpaidDocuments.Sum(ui => ui.UnpaidValue), ApplicationContext.Current.DefaultCurrency), -1, -1, true, HorizontalAlignment.Right, Pdf.PdfTextStyle.Header);
				return pdfDocument;
			}
		}

		/// <summary>
		/// Fixed values read by the view: the customer name column is always shown, and row
		/// selection is reported as not allowed.
		/// </summary>
		public bool ShouldDisplayCustomerName
		{
			get { return true; }
		}

		public bool ShouldAllowSelection
		{
			get { return false; }
		}

		/// <summary>
		/// Does nothing when the row is null, the receipts were never loaded (or were unloaded), or
		/// no receipt matches the row's LinkID.
		/// </summary>
		public async Task ShowMoreInfoAsync(UnpaidDocumentRowItem unpaidDocumentRow)
		{
			if (unpaidDocumentRow != null && _unpaidInvoiceReceipts != null)
			{
				// First, let us get the corresponding unpaid invoice receipts.
				var unpaidInvoiceReceipts =
					_unpaidInvoiceReceipts.Where(r => r.UnpaidInvoiceLinkID == unpaidDocumentRow.LinkID).ToList();
				if (unpaidInvoiceReceipts.Count > 0)
				{
					// Display the form containing the unpaid invoice receipts.
					using (var form = GetView<IUnpaidInvoiceReceiptsView>())
					{
						// With no customer selected, the form's customer is loaded from the row's
						// CustomerID. The form is disposed when the modal display finishes.
						form.SelectedCustomer = View.SelectedCustomer
												?? new CustomerRowItem(Customer.GetByID(unpaidDocumentRow.CustomerID));
						// set data
						(form.Presenter as UnpaidInvoiceReceiptsPresenter).SetUnpaidInvoiceReceipts(unpaidInvoiceReceipts);

						await View.DisplayPresentationViewAsync(form, PredefinedButtons.OK,
						                                          PresentationMode.Default, null);
					}
				}
			}
		}

		#endregion

		#endregion
	}
}
