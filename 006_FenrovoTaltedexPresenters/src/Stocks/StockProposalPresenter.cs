/*
 * Drives the stock request proposal list, built from employee product stock rows. A filter holding
 * a date period and an aggregate function makes the stock manager recompute the proposal before
 * the rows are loaded. OnBeginLoadViewDataAsync creates and subscribes the filter. LoadFiltersData
 * seeds its defaults without raising events and runs the first preparation on a background task.
 * ProvideListItems then builds rows, pre-selecting those with a positive requested quantity.
 * Saving writes RQuantity for every row, with zero for unselected ones, and accepts all changes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
	public class StockProposalPresenter
		: ListPresenter<EmployeeProductStock, EmployeeProductStockRowItem, IStockProposalView>
	{
		private readonly IOperationService _operationService;
		private StockProposalFilterData _filterData;

		private const string GenerateActionKey = "Generate";

		public StockProposalPresenter(IOperationService operationService)
		{
			_operationService = operationService;
		}

		public override void ConfigureView()
		{
			View.Title = Resources.StockRequest_ProposalTitle;
			View.FiltersTitle = Resources.Products_FiltersTitle;
			View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced));
			View.NeedsSavingConfirmation = true;
			View.DelayLoad = false;
		}

		protected override Task OnBeginLoadViewDataAsync()
		{

			// A new filter is created on each load; OnUnloadData unsubscribes it and disposes it.
			_filterData = new StockProposalFilterData();
			_filterData.ConfigureTargetView(View);
			_filterData.FilterChanged += OnFilterDataChanged;
			View.FiltersDataSource = _filterData;
			return base.OnBeginLoadViewDataAsync();
		}

		protected override async Task LoadFiltersData()
		{
			// Suppressed so that seeding the defaults does not raise FilterChanged and start a
			// second prepare-and-reload through OnFilterDataChanged.
			_filterData.SuppressChangeNotifications = true;

			var lastSaleDate = _operationService.StockManager.HistoryFirstSaleDate();

			// With no history date, the period collapses to a single day, today to today.
			if (lastSaleDate == null)
				lastSaleDate = DateTime.Today;
			_filterData.DatePeriod = new TimePeriod(lastSaleDate.Value.Date, DateTime.Today, TimePeriodKind.Date);
			_filterData.AggregateFunction = 2;

			_filterData.SuppressChangeNotifications = false;

			await Task.Run(() =>
			{
				_operationService.StockManager.PrepareStockRequestProposal(_filterData.DatePeriod, (AggregateFunction)_filterData.AggregateFunction);
			});
		}

		public override void RebindData()
		{
			base.RebindData();

			View.FiltersDataSource = _filterData;

		}

		protected override void OnUnloadData()
		{
			base.OnUnloadData();
			// Skipped when the filter was never created or was already disposed, because
			// DisposeAndNullify sets the field to null.
			if (_filterData != null)
			{
				_filterData.FilterChanged -= OnFilterDataChanged;
				DisposeHelper.DisposeAndNullify(ref _filterData);
			}
			View.FiltersDataSource = null;
		}

		protected override BusinessObjectCollection<EmployeeProductStockRowItem> ProvideListItems()
		{
			var stockManager = _operationService.StockManager;

			var stockModel = stockManager.GetEmployeeProductsStock();

			var rowItems = new BindingList<EmployeeProductStockRowItem>();

			foreach (var stockDetail in stockModel)
				rowItems.Add(new EmployeeProductStockRowItem(stockDetail) { Selected = stockDetail.RQuantity > 0 });

			return new BusinessObjectCollection<EmployeeProductStockRowItem>(rowItems);
		}

		protected override void ApplyFilterCore()
		{
			// The previous filter is always removed first, so empty search text leaves the whole
			// list visible.
			Items.RemoveFilter();

			IFilterSpecification<EmployeeProductStockRowItem> filterSpecs = null;

			if (!String.IsNullOrEmpty(View.SearchBarText))
			{
				// A row matches when either its product name or its code matches the search text.
				filterSpecs =
					BusinessObjectBase<EmployeeProductStockRowItem>.PropertyFilteredBy(EmployeeProductStockRowItem.ProductNameProperty, View.SearchBarText)
					.Or(BusinessObjectBase<EmployeeProductStockRowItem>.PropertyFilteredBy(EmployeeProductStockRowItem.CodeProperty, View.SearchBarText));
			}
			if (filterSpecs != null)
				Items.ApplyFilter(filterSpecs);
		}

		public override Boolean IsDataChanged()
		{
			// Any row whose state has moved off Original counts as a change.
			return Items.Any(p => p.State != ObjectState.Original);
		}

		public override Task<bool> SaveDataAsync()
		{
			// Every row is saved, not only changed ones. Unselected rows get RQuantity 0 first, so
			// deselecting a row clears its request.
			foreach (var item in Items)
			{
				if (item.Selected)
					EmployeeProductStock.Save(item.BusinessObject, EmployeeProductStockRowItem.RQuantityProperty);
				else
				{
					item.BusinessObject.RQuantity = 0;
					EmployeeProductStock.Save(item.BusinessObject, EmployeeProductStockRowItem.RQuantityProperty);
				}

				// Both the row and its business object are reset, so IsDataChanged reports false
				// after saving.
				item.AcceptChanges();
				item.BusinessObject.AcceptChanges();
			}
			return base.SaveDataAsync();
		}

		protected override string FormatFooter(long count)
		{
			// Produces "<selected count> / <product count>". The selected count covers Items,
			// while the product count uses the count passed in.
			return FormattingHelper.FormatCount(Items.Count(p => p.Selected), Resources.CommonTexts_Selected, Resources.CommonTexts_SelectedPlural)
				+ " / " + FormattingHelper.FormatCount(count, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural);
		}

		private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
		{
			// When the view lock cannot be taken, the filter change is ignored and no reload
			// happens.
			if (!AquireViewLock(true))
				return;
			try
			{

				_filterData.IsBusy = true;

				await Task.Run(() =>
				{
					_operationService.StockManager.PrepareStockRequestProposal(_filterData.DatePeriod, (AggregateFunction)_filterData.AggregateFunction);
				});

				await LoadListDataAsync();
			}
			finally
			{
				// Runs even if preparation or reload throws, so the busy flag and the view lock
				// are always released.
				_filterData.IsBusy = false;
				ReleaseViewLock();
			}
		}

		public void SetItemsSelection(bool selectAll)
		{
			// Only rows whose selection differs from the target are touched, and the footer is
			// refreshed after each one.
			foreach (var item in Items.Where(i => i.Selected != selectAll))
			{
				item.UpdateSelection(selectAll);
				UpdateFooter();
			}
		}

		public void UpdateRequestProduct(EmployeeProductStockRowItem productItem, decimal proposedQuantity)
		{
			productItem.RQuantity = proposedQuantity;
			// Selection follows the quantity read back from the row, so entering 0 deselects the
			// product.
			productItem.Selected = productItem.RQuantity > 0;
			UpdateFooter();
		}

		public void UpdateProductSelection(EmployeeProductStockRowItem productItem)
		{
			// A deselected row gets 0. A selected row gets RDamaged minus Quantity when RDamaged
			// is larger, otherwise RDamaged itself. For example, RDamaged 8 with Quantity 5 gives
			// 3, and RDamaged 4 with Quantity 5 gives 4.
			productItem.RQuantity = productItem.Selected ? (productItem.RDamaged > productItem.Quantity) ? productItem.RDamaged - productItem.Quantity : productItem.RDamaged : 0m;
			UpdateFooter();
		}
	}
}
