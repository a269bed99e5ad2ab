/*
 * Drives the order list for the selected customer, or for all customers when none is selected, on
 * top of the shared documents presenter. It builds the list rows, filters them by category, view
 * switches and user filters, keeps the footer totals, and offers actions for each order.
 * ProvideListItems puts unfinished orders first, numbers recipe groups through OrdinalNo and flags
 * rows that follow a derogated order. ApplyFilterCore then narrows that list, and it runs again
 * whenever _filterData raises FilterChanged. Row actions come from GetDocumentActions and are
 * carried out by the two-argument PerformActionAsync. _filterData is created in
 * OnBeginLoadViewDataAsync and disposed in OnUnloadData, so the filter code depends on a load
 * having run first.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Text;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Connectivity;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Mailing;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Pdf;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Printing;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Orders
{
	public class OrdersPresenter : Documents.DocumentsPresenter<Order, OrderRowItem, IOrdersView>
	{
		private readonly IOperationService _operationService;
		private readonly IPdfService _pdfService;
		private readonly IMailService _mailService;
		private readonly INetworkService _networkService;
		private readonly IDocumentManager _documentManager;
		/// <summary>
		/// Created fresh on each view-data load and disposed on unload. It holds the user's period
		/// and employee choices that ApplyFilterCore reads.
		/// </summary>
		private OrdersFilterData _filterData;

		/// <summary>
		/// These action names are the keys that both PerformActionAsync overloads switch on, so a
		/// renamed constant must still match the NavigationAction created for it.
		/// </summary>
		private const string NavigationActionDerogations = "Derogations";
		private const string NavigationActionDelete = "Delete";
		private const string NavigationActionModify = "Modify";
		private const string NavigationActionFinalize = "Finalize";
		private const string NavigationActionViewDerogation = "ViewDerogation";
		private const string NavigationActionExportToPdf = "ExportToPdf";
		private const string NavigationActionViewDeliveredInfo = "ViewDeliveredInfo";

		/// <summary>
		/// The services are only stored here. View-dependent setup happens later in ConfigureView
		/// and the load hooks.
		/// </summary>
		public OrdersPresenter(IOperationService operationService, IPdfService pdfService, IMailService mailService, INetworkService networkService, IDocumentManager documentManager)
		{
			_operationService = operationService;
			_pdfService = pdfService;
			_mailService = mailService;
			_networkService = networkService;
			_documentManager = documentManager;
		}

		public override void ConfigureView()
		{
			// The same presenter serves both a full order list and an unconfirmed-only list, and
			// the view flag picks the title.
			View.Title = View.ShowOnlyUnconfirmedOrders ? Resources.Orders_UnconfirmedOrders : Resources.CommonTexts_OrderPlural;

			View.AddNavigationActions(new[]
			{
				new NavigationAction(NavigationActionDerogations, Resources.Orders_DerogationRequests)
				{
					// The list-level derogation requests action is always added but is only
					// visible to users who are authorized to derogate orders.
					Visible = _operationService.ConfigurationService.Authorization.CanDerogateOrders()
				}
			});

			AddDocumentsCategories();

			View.AllowSort = true;
			// The three sortable properties are the formatted display values. The default sort is
			// newest order first, which matches the sort ProvideListItems applies.
			View.SetSortingProperties(new List<PropertyNameInfo>
			{
				new PropertyNameInfo("FormattedOrderDateTime", Resources.CommonTexts_Date),
				new PropertyNameInfo("FormattedWeight", Resources.CommonTexts_Weight),
				new PropertyNameInfo("FormattedTotalValue", Resources.CommonTexts_TotalValue)
			}, new PropertySortDescriptor("FormattedOrderDateTime", SortDirection.Descending));
		}

		protected override Task OnBeginLoadViewDataAsync()
		{
			// A new filter object is built for the current employee on every load, so earlier user
			// filter choices do not carry over between loads.
			_filterData = new OrdersFilterData(ApplicationContext.Current.CurrentEmployeeInfo.ID);
			// The descriptor property names "DatePeriod" and "EmployeeID" bind to the matching
			// OrdersFilterData properties that ApplyFilterCore reads. An empty period is allowed,
			// and ApplyFilterCore treats it as no date filter.
			View.AddFilter(new DetailPeriodItemDescriptor(Resources.CommonTexts_Period, "DatePeriod", DateTimePickerStyle.CalendarDate)
			{
				AllowEmptyPeriod = true,
				EmptyPeriodText = Resources.CommonTexts_NoneF
			});
			// "ID" and "Name" are the value and display members of the employee combo.
			// LoadFiltersData fills its data source later.
			View.AddFilter(new DetailComboBoxItemDescriptor(Resources.CommonTexts_Employee, "EmployeeID", "ID", "Name"));

			// The handler is attached before the object becomes the view's filter source, so any
			// change the view makes to it triggers refiltering.
			_filterData.FilterChanged += OnFilterDataChanged;
			View.FiltersDataSource = _filterData;

			View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced));

			return base.OnBeginLoadViewDataAsync();
		}

		protected override Task LoadFiltersData()
		{
			// Notifications are suppressed while the employee list is swapped. That way, updating
			// the combo does not raise FilterChanged and start OnFilterDataChanged in the middle
			// of the update.
			_filterData.SuppressChangeNotifications = true;

			// Only employees who have orders are offered. The list is narrowed to the selected
			// customer when there is one, and a null ID asks for all customers.
			var employeesWithOrders = _operationService.OrderManager.GetEmployeesWithOrders(View.SelectedCustomer?.ID);
			var employeeFilter = View.GetFilterProperties<DetailComboBoxItemDescriptor>("EmployeeID");
			employeeFilter.DataSource = employeesWithOrders;
			View.UpdateFilterProperties(employeeFilter);

			_filterData.SuppressChangeNotifications = false;

			return Task.CompletedTask;
		}

		protected override Task OnEndLoadViewDataAsync()
		{
			// Unconfirmed mode opens on the All tab so that unfinished orders from earlier days
			// are not hidden by the Today category filter.
			View.SelectTab(View.ShowOnlyUnconfirmedOrders ? DocumentsCategory.All.ToString() : DocumentsCategory.Today.ToString());

			return Task.CompletedTask;
		}

		protected override BusinessObjectCollection<OrderRowItem> ProvideListItems()
		{
			var customerID = View.SelectedCustomer?.ID;
			// Two lists are loaded: all orders and unfinished orders, each scoped to the customer
			// when one is selected.
			var orders = customerID.HasValue ? Order.GetByCustomerID(customerID.Value) : Order.GetAll();
			var unfinishedOrders = customerID.HasValue ? Order.GetUnfinishedByCustomerID(customerID.Value) : Order.GetUnfinishedAll();

			//remove multiple-recipe orders from unfinished list
			foreach (var uHeaderID in orders.Where(o => o.UHeaderID.HasValue).Select(o => o.UHeaderID.Value).Distinct().ToList())
			{
				// An unfinished order whose UHeaderID also occurs among the regular orders is
				// dropped from the unfinished list. That header's rows are then added once, as
				// part of its recipe group below.
				var order = unfinishedOrders.FirstOrDefault(o => o.UHeaderID == uHeaderID);
				if (order != null)
				{
					unfinishedOrders.Remove(order);
				}
			}

			var orderList = new BindingList<OrderRowItem>();

			//add unfinished orders first in list, because these need to be continued
			var groupID = 1;
			foreach (var order in unfinishedOrders)
			{
				// Each remaining unfinished order gets its own number: with two of them, the first
				// gets 1 and the second 2, and groupID ends at 3.
				orderList.Add(new OrderRowItem(order)
				{
					OrdinalNo = groupID++
				});
			}

			//add orders, from the same recipe group them together
			foreach (var multipleRecipeOrder in orders.GroupBy(o => o.UHeaderID, o => o))
			{
				// Orders without a UHeaderID fall into the single null-key group and all get
				// OrdinalNo 0. Each real header group shares one number. Continuing the example,
				// header A's rows get 3 and header B's rows get 4.
				var hasUHeaderID = multipleRecipeOrder.Key.HasValue;
				var newGroupID = hasUHeaderID ? groupID : 0;
				foreach (var order in multipleRecipeOrder)
				{
					orderList.Add(new OrderRowItem(order)
					{
						OrdinalNo = newGroupID
					});
				}

				if (hasUHeaderID)
				{
					groupID++;
				}
			}

			//check derogated orders for subsequent orders
			var visitIDs = orderList.Select(x => x.VisitID).Distinct().ToArray();
			// The lookup is skipped when no rows exist, and a null dictionary then leaves every
			// row unflagged.
			var lastDerogatedOrderIDs = !visitIDs.IsNullOrEmpty() ? _operationService.OrderManager.GetLastDerogatedOrderIDs(visitIDs) : null;
			foreach (var order in orderList)
			{
				int? lastDerogatedOrderID = null;
				lastDerogatedOrderIDs?.TryGetValue(order.VisitID, out lastDerogatedOrderID);
				// A row is flagged when its visit's last derogated order has a lower ID. For
				// example, with a last derogated ID of 40, order 42 is flagged, while order 40
				// itself and order 38 are not.
				order.HasSubsequentDerogations = lastDerogatedOrderID.HasValue && lastDerogatedOrderID.Value < order.ID;
			}

			var collection = new BusinessObjectCollection<OrderRowItem>(orderList);
			// The collection is sorted by date, newest first, after building. The grouping order
			// above therefore sets OrdinalNo values but not the final row order.
			collection.ApplySort(new PropertySortDescriptor("FormattedOrderDateTime", SortDirection.Descending));

			return collection;
		}

		protected override void ApplyFilterCore()
		{
			// The base filtering runs first. The filter built below then replaces whatever is
			// applied to Items.
			base.ApplyFilterCore();

			//return empty collection if no category selected
			if (View.SelectedCategory == DocumentsCategory.None)
			{
				// With no category selected the list is emptied, and the view switches and user
				// filters are not evaluated.
				Items.ApplyFilter(BusinessObject<OrderRowItem>.NoMatchingFilter);
				return;
			}

			//filter according to selected category
			IFilterSpecification<OrderRowItem> filter = null;
			// Only Today and History add a date condition. Any other category, such as All, leaves
			// the filter null so that the later conditions start from nothing.
			switch (View.SelectedCategory)
			{
				case DocumentsCategory.Today:
					filter = BusinessObjectBase<OrderRowItem>.PropertyEquals("OrderDateWithoutTime", DateTime.Today);
					break;
				case DocumentsCategory.History:
					filter = BusinessObjectBase<OrderRowItem>.PropertyLessThan("OrderDateWithoutTime", DateTime.Today);
					break;
			}

			//filter according to view state
			if (!View.ShowSynchronizedOrders)
			{
				var isSynchronizedFilter = BusinessObjectBase<OrderRowItem>.PropertyEquals("IsSynchronized", false);
				// Each condition is either the first filter or is ANDed onto the existing one. The
				// same pattern repeats for every condition below.
				filter = filter == null ? isSynchronizedFilter : filter.And(isSynchronizedFilter);
			}
			if (!View.ShowMainOrders || !View.ShowRetailOrders)
			{
				// This applies only when main and retail are not both shown. Main only gives
				// IsRetail == false, and retail only gives IsRetail == true. With neither shown,
				// the expression evaluates to false, so main orders are listed.
				var isRetailOrderFilter = BusinessObjectBase<OrderRowItem>.PropertyEquals("IsRetail", !View.ShowMainOrders && View.ShowRetailOrders);
				filter = filter == null ? isRetailOrderFilter : filter.And(isRetailOrderFilter);
			}
			if (View.ShowOnlyUnconfirmedOrders)
			{
				var unfinishedFilter = BusinessObjectBase<OrderRowItem>.PropertyEquals("IsUnfinished", true);
				filter = filter == null ? unfinishedFilter : filter.And(unfinishedFilter);
			}
			if (View.ExcludeDerogationRelatedOrders)
			{
				// This excludes both orders that carry a derogation and orders flagged as coming
				// after a derogated order in their visit.
				var derogationFilter = BusinessObjectBase<OrderRowItem>.PropertyEquals("HasSubsequentDerogations", false).And(BusinessObjectBase<OrderRowItem>.PropertyEquals("HasDerogation", false));
				filter = filter == null ? derogationFilter : filter.And(derogationFilter);
			}

			//filter according to user filter
			if (_filterData.DatePeriod != null)
			{
				// Both ends of the period are inclusive and are compared against the date part of
				// the order time.
				var datePeriodFilter = BusinessObjectBase<OrderRowItem>.PropertyGreaterOrEqualThan("OrderDateWithoutTime", _filterData.DatePeriod.Value.Start).And(BusinessObjectBase<OrderRowItem>.PropertyLessOrEqualThan("OrderDateWithoutTime", _filterData.DatePeriod.Value.End));
				filter = filter == null ? datePeriodFilter : filter.And(datePeriodFilter);
			}
			// An EmployeeID of -1 means no employee is chosen, and rows from every employee are
			// kept.
			if (_filterData.EmployeeID != -1)
			{
				var employeeFilter = BusinessObjectBase<OrderRowItem>.PropertyEquals("EmployeeID", _filterData.EmployeeID);
				filter = filter == null ? employeeFilter : filter.And(employeeFilter);
			}
			// The search text matches what the row shows: the customer's name.
			if (!string.IsNullOrEmpty(View.SearchBarText))
			{
				var searchFilter = BusinessObjectBase<OrderRowItem>.PropertyContains("Customer", View.SearchBarText);
				filter = filter == null ? searchFilter : filter.And(searchFilter);
			}

			//apply filter
			Items.ApplyFilter(filter);

			// In unconfirmed mode an empty result closes the view with Cancel, because nothing is
			// left to confirm.
			if (Items.Count == 0 && View.ShowOnlyUnconfirmedOrders)
			{
				View.Result = ViewResult.Cancel;
			}
		}

		protected override void UpdateFooter()
		{
			UpdateTotals();
		}

		protected override string FormatFooter(long count)
		{
			// The footer text is the item count with singular or plural order wording.
			return Utilities.FormatCount(count, Resources.CommonTexts_Order, Resources.CommonTexts_OrderPlural, true);
		}

		protected override async Task OnShowDocumentAsync(OrderRowItem documentItem)
		{
			// The detail view is disposed once the awaited display returns. It also receives the
			// unfinished flag so it can treat unfinished orders differently.
			using (var view = GetView<IOrderView>())
			{
				view.OrderID = documentItem.ID;
				view.IsUnfinished = documentItem.IsUnfinished;
				await View.DisplayPresentationViewAsync(view);
			}
		}

		/// <summary>
		/// The order of the additions below sets the order of the actions in the row menu.
		/// </summary>
		protected override NavigationGroup GetDocumentActions(OrderRowItem orderItem)
		{
			var orderActions = new NavigationGroup("OrderOptions");

			//only other action-options than select available
			if (View.SelectionMode != SelectionMode.Multiple)
			{
				//can only delete or modify orders if not synced and not derogated (unfinished are always not synced)
				if (!orderItem.IsSynchronized && !orderItem.HasDerogation && !orderItem.HasSubsequentDerogations)
				{
					orderActions.Items.Add(new NavigationAction(NavigationActionDelete, Resources.CommonActions_Delete));

					//can only modify order if there is a current assigned visit, to precent booking an order twice
					if (ApplicationContext.Current.CurrentVisit != null)
					{
						// Modify is listed only when a visit is assigned, because ModifyOrderAsync
						// reads the current visit ID.
						orderActions.Items.Add(new NavigationAction(NavigationActionModify, Resources.CommonActions_Modify));
					}
				}

				//actions for unfinished orders
				if (orderItem.IsUnfinished)
				{
					// Finalize depends only on the unfinished flag, not on the sync or derogation
					// state.
					orderActions.Items.Add(new NavigationAction(NavigationActionFinalize, Resources.CommonActions_Finalize));
				}
				
				//actions for derogated orders
				if (orderItem.HasDerogation)
				{
					orderActions.Items.Add(new NavigationAction(NavigationActionViewDerogation, Resources.Orders_ViewDerogation));
				}
				if (orderItem.HasDeliveredInfo)
				{
					orderActions.Items.Add(new NavigationAction(NavigationActionViewDeliveredInfo, Resources.Orders_DeliveredInfo));
				}
				
				//no restrictions, can always export order
				orderActions.Items.Add(new NavigationAction(NavigationActionExportToPdf, Resources.CommonActions_ExportToPdf));
			}

			return orderActions;
		}

		public override async Task PerformActionAsync(NavigationAction action)
		{
			switch (action.Name)
			{
				case NavigationActionDerogations:
					using (var derogationsView = GetView<IDerogationsView>())
					{
						derogationsView.SelectedCustomer = View.SelectedCustomer;
						await View.DisplayPresentationViewAsync(derogationsView);

						// UpdatedDerogationIDs is read from the derogations presenter once the
						// dialog has closed. Nothing is refreshed when it is empty.
						if (((DerogationsPresenter)derogationsView.Presenter).UpdatedDerogationIDs.Length > 0)
						{
							//re-fetch updated derogation items with orders in current list
							foreach (var item in Items.GetByFilter(new ExpressionFilterSpecification<OrderRowItem>(x => !(Array.IndexOf(((DerogationsPresenter)derogationsView.Presenter).UpdatedDerogationIDs, x.BusinessObject.DerogationID) == -1))))
							{
								// Clearing the cached Derogation before Refetch makes each
								// matching row reload its derogation instead of keeping the old
								// one. The filter picks rows whose DerogationID is found in the
								// updated ID array.
								item.BusinessObject.Derogation = null;
								item.Refetch();
							}
						}
					}

					break;

				default:
					// Any other list-level action, and every row action, goes to the base
					// implementation.
					await base.PerformActionAsync(action);
					break;
			}
		}

		protected override void OnUnloadData()
		{
			base.OnUnloadData();

			// The handler is detached before disposal so that the disposed object no longer calls
			// into this presenter. The field is then null until the next load creates a new one.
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

			// The current filter object is bound to the view again after the base rebind.
			View.FiltersDataSource = _filterData;
		}

		#region ViewModel

		/// <summary>
		/// Gets a value indicating whether pending orders are allowed.
		/// </summary>
		public bool AllowPendingOrders => ApplicationContext.Current.GetSetting<bool>("PendingOrders", false);

		/// <summary>
		/// Gets a value indicating whether to display the distributor.
		/// </summary>
		public bool ShouldDisplayDistributors => _operationService.UseDistributors;

		/// <summary>
		/// Gets a value indicating whether to display the bank.
		/// </summary>
		public bool ShouldDisplayBanks => _operationService.UseCurrencyPrices;

		#endregion

		#region Command handling

		/// <summary>
		/// Handles row actions on one order. Each action is validated first, and a validation
		/// message, when present, is shown as a warning.
		/// </summary>
		public async Task PerformActionAsync(NavigationAction action, OrderRowItem orderItem)
		{
			switch (action.Name)
			{
				case NavigationActionDelete:
					var validationResult = CanDeleteOrder(orderItem);
					// The delete warning is shown whenever a message exists, even before the
					// validity check. A rejection without a message, such as for a synchronized
					// order, ends silently.
					if (!string.IsNullOrEmpty(validationResult.Message))
					{
						await View.ShowWarningAsync(validationResult.Message);
					}
					if (validationResult.IsValid && await View.ShowYesNoQuestionAsync(Resources.Orders_ConfirmDeleteOrder) == ViewResult.Yes)
					{
						// Deletion works by UHeaderID, so the order must have a header ID.
						// RemoveOrder then drops every list row that shares it.
						_operationService.DeleteUnfinishedOrder(orderItem.BusinessObject.UHeaderID.Value);
						RemoveOrder(orderItem);
					}
					break;

				case NavigationActionModify:
					var modifyValidationResult = CanModifyOrder(orderItem);
					if (modifyValidationResult.IsValid)
					{
						await ModifyOrderAsync(orderItem);
					}
					else if (!string.IsNullOrEmpty(modifyValidationResult.Message))
					{
						await View.ShowWarningAsync(modifyValidationResult.Message);
					}
					break;

				case NavigationActionFinalize:
					var finalizeValidationResult = CanFinalizeOrder(orderItem);
					if (finalizeValidationResult.IsValid)
					{
						await FinalizeOrderAsync(orderItem);
					}
					else if (!string.IsNullOrEmpty(finalizeValidationResult.Message))
					{
						await View.ShowWarningAsync(finalizeValidationResult.Message);
					}
					break;

				case NavigationActionViewDerogation:
					using (var derogationView = GetView<IEditDerogationView>())
					{
						// The derogation opens read-only in a dialog with only a Back button.
						derogationView.AllowUpdate = false;
						derogationView.Derogation = orderItem.BusinessObject.Derogation;
						await View.DisplayPresentationViewAsync(derogationView, PredefinedButtons.Back, PresentationMode.Dialog);

						var editedDerogation = ((EditDerogationPresenter)derogationView.Presenter).EditedDerogation;
						// Only a derogation left Dirty by the dialog is committed and pushed into
						// the matching list rows. Rows are matched by DerogationID and get the
						// same edited instance.
						if (editedDerogation.State == ObjectState.Dirty)
						{
							editedDerogation.AcceptChanges();

							//re-fetch updated derogation items in current list
							foreach (var item in Items.GetByFilter(new ExpressionFilterSpecification<OrderRowItem>(x => x.BusinessObject.DerogationID == editedDerogation.ID)))
							{
								item.BusinessObject.Derogation = editedDerogation;
								item.Refetch();
							}
						}
					}
					break;

				case NavigationActionViewDeliveredInfo:
					using (var deliveredInvoicesView = GetView<ISaleDocumentsView>())
					{
						deliveredInvoicesView.SelectedCustomer = View.SelectedCustomer;
						// SaleDocumentType.None together with OrderID asks the sale documents view
						// for documents related to this order rather than for one document type.
						deliveredInvoicesView.SaleDocumentType = SaleDocumentType.None;
						deliveredInvoicesView.OrderID = orderItem.ID;

						await View.DisplayPresentationViewAsync(deliveredInvoicesView);
					}
					break;
				case NavigationActionExportToPdf:
					// The ExportPDFViaWeb setting picks the export path. The web path itself falls
					// back to local export when it cannot be used.
					var exportMethod = ApplicationContext.Current.GetSetting<bool>("ExportPDFViaWeb", false) ? WebExportOrderToPdfAsync : (Func<OrderRowItem, Task>)ExportOrderToPdfAsync;
					await exportMethod.Invoke(orderItem);
					break;
			}
		}

		#endregion

		#region Order handling

		/// <summary>
		/// Totals cover the selected rows when any are selected, and all rows otherwise. The footer
		/// count and text always use the full item count.
		/// </summary>
		public void UpdateTotals()
		{
			if (Items != null)
			{
				var selection = Items.Where(x => x.Selected).ToList();
				IList<OrderRowItem> items = selection.Count > 0 ? selection : (IList<OrderRowItem>)Items;
				var totals = GetFormattedTotals(items);
				View.UpdateTotals(selection.Count, Items.Count, FormatFooter(Items.Count), totals.Item1, totals.Item2);
			}
		}

		private (string, string) GetFormattedTotals(IList<OrderRowItem> items)
		{
			// Value and weight are summed from the underlying orders. Weight is formatted in the
			// configured weight unit.
			var formattedTotalValue = Utilities.FormatCurrencyValue(items.Sum(x => x.BusinessObject.TotalValue));
			var formattedWeight = Utilities.FormatQuantityValue(items.Sum(x => x.BusinessObject.Weight), MeasureUnitInfo.GetWeightMeasureUnit(), true);
			return (formattedTotalValue, formattedWeight);
		}

		/// <summary>
		/// Both validators start valid and only switch to invalid. Synchronized or
		/// derogation-related orders are rejected without a message.
		/// </summary>
		private ValidationResult CanDeleteOrder(OrderRowItem orderItem)
		{
			var result = new ValidationResult(true);

			//if the order was synchronized or is derogated it cannot be deleted
			if (orderItem.IsSynchronized || orderItem.HasDerogation || orderItem.HasSubsequentDerogations)
			{
				result.IsValid = false;
			}
			else
			{
				//cannot delete first order of the visit
				if (ApplicationContext.Current.GetSetting<decimal>(orderItem.IsRetail ? "MinRetailValue" : "MinOrderValue", false) > 0.0M)
				{
					// The first order of the current visit may be deleted only when it is also the
					// only order of its kind. If other orders exist, deleting it is refused with a
					// message.
					if (_operationService.OrderManager.IsFirstOrder(ApplicationContext.Current.CurrentVisit.ID, orderItem.BusinessObject.UHeaderID, !orderItem.IsRetail, out var isOnlyOrder) && !isOnlyOrder)
					{
						result.IsValid = false;
						result.Message = Resources.Orders_CannotDeleteFirstOrder;
					}
				}
			}

			return result;
		}

		private ValidationResult CanModifyOrder(OrderRowItem orderItem)
		{
			var result = new ValidationResult(true);

			//if the order was synchronized or is derogated it cannot be modified
			if (orderItem.IsSynchronized || orderItem.HasDerogation || orderItem.HasSubsequentDerogations)
			{
				result.IsValid = false;
			}
			else
			{
				// A non-empty description means the order's context is unknown. The description is
				// then inserted into the rejection message.
				var unknownContextDescription = orderItem.GetUnknownContextDescription();
				if (!string.IsNullOrEmpty(unknownContextDescription))
				{
					result.IsValid = false;
					result.Message = string.Format(Resources.Orders_CannotModifyUnknownOrder, unknownContextDescription);
				}
				else if (LocalSettings.Instance.HideProductsWithoutStock)
				{
					if (orderItem.BusinessObject.UHeaderID.HasValue)
					{
						var uHeader = UHeader.GetByID(orderItem.BusinessObject.UHeaderID.Value);
						// When products without stock are hidden locally, an order whose header
						// was built with such products is locked. The exception is when hiding is
						// based on total stock.
						if (uHeader.ProductsWithoutStock && !ApplicationContext.Current.GetSetting<bool>("HideProductsBasedOnTotalStock", false))
						{
							result.IsValid = false;
							result.Message = string.Format(Resources.Operations_CannotModifyOrder_ProductsWithoutStock, Resources.Settings_HideProductsWithoutStock);
						}
					}
				}
			}

			return result;
		}

		private async Task ModifyOrderAsync(OrderRowItem orderItem)
		{
			var headerID = orderItem.BusinessObject.UHeaderID.Value;
			// The operation check is run again for the current visit and the header. It passes the
			// order's credit-affecting value so that credit limits are evaluated as for a new
			// order.
			var validationResult = _operationService.CanPerformOperation(Operation.Order, orderItem.IsRetail ? OperationTypes.Retail : OperationTypes.Main, ApplicationContext.Current.CurrentVisit.ID, headerID, View.SelectedCustomer.BusinessObject, orderItem.BusinessObject.GetValueThatAffectsCredit());
			// With no exception, a message is only a warning, and the flow continues if the result
			// is valid. Masks other than None and CreditUnavailable are not handled here and go
			// straight to the IsValid check.
			if (validationResult.ExceptionsMask == OperationExceptionsMask.None)
			{
				if (!string.IsNullOrEmpty(validationResult.Message))
				{
					await View.ShowWarningAsync(validationResult.Message);
				}
			}
			else if (validationResult.ExceptionsMask == OperationExceptionsMask.CreditUnavailable)
			{
				var question = validationResult.Message + Environment.NewLine + Properties.Resources.Operations_OrderDerogationQuestion;
				// Answering No drops the credit-limit exception, so the order can be modified
				// without a derogation request.
				if (await View.ShowYesNoQuestionAsync(question) == ViewResult.No)
				{
					validationResult.ExceptionsMask = OperationExceptionsMask.None;
					validationResult.Derogation.ClearCreditLimitException();
				}
				else
				{
					// Too many pending derogations for this customer and visit stops the
					// modification. The warning reports the MaxDerogations setting.
					if (!await _operationService.PendingDerogationsAllowed(View.SelectedCustomer.ID, ApplicationContext.Current.CurrentVisit.ID))
					{
						await View.ShowWarningAsync(string.Format(Properties.Resources.Operations_DerogationRequestInPending, ApplicationContext.Current.GetSetting<int>("MaxDerogations", false)));
						return;
					}

					// This derogation view is not wrapped in a using block, unlike the other
					// dialogs here.
					var derogationView = GetView<IEditDerogationView>();
					derogationView.AllowUpdate = true;
					derogationView.Derogation = validationResult.Derogation;
					await View.DisplayPresentationViewAsync(derogationView, PredefinedButtons.OK | PredefinedButtons.Cancel, PresentationMode.Dialog);

					if (derogationView.SavingResult == ViewResult.Yes)
					{
						// In After mode the saved derogation travels with the restrictions and the
						// modification continues. In any other mode, or when saving is cancelled,
						// the modification stops.
						if (ApplicationContext.Current.GetSetting<OrderDerogationMode>("OrderDerogation", false) == OrderDerogationMode.After)
						{
							validationResult.Derogation = ((EditDerogationPresenter)derogationView.Presenter).EditedDerogation;
						}
						else
						{
							validationResult.IsValid = false;
						}
					}
					else
					{
						validationResult.IsValid = false;
					}
				}
			}

			if (validationResult.IsValid)
			{
				// An optional online stock refresh runs before the order screen opens, so the
				// products shown there use the latest depot stock.
				if (ApplicationContext.Current.GetSetting<bool>("OnlineStockUpdateOnOrder", false))
				{
					await UpdateStockAsync();
				}

				using var takeOrderView = GetView<ITakeOrderView>();
				takeOrderView.SelectedCustomer = View.SelectedCustomer;
				takeOrderView.HeaderID = headerID;
				// Retail orders reopen with the retail operation code and type, and main orders
				// with the main ones. The validation result is passed as the restrictions.
				takeOrderView.OperationCode = orderItem.IsRetail ? "TakeRetailOrder" : "TakeOrder";
				takeOrderView.AllowedOperationTypes = orderItem.IsRetail ? OperationTypes.Retail : OperationTypes.Main;
				takeOrderView.Restrictions = validationResult;
				await View.DisplayPresentationViewAsync(takeOrderView, PredefinedButtons.Back | PredefinedButtons.Save);
				if (takeOrderView.SavingResult == ViewResult.Yes)
				{
					// The list is reloaded only after a successful save, so that the edited
					// order's rows and totals are refreshed.
					await LoadListDataAsync();
				}
			}
		}

		private async Task UpdateStockAsync()
		{
			// Without network access the refresh is skipped silently, and the caller continues
			// with local stock.
			if (_networkService.InternetConnectionStatus() == NetworkStatus.NotReachable)
			{
				return;
			}

			try
			{
				View.UpdateOverlayView(Resources.Orders_OnlineStockUpdating);

				// The overlay stays up while depot stocks are updated for the current employee. It
				// is hidden before any message is shown.
				var updatedCount = await _operationService.UpdateDepotStocks(ApplicationContext.Current.CurrentEmployeeInfo.ID);
				await View.HideOverlayViewAsync();
				// A positive count reports how many products changed, and zero reports no changes.
				// A negative count shows no message.
				if (updatedCount > 0)
				{
					var message = string.Format(Resources.Orders_OnlineStockProductChanges, Utilities.FormatCount(updatedCount, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural, false));
					await View.ShowInfoAsync(message);
				}
				else if (updatedCount == 0)
				{
					await View.ShowInfoAsync(Resources.Orders_OnlineStockNoChanges);
				}
			}
			catch (TimeoutException)
			{
				await View.HideOverlayViewAsync();
				await View.ShowInfoAsync(Resources.Orders_OnlineStockTimout);
			}
			catch (Exception)
			{
				await View.HideOverlayViewAsync();
				await View.ShowInfoAsync(Resources.Orders_OnlineStockError);
			}
		}

		/// <summary>
		/// Finalizing is blocked only for orders with an unknown context, and the description goes
		/// into the message.
		/// </summary>
		private ValidationResult CanFinalizeOrder(OrderRowItem orderItem)
		{
			var result = new ValidationResult(true);

			var unknownContextDescription = orderItem.GetUnknownContextDescription();
			if (!string.IsNullOrEmpty(unknownContextDescription))
			{
				result.IsValid = false;
				result.Message = string.Format(Resources.Orders_CannotFinalizeUnknownOrder, unknownContextDescription);
			}
			return result;
		}

		private async Task FinalizeOrderAsync(OrderRowItem orderItem)
		{
			// The header is loaded by the row's ID. A main header fills the first slot of the
			// finalize task and any other header fills the second.
			var uHeader = UHeader.GetByID(orderItem.ID);
			await new FinalizeOperationTask(View, _operationService, uHeader.Main ? uHeader : null, uHeader.Main ? null : uHeader, null, true).ExecuteAsync();
			// In unconfirmed mode the finalized order's rows leave the list directly, which can
			// close the view. Otherwise the whole list is reloaded to show the new state.
			if (View.ShowOnlyUnconfirmedOrders)
			{
				RemoveOrder(orderItem);
			}
			else
			{
				await LoadListDataAsync();
			}
		}

		private async Task ExportOrderToPdfAsync(OrderRowItem orderItem)
		{
			// The PDF is generated on a worker thread and then saved through the PDF service
			// before any extra file is prepared.
			var pdfDocument = await Task.Run(() => GeneratePdfDocument(orderItem));
			_pdfService.SaveDocument(pdfDocument);
			var extraPdfFile = string.Empty;
			var extraAttachPdfFile = string.Empty;
			var extraFilePath = string.Empty;
			// Each extra file setting is looked up first under the "o"-prefixed name and then
			// under the plain name when the prefixed one is empty.
			extraAttachPdfFile = ApplicationContext.Current.GetSetting<string>("o" + "pdfExtraFileAttachName", true);
			if (string.IsNullOrEmpty(extraAttachPdfFile))
			{
				extraAttachPdfFile = ApplicationContext.Current.GetSetting<string>("pdfExtraFileAttachName", true);
			}
			if (!string.IsNullOrEmpty(extraAttachPdfFile))
			{
				// The attach name is resolved with a true second argument first. It is resolved
				// again with false below only when that gave no path.
				extraFilePath = _documentManager.ProvideFullFilePath(extraAttachPdfFile, true);
			}
			extraPdfFile = ApplicationContext.Current.GetSetting<string>("o" + "pdfExtraFileName", true);
			if (string.IsNullOrEmpty(extraPdfFile))
			{
				extraPdfFile = ApplicationContext.Current.GetSetting<string>("pdfExtraFileName", true);
			}
			if (!string.IsNullOrEmpty(extraPdfFile))
			{
				extraPdfFile = _documentManager.ProvideFullFilePath(extraPdfFile, true);
			}
			if (!string.IsNullOrEmpty(extraAttachPdfFile))
			{
				// When an attach name exists but its file is missing or empty, the extra source
				// file, if it has content, is copied over it. For example, an empty attachment
				// plus a filled source replaces the attachment with the source.
				if ((string.IsNullOrEmpty(extraFilePath) || FileHelper.IsFileEmpty(extraFilePath)) && !string.IsNullOrEmpty(extraPdfFile) && !FileHelper.IsFileEmpty(extraPdfFile))
				{
					if (string.IsNullOrEmpty(extraFilePath))
					{
						extraFilePath = _documentManager.ProvideFullFilePath(extraAttachPdfFile, false);
					}
					FileHelper.SafeDelete(extraFilePath);
					FileHelper.SafeCopy(extraPdfFile, extraFilePath);
				}
			}
			else
			{
				// Without an attach name the resolved extra source file itself is used as the
				// extra file.
				extraFilePath = extraPdfFile;
			}

			// The mail goes to the selected customer, or to the order's customer when none is
			// selected. No mail is prepared when neither is found.
			var customer = View.SelectedCustomer != null ? View.SelectedCustomer.BusinessObject : Customer.GetByID(orderItem.BusinessObject.CustomerID);
			if (customer != null)
			{
				// The generated PDF is always attached, and the extra file is added only when it
				// has content.
				var attachment = new List<string>() { pdfDocument.FilePath };
				if (!string.IsNullOrEmpty(extraFilePath) && !FileHelper.IsFileEmpty(extraFilePath))
				{
					attachment.Add(extraFilePath);
				}
				var message = new MailInfo
				{
					Recipients = new[] { customer.Address.Email },
					Subject = (TaltedexClients.IsIxlenix ? Resources.CommonTexts_Offer : Resources.CommonTexts_Order) + " " + orderItem.Customer,
					Body = Resources.Operations_AutomaticMailBody,
					Attachment = attachment
				};
				_mailService.SendMail(message, View, false);
			}

			// The PDF opens after the mail step. The extra file opens whenever a path exists, even
			// if it was left out of the mail for being empty.
			_pdfService.OpenDocument(pdfDocument, View);

			if (!string.IsNullOrEmpty(extraFilePath))
			{
				await View.OpenDocumentAsync(extraFilePath);
			}
		}

		private async Task WebExportOrderToPdfAsync(OrderRowItem orderItem)
		{
			// This falls back to local generation when there is no network or no print template
			// exists for this document type and "Order".
			if (_networkService.InternetConnectionStatus() == NetworkStatus.NotReachable || !await _operationService.CheckForPrintTemplates(orderItem.GetDocumentType(), "Order"))
			{
				await ExportOrderToPdfAsync(orderItem);
				return;
			}

			// Contact name and signature are gathered before the overlay is shown, because both
			// may open dialogs.
			var contactName = await ProvideContactName();
			var signature = await ProvideSignature();

			View.ShowOverlayView(Resources.CommonTexts_GeneratingFileOnWebServer);
			var pdfFilePath = await Task.Run(() => GenerateWebPdfDocument(orderItem, contactName, signature));
			await View.HideOverlayViewAsync();

			// A null path means the web service did not produce the file. The user is told and
			// nothing is mailed or opened.
			if (string.IsNullOrEmpty(pdfFilePath))
			{
				await View.ShowInfoAsync(Resources.CommonTexts_CouldNotGenerateFileOnWebServer);
				return;
			}

			var extraPdfFile = string.Empty;
			var extraAttachPdfFile = string.Empty;
			var extraFilePath = string.Empty;
			// The extra file handling matches ExportOrderToPdfAsync: prefixed settings first, then
			// filling an empty attachment from the source file.
			extraAttachPdfFile = ApplicationContext.Current.GetSetting<string>("o" + "pdfExtraFileAttachName", true);
			if (string.IsNullOrEmpty(extraAttachPdfFile))
			{
				extraAttachPdfFile = ApplicationContext.Current.GetSetting<string>("pdfExtraFileAttachName", true);
			}
			if (!string.IsNullOrEmpty(extraAttachPdfFile))
			{
				extraFilePath = _documentManager.ProvideFullFilePath(extraAttachPdfFile, true);
			}
			extraPdfFile = ApplicationContext.Current.GetSetting<string>("o" + "pdfExtraFileName", true);
			if (string.IsNullOrEmpty(extraPdfFile))
			{
				extraPdfFile = ApplicationContext.Current.GetSetting<string>("pdfExtraFileName", true);
			}
			if (!string.IsNullOrEmpty(extraPdfFile))
			{
				extraPdfFile = _documentManager.ProvideFullFilePath(extraPdfFile, true);
			}
			if (!string.IsNullOrEmpty(extraAttachPdfFile))
			{
				if ((string.IsNullOrEmpty(extraFilePath) || FileHelper.IsFileEmpty(extraFilePath)) && !string.IsNullOrEmpty(extraPdfFile) && !FileHelper.IsFileEmpty(extraPdfFile))
				{
					if (string.IsNullOrEmpty(extraFilePath))
					{
						extraFilePath = _documentManager.ProvideFullFilePath(extraAttachPdfFile, false);
					}
					FileHelper.SafeDelete(extraFilePath);
					FileHelper.SafeCopy(extraPdfFile, extraFilePath);
				}
			}
			else
			{
				extraFilePath = extraPdfFile;
			}

			var customer = View.SelectedCustomer != null ? View.SelectedCustomer.BusinessObject : Customer.GetByID(orderItem.BusinessObject.CustomerID);
			if (customer != null)
			{
				// The web-generated file path is attached in place of a local PDF document.
				var attachment = new List<string>() { pdfFilePath };
				if (!string.IsNullOrEmpty(extraFilePath) && !FileHelper.IsFileEmpty(extraFilePath))
				{
					attachment.Add(extraFilePath);
				}
				var message = new MailInfo
				{
					Recipients = new[] { customer.Address.Email },
					Subject = (TaltedexClients.IsIxlenix ? Resources.CommonTexts_Offer : Resources.CommonTexts_Order) + " " + orderItem.Customer,
					Body = Resources.Operations_AutomaticMailBody,
					Attachment = attachment
				};
				_mailService.SendMail(message, View, false);
			}

			await View.OpenDocumentAsync(pdfFilePath);
			if (!string.IsNullOrEmpty(extraFilePath))
			{
				await View.OpenDocumentAsync(extraFilePath);
			}
		}

		private void RemoveOrder(OrderRowItem orderItem)
		{
			// Every row that shares the order's UHeaderID is removed, so a recipe group leaves the
			// list as a whole. The ToArray copy lets Items change during the loop.
			foreach (var item in Items.Where(x => x.BusinessObject.UHeaderID == orderItem.BusinessObject.UHeaderID).ToArray())
			{
				Items.Remove(item);
			}
			UpdateTotals();

			// As in ApplyFilterCore, an empty unconfirmed list closes the view with Cancel.
			if (Items.Count == 0 && View.ShowOnlyUnconfirmedOrders)
			{
				View.Result = ViewResult.Cancel;
			}
		}

		/// <summary>
		/// Only the PDF export action has a file name template. Any other action gets an empty
		/// name.
		/// </summary>
		private string GenerateFileName(OrderRowItem orderItem, string action)
		{
			string template = string.Empty;
			if (action == NavigationActionExportToPdf)
			{
				template = ApplicationContext.Current.GetSetting<string>("OrderFileNameTemplatePDF", false);
				template += ".pdf";
			}
			else
			{
				return string.Empty;
			}
			return GenerateNameFromTemplate(orderItem, template);
		}

		/// <summary>
		/// The template is walked from left to right. Text before each "&lt;" is copied, and each
		/// "&lt;Name&gt;" is replaced by that property's string value. For example,
		/// "Order_&lt;ID&gt;.pdf" gives "Order_" plus the row's ID plus ".pdf", and the result is
		/// then passed to FixFileName.
		/// </summary>
		private string GenerateNameFromTemplate(OrderRowItem orderItem, string template)
		{
			if (string.IsNullOrEmpty(template))
			{
				return string.Empty;
			}

			var sbName = new StringBuilder();
			while (template.Length > 0)
			{
				// Placeholder handling goes on only while both a "<" and a ">" remain in the rest
				// of the template. Otherwise the rest is copied as plain text and the loop ends.
				if (template.Contains("<") && template.Contains(">"))
				{
					if (template.StartsWith("<"))
					{
						var propName = template.Substring(0, template.IndexOf(">", StringComparison.CurrentCultureIgnoreCase) + 1);
						template = template.Remove(0, propName.Length);
						var propertyName = propName.Replace("<", string.Empty).Replace(">", string.Empty);
						try
						{
							var val = orderItem.GetPropertyValue<string>(propertyName);
							sbName.Append(val);
						}
						catch (Exception)
						{
							// If the property cannot be read, the placeholder is kept as written,
							// brackets included.
							sbName.Append(propName);
						}
					}
					else
					{
						var val = template.Substring(0, template.IndexOf("<", StringComparison.CurrentCultureIgnoreCase));
						template = template.Remove(0, val.Length);
						sbName.Append(val);
					}
					continue;
				}

				sbName.Append(template);
				break;
			}

			return FileHelper.FixFileName(sbName.ToString());
		}

		private async Task<IPdfDocument> GeneratePdfDocument(OrderRowItem orderItem)
		{
			var fileName = GenerateFileName(orderItem, NavigationActionExportToPdf);
			// The file name is passed to the PDF task. An empty name is passed on when no template
			// is configured.
			return await new GeneratePdfDocumentTask(View, _pdfService, _operationService, fileName, Operation.Order, orderItem).ExecAsync();
		}

		/// <summary>
		/// Reads the setting under the "o"-prefixed name, or under the plain name when that is
		/// empty. It returns true only when the value is exactly "1".
		/// </summary>
		private bool VerifySetting(string propertyName)
		{
			var name = "o" + propertyName;
			var pdfContactNameSetting = ApplicationContext.Current.GetSetting<string>(name, true);
			if (string.IsNullOrEmpty(pdfContactNameSetting))
			{
				pdfContactNameSetting = ApplicationContext.Current.GetSetting<string>(propertyName, true);
			}

			if (!string.IsNullOrEmpty(pdfContactNameSetting) && pdfContactNameSetting == "1")
			{
				return true;
			}

			return false;
		}

		private async Task<string> ProvideContactName()
		{
			var contactName = string.Empty;
			if (VerifySetting("pdfContactName"))
			{
				using (var view = GetView<IContactDetailView>())
				{
					// The contact name is taken only when the dialog closes with OK. Otherwise it
					// stays empty.
					if (await View.DisplayPresentationViewAsync(view, PredefinedButtons.OK | PredefinedButtons.Cancel, PresentationMode.Dialog) == ViewResult.OK)
					{
						contactName = ((ContactDetailPresenter)view.Presenter).Response;
					}
				}

				// The 250 ms wait runs after the dialog whenever the setting is on, whether or not
				// a name was entered.
				await Task.Delay(250);
			}

			return contactName;
		}

		private async Task<string> ProvideSignature()
		{
			var signaturePath = string.Empty;
			if (VerifySetting("pdfSignature"))
			{
				using (var view = GetView<ISignatureView>())
				{
					view.Title = Resources.Signature_ContactSignature;
					if (await View.DisplayPresentationViewAsync(view, PredefinedButtons.OK | PredefinedButtons.Cancel, PresentationMode.Dialog) == ViewResult.OK)
					{
						signaturePath = ((SignaturePresenter)view.Presenter).SignaturePath;
					}
				}

				await Task.Delay(250);
			}

			// The captured file is read and returned as a base64 PNG data URI. A missing path or
			// file gives an empty string.
			if (!string.IsNullOrEmpty(signaturePath) && File.Exists(signaturePath))
			{
				var signature = Convert.ToBase64String(File.ReadAllBytes(signaturePath));
				return "data:image/png;base64," + signature;
			}

			return string.Empty;
		}

		private async Task<string> GenerateWebPdfDocument(OrderRowItem orderItem, string contactName, string signature)
		{
			var fileName = GenerateFileName(orderItem, NavigationActionExportToPdf);
			var filePath = _operationService.DocumentManager.ProvideFullFilePath(fileName, false);

			// The print object gets the contact name and signature entries, which may be empty
			// strings, before it is sent for web generation.
			var o = orderItem.GeneratePrintObject();
			o.Add("Contact", contactName);
			o.Add("Signature", signature);

			var success = await _operationService.GeneratePdfDocumentAsync(o, filePath);
			// The local target path is returned only on success. Null tells
			// WebExportOrderToPdfAsync that generation failed.
			return success ? filePath : null;
		}

		#endregion

		/// <summary>
		/// As an event handler this runs as async void. It only refilters when it obtains the view
		/// lock, and change events that arrive while the lock is held are dropped.
		/// </summary>
		private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!AquireViewLock(true))
			{
				return;
			}

			try
			{
				// IsBusy stays set while filtering runs. The finally block clears it and releases
				// the lock even if ApplyFilterAsync throws.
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
}
