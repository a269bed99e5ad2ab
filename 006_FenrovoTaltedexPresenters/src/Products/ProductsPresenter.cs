/*
 * Drives a product list screen that shows prices and stock for the selected customer or for no
 * customer, with cascading combo filters for depot, three filter levels and measure unit. Each
 * load first prepares exchange rates and price-list discounts, then builds the filter data and
 * hooks its change event. Next it fills the combo boxes level by level, and asks the product
 * manager to prepare and then query the price and stock data. A change to one filter level reloads
 * only the levels below it and then reapplies the list filter. Shared state such as depots,
 * display properties and row-item statics is reset on unload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Scanning;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Products
{
	public class ProductsPresenter : ListPresenter<ProductPriceInfo, ProductPriceInfoRowItem, IProductsView>
	{
		#region Fields and properties

		private readonly IOperationService _operationService;
		private readonly IBarcodeService _barcodeService;
		private IDictionary<string, string> _productDisplayProperties;
		private ProductsFilterData _filterData;
		/// <summary>
		/// Depot list cached for the life of one data load; it is filled only by the first
		/// level-zero filter load and cleared in OnUnloadData.
		/// </summary>
		private List<DepotInfo> _depots;
		/// <summary>
		/// Selected price-list discounts for the current customer, rebuilt on every load and null
		/// when no customer is selected; CreateRowItem reads it through
		/// GetDiscountThatAffectsPriceList.
		/// </summary>
		private List<DiscountInfoRowItem> _affectedPriceListDiscounts;
        private ExecutionWatcher _executionWatcher;

        #endregion


        #region Ctor

        public ProductsPresenter(IOperationService operationService, IBarcodeService barcodeService)
		{
			_operationService = operationService;
            _barcodeService = barcodeService;
			_executionWatcher = new ExecutionWatcher(Log);
		}

		#endregion


		#region Overriden members

		public override void ConfigureView()
		{
			if (string.IsNullOrEmpty(View.Title))
			{
				View.Title = Resources.CommonTexts_ProductPlural;
			}
			View.Subtitle = View.SelectedCustomer?.Name;
			View.DelayLoad = true;
			View.NeedsSavingConfirmation = false;
			View.AllowSort = true;
			var sortingOptions = new List<PropertyNameInfo>
			{
				new PropertyNameInfo("Code", Resources.CommonTexts_Code),
				new PropertyNameInfo("Name", Resources.CommonTexts_Name),
				new PropertyNameInfo("CurrencyPrice", Resources.Operations_CurrencyPrice),
				new PropertyNameInfo("Stock", Resources.CommonTexts_Stock)
			};
			View.SetSortingProperties(sortingOptions, null);
			ConfigureProductsToolbar();
		}

		private void ConfigureProductsToolbar()
		{
			// Starts with all three assortment filters visible and none checked.
			var visibilityMask = UProductFilters.Recommended | UProductFilters.Focus | UProductFilters.Mandatory;
			var checkedMask = UProductFilters.None;
			var recommendedProductCheckboxChecked = false;

			if (ShouldDisplayRecommendedProducts)
			{
				// When assortments apply, Recommended is checked if the operation forces
				// recommended products or the local setting asks for them.
				recommendedProductCheckboxChecked = _operationService.UseOnlyRecommendedProducts;
				if (recommendedProductCheckboxChecked || LocalSettings.Instance.UseRecommendedProducts)
				{
					checkedMask |= UProductFilters.Recommended;
				}
			}
			else
			{
				// This clears every bit that was set above, so without a customer or the licensed
				// feature the mask ends as no visible filters.
				visibilityMask &= ~(UProductFilters.Recommended | UProductFilters.Focus | UProductFilters.Mandatory);
			}
			View.ConfigureFiltersToolbar(visibilityMask, checkedMask, recommendedProductCheckboxChecked, _operationService.UseProductsBarcodes);
		}

		protected override async Task OnBeginLoadViewDataAsync()
		{
			await base.OnBeginLoadViewDataAsync();
			ProductPriceInfoRowItem.AddCustomAttributeProperties();
			if (_operationService.UseCurrencyPrices)
			{
				// The customer's bank wins and the default bank is the fallback; when neither
				// exists, the row items get no exchange-rate repository.
				var bankID = View.SelectedCustomer?.BusinessObject.BankID ?? BankInfo.GetDefault()?.ID;
				ProductPriceInfoRowItem.ExchangeRatesRepository = bankID != null ? new ExchangeRatesRepository(_operationService.PriceManager, bankID.Value) : null;
			}
			// Extra product info is prepared on a worker thread only for a selected customer
			// outside an active visit.
			if (View.SelectedCustomer != null && ApplicationContext.Current.CurrentVisit == null)
			{
				await Task.Run(() => { _operationService.ProductManager.PrepareProductsOtherInfo(View.SelectedCustomer.ID); });
			}
			_affectedPriceListDiscounts = null;
			if (View.SelectedCustomer != null)
			{
				//Set discounts
				var discounts = _operationService.PriceManager.GetCurrentDiscounts();
				// Only selected, non-extended discounts that affect the price list are kept,
				// because these become each row's initial discount.
				_affectedPriceListDiscounts = discounts
					.Where(p => p.IsSelected && p.AffectsPriceList && !p.IsExtended)
					.Select(p=>new DiscountInfoRowItem(p))
					.ToList();
				var detailMasterDiscountsCount = _affectedPriceListDiscounts.Sum(d=>d.BusinessObject.Details.Count(dd=>dd.ProductExpression != null));
			}
			// A new filter data object is created on every load, and the measure-unit filter is
			// turned on only by the MeasureUnitsFilter setting.
			_filterData = new ProductsFilterData
			{
				UseDepotFilter = true,
				UseMeasureUnitFilter = ApplicationContext.Current.GetSetting("MeasureUnitsFilter", false)
			};
			_filterData.ConfigureTargetView(View);
			// From here on, a filter edit in the view runs OnFilterDataChanged; OnUnloadData
			// detaches this handler before disposing the object.
			_filterData.FilterChanged += OnFilterDataChanged;
			View.FiltersDataSource = _filterData;
			View.FiltersTitle = Resources.Products_FiltersTitle;
		}

		protected override Task LoadFiltersData()
		{
			// Level zero reloads depots and every filter below them, with the overlay shown but
			// without applying the filter, because the list load follows.
			return LoadProductFiltersAsync(0, false, true);
		}

		protected override int GetFiltersKey()
		{
			// The key comes from the current filter selections, so the base presenter can tell
			// when the filters have changed.
			return _filterData.GetFilterKey();
		}

		protected override void OnUnloadData()
		{
			base.OnUnloadData();
			// The cached display properties are dropped so the next load reads them again from
			// configuration.
			if (_productDisplayProperties != null)
			{
				_productDisplayProperties.Clear();
				_productDisplayProperties = null;
			}
			if (_filterData != null)
			{
				_filterData.FilterChanged -= OnFilterDataChanged;
				DisposeHelper.DisposeAndNullify(ref _filterData);
			}
			_depots = null;
			View.FiltersDataSource = null;
			// Row-item statics are reset here because they are shared by all row items and were
			// set during load.
			ProductPriceInfoRowItem.ExchangeRatesRepository = null;
			ProductPriceInfoRowItem.RemoveCustomAttributeProperties();
		}

		public override void RebindData()
		{
			base.RebindData();
			// The filter source is reattached after a rebind so the view shows the current
			// selections again.
			View.FiltersDataSource = _filterData;
		}

		protected override void PrepareConnectorData()
		{
			// The server side is prepared with the current filter selections before
			// CreateConnector runs the query, so this order must be kept.
			_operationService.ProductManager.PrepareProductsPriceStock(
				_filterData.DepotID,
				_filterData.Filter1ID,
				_filterData.Filter2ID,
				_filterData.Filter3ID,
				_filterData.MeasureUnitID,
				View.SelectedCustomer?.ID,
				ShouldDisplayRecommendedProducts);

		}

		protected override BusinessObjectConnector<ProductPriceInfo> CreateConnector()
		{
			// Search text, barcode mode and the toolbar's assortment flags narrow the prepared
			// set; the view's sort descriptor orders it.
			var filterInfo = new ProductsPriceStockFilterInfo(View.SearchBarText, View.IsBarcodeModeEnabled, View.ProductFilters);
			return _operationService.ProductManager.GetProductsPriceStock(filterInfo, View.SortDescriptor);
		}

		protected override ProductPriceInfoRowItem CreateRowItem(ProductPriceInfo current)
		{
			var rowItem = base.CreateRowItem(current);
			// Needs _affectedPriceListDiscounts from OnBeginLoadViewDataAsync; without a customer
			// it stays null and the discount is zero.
			rowItem.InitialDiscount = GetDiscountThatAffectsPriceList(current);
			rowItem.ImagePath = _operationService.PictureManager.GetThumbnailPath(current);
			rowItem.PrepareDisplayValues(GetProductDisplayProperties().Keys);
			return rowItem;
		}

		protected async override Task OnEndLoadListDataAsync()
		{
			await base.OnEndLoadListDataAsync();
			// The warning shows only when a barcode search with text finds nothing; an empty name
			// search stays silent.
			if (ExpectedCount == 0 && !string.IsNullOrEmpty(View.SearchBarText) && View.IsBarcodeModeEnabled)
			{
				await View.ShowWarningAsync(Resources.Operations_NoProductFound);
			}
		}

		public override bool IsDataChanged()
		{
			// The list is read-only, so it always reports no changes, in line with
			// NeedsSavingConfirmation being off.
			return false;
		}

		/// <summary>
		/// Formats the footer value for the list presenter.
		/// </summary>
		/// <param name="count">The value to be incorporated into the message.</param>
		protected override string FormatFooter(long count)
		{
			return Utilities.FormatCount(count, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural);
		}

		#endregion


		#region Protected members

		/// <summary>
		/// Assortment filters need both a selected customer and a license for the assortments
		/// feature.
		/// </summary>
		protected bool ShouldDisplayRecommendedProducts => View.SelectedCustomer != null
														   && _operationService.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.AssortmentsFeature);

		#endregion

		#region Public members

		public IDictionary<string, string> GetProductDisplayProperties()
		{
			// Loaded once from the "Products" configuration and kept until OnUnloadData clears it.
			return _productDisplayProperties ?? (_productDisplayProperties = _operationService.ConfigurationService.GetProductDisplayProperties("Products"));
		}

		public async Task NavigateToProductDetailsAsync(ProductPriceInfoRowItem productItem)
		{
			using (var productView = GetView<IProductDetailsView>())
			{
				var customerId = View.SelectedCustomer?.ID;
				productView.ProductID = productItem.ID;
				productView.CustomerID = customerId;
				// Discounts are shown only for a customer, for a product without an exclusive
				// price offer, and when the user may take orders or make sales.
				productView.ShouldDisplayDiscounts = customerId != null
					&& !productItem.BusinessObject.HasExclusivePriceOffer
					&& (_operationService.ConfigurationService.Authorization.CanTakeOrders()
						|| _operationService.ConfigurationService.Authorization.CanMakeSales());
				await View.DisplayPresentationViewAsync(productView);
			}
		}

		public async Task NavigateToProductImageAsync(ProductPriceInfoRowItem productItem)
		{
			var currentProduct = new Questionnaires.ProductCollectQRRowItem(ProductInfo.GetByID(productItem.ID));
			var links = ProductLinkInfo.GetByProductID(productItem.ID);
			currentProduct.AddLinkProperties(links);
			// Nothing is opened when the product links give no image link.
			if (string.IsNullOrEmpty(currentProduct.ImageLink))
			{
				return;
			}
			using (var pictureView = GetView<IEditPictureView>())
			{
				pictureView.PictureContextInfo = null;
				pictureView.PictureItem = new PictureInfoRowItem(currentProduct.BusinessObject.GetPictureInfo());
				pictureView.StorageOptions = currentProduct.BusinessObject.GetPictureStorage();
				await View.DisplayPresentationViewAsync(pictureView);
			}
		}

		public async Task HandleBarcodeScanningAsync()
		{
			if (View.IsBarcodeModeEnabled)
			{
                // Barcode mode empties the search box first, then fills it only when the scan
                // returns a non-empty code.
                View.SetSearchHint(Resources.Products_SearchByBarcode);
                View.SetSearchText(string.Empty, false);
                var rfidEnabled = LocalSettings.Instance.UseRFIDBarcodeScanner;
				var result = await _barcodeService.ScanAsync(rfidEnabled, 800);
				View.SetSearchBarVisible(true);
				if (!string.IsNullOrEmpty(result))
				{
					View.SetSearchText(result, true);
				}
			}
			else
			{
                // Leaving barcode mode restores the name-or-code hint and hides the search bar.
                View.SetSearchHint(Resources.Products_SearchByNameOrCode);
				View.SetSearchBarVisible(false);
			}
		}

		#endregion

		#region Private members

		/// <summary>
		/// The fromFilterNo argument picks the first level to reload: 0 depots, 1 filter1, 2
		/// filter2, 3 filter3, 4 measure units, and every level after it reloads too. For example,
		/// a Filter1ID change passes 2, so filter2, filter3 and measure units reload, while the
		/// depots and filter1 items stay as they are.
		/// </summary>
		private async Task LoadProductFiltersAsync(byte fromFilterNo, bool applyFilter, bool showNotifications = false)
		{
			if (showNotifications)
			{
				View.UpdateOverlayView(Resources.CommonTexts_LoadingFilters);
			}
			var depotsDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("DepotID");
			var filter1Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter1ID");
			var filter2Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter2ID");
			var filter3Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter3ID");
			var measureUnitsDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("MeasureUnitID");
			List<ProductFilterItem> filter1Items = null;
			List<ProductFilterItem> filter2Items = null;
			List<ProductFilterItem> filter3Items = null;
			List<NamedItem> measureUnits = null;
			var productProperties = ProductFilterProperties.Normal;
			// Notifications stay off while the worker corrects the selected IDs, and are turned
			// back on before the descriptors are updated.
			_filterData.SuppressChangeNotifications = true;
			await Task.Run(() =>
			{
				if (fromFilterNo == 0) //load depots
				{
					var depotProperties = DepotProperties.IsAssigned;
					if (ApplicationContext.Current.GetSetting("UseEmployeeDepot", false))
					{
						depotProperties = DepotProperties.IsEmployeeDefault;
					}
					if (_depots == null)
					{
						_depots = DepotInfo.GetList(
							DepotInfo.ActiveObjectFilter.And(DepotInfo.PropertyMatchMask("PropertiesMask", depotProperties)),
							new PropertySortDescriptor("Name", SortDirection.Ascending));
					}
					// When the current depot is not in the list, the first depot is selected,
					// provided there is at least one.
					if (_depots.FirstOrDefault(p => p.ID == _filterData.DepotID) == null && _depots.Count > 0)
					{
						_filterData.DepotID = _depots[0].ID;
					}
				}

				if (fromFilterNo <= 1) //load filter1 items
				{
					filter1Items = _operationService.ProductManager.GetFilter1Items(productProperties, _filterData.DepotID);
					// A selection that no longer exists at this level is replaced by the first
					// item, and the next level is then loaded with the corrected ID.
					if (filter1Items.All(p => p.ID != _filterData.Filter1ID))
					{
						_filterData.Filter1ID = filter1Items[0].ID;
					}
				}

				// Filter2 and filter3 levels are skipped when the view has no descriptor for them,
				// so their IDs keep their old values.
				if (filter2Descriptor != null && fromFilterNo <= 2) //load filter2 items
				{
					filter2Items = _operationService.ProductManager.GetFilter2Items(productProperties, _filterData.DepotID, _filterData.Filter1ID);
					if (filter2Items.All(item => item.ID != _filterData.Filter2ID))
					{
						_filterData.Filter2ID = filter2Items[0].ID;
					}
				}

				if (filter3Descriptor != null && fromFilterNo <= 3) //load filter3 items
				{
					filter3Items = _operationService.ProductManager.GetFilter3Items(productProperties, _filterData.DepotID, _filterData.Filter1ID, _filterData.Filter2ID);
					if (filter3Items.All(item => item.ID != _filterData.Filter3ID))
					{
						_filterData.Filter3ID = filter3Items[0].ID;
					}
				}

				if (_filterData.UseMeasureUnitFilter && fromFilterNo <= 4) //Load measure unit items
				{
					measureUnits = _operationService.ProductManager.GetMeasureUnits(_filterData.DepotID, _filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID);
					if (measureUnits.All(item => item.ID != _filterData.MeasureUnitID))
					{
						_filterData.MeasureUnitID = measureUnits[0].ID;
					}
					// The static current unit is set here so that the row items use the selected
					// measure unit.
					ProductPriceInfoRowItem.CurrentMeasureUnitID = _filterData.MeasureUnitID;
				}
			});
			_filterData.SuppressChangeNotifications = false;
			// A list is assigned to its descriptor only if that level was reloaded in this call; a
			// null list means the combo keeps its old items.
			if (depotsDescriptor != null && _depots != null)
			{
				depotsDescriptor.DataSource = _depots;
				View.UpdateFilterProperties(depotsDescriptor);
			}
			if (filter1Descriptor != null && filter1Items != null)
			{
				filter1Descriptor.DataSource = filter1Items;
				View.UpdateFilterProperties(filter1Descriptor);
			}
			if (filter2Descriptor != null && filter2Items != null)
			{
				filter2Descriptor.DataSource = filter2Items;
				View.UpdateFilterProperties(filter2Descriptor);
			}
			if (filter3Descriptor != null && filter3Items != null)
			{
				filter3Descriptor.DataSource = filter3Items;
				View.UpdateFilterProperties(filter3Descriptor);
			}
			if (measureUnitsDescriptor != null && measureUnits != null)
			{
				measureUnitsDescriptor.DataSource = measureUnits;
				View.UpdateFilterProperties(measureUnitsDescriptor);
			}
			View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced));

			// The filter is applied only when a selection change causes the call; the initial load
			// leaves the list load to the base presenter.
			if (applyFilter)
			{
				if (showNotifications)
				{
					View.UpdateOverlayView(Resources.CommonTexts_Loading);
				}
				await ApplyFilterAsync();
			}
			if (showNotifications)
			{
            await View.HideOverlayViewAsync();
			}
		}

		/// <summary>
		/// Combines every eligible price-list discount into one percent. With cascading on, 0.1 and
		/// 0.2 give 1 - (0.9 × 0.8) = 0.28; with it off, they add up to 0.3. The result is then
		/// rounded to the DiscountPrecision setting.
		/// </summary>
		private decimal GetDiscountThatAffectsPriceList(ProductPriceInfo product)
		{
			var discounts = _affectedPriceListDiscounts?.Where(d => d.BusinessObject.IsEligibleForProduct(product.ID)).Select(d=>d.GetAffectedPriceListPercent()).ToArray();
            // Returns zero when no selected discount applies to this product.
            if (discounts.IsNullOrEmpty())
			{ 
                return decimal.Zero; 
			}
			var cascading = ApplicationContext.Current.GetSetting("LineDiscountCascading", false);
			decimal acumulator = cascading ? decimal.One : 0;
			foreach (var discount in discounts)
			{
				if (cascading)
				{
					acumulator *= decimal.One - discount;
				}
				else
				{
					acumulator += discount;
				}
			}
			if (cascading)
			{
				acumulator = decimal.One - acumulator;
			}
			return MathHelper.Round(acumulator, ApplicationContext.Current.GetSetting<byte>("DiscountPrecision", false));
		}

		private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
		{
			// When the view lock cannot be acquired, the change is ignored and the list is not
			// reloaded for it.
			if (!AquireViewLock(true))
			{
				return;
			}
			try
			{
				_filterData.IsBusy = true;
				// Each level reloads only the levels below it, while a measure-unit change just
				// updates the static unit and reapplies the filter.
				switch (e.PropertyName)
				{
					case nameof(ProductsFilterData.DepotID):
						await LoadProductFiltersAsync(1, true);
						break;
					case nameof(ProductsFilterData.Filter1ID):
						await LoadProductFiltersAsync(2, true);
						break;
					case nameof(ProductsFilterData.Filter2ID):
						await LoadProductFiltersAsync(3, true);
						break;
					case nameof(ProductsFilterData.Filter3ID):
						await LoadProductFiltersAsync(4, true);
						break;
					case nameof(ProductsFilterData.MeasureUnitID):
						ProductPriceInfoRowItem.CurrentMeasureUnitID = _filterData.MeasureUnitID;
						await ApplyFilterAsync();
						break;
					default:
						// An empty property name means the whole object changed, so every level is
						// reloaded from the depots down.
						if (string.IsNullOrEmpty(e.PropertyName))
						{
							await LoadProductFiltersAsync(0, true);
						}
						break;
				}
			}
			finally
			{
				// The busy flag and the view lock are released even when loading fails, so later
				// filter changes are not blocked.
				_filterData.IsBusy = false;
				ReleaseViewLock();
			}
		}
		#endregion


	}
}
