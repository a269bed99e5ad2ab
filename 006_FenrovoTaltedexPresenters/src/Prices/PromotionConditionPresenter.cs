/*
 * Drives the screen for editing one promotion condition inside an operation. It builds the product
 * list the condition can use, binds the condition's target and current values to the header, and
 * applies the user's product ticks and quantity edits to the shared
 * PromotionConditionConfiguration. After each change it revalidates the condition.
 * SetPerformingTask and SetCurrentHeader must be called before data is loaded, because
 * PrepareHeaderData and the update handlers read _operationTask and _currentHeader without checks.
 * The configuration and the row collection are rebuilt on every load and shared by all later
 * handlers.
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
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    /// <summary>
    /// As an IPromotionProductsHolder, the view hands row items to UpdatePromotionProductUsageAsync
    /// and UpdatePromotionProductQuantityAsync. The presenter pushes each change into
    /// _conditionConfiguration and then reruns ValidateConditionAsync.
    /// </summary>
    public class PromotionConditionPresenter : BaseOperationPresenter<IPromotionConditionView>, IPromotionProductsHolder
    {
        /// <summary>
        /// Assigned by SetPerformingTask. It is dereferenced in OnViewChanged, PrepareHeaderData
        /// and both update handlers, so it has to be set before any of them runs.
        /// </summary>
        PerformOperationTask _operationTask;
        /// <summary>
        /// Assigned by SetCurrentHeader. The negation of its Main flag is passed to the product
        /// queries, and the header itself is passed to the configuration's Initialize.
        /// </summary>
        UHeader _currentHeader;
        PromotionInfoRowItem _promotionItem;
        PromotionConditionInfo _conditionInfo;
        PromotionConditionConfiguration _conditionConfiguration;
        /// <summary>
        /// Rebuilt on each PrepareHeaderData call. Search filtering, sorting and list binding all
        /// act on this instance.
        /// </summary>
        BusinessObjectCollection<UPromotionConditionProductRowItem> _promotionProducts;
        /// <summary>
        /// Makes the "condition validated" notification appear once per change from invalid to
        /// valid. It is cleared on every failed validation and on unload.
        /// </summary>
        bool _wasConditionValidated = false;

        public PromotionConditionPresenter(IOperationService operationService)
            : base(operationService)
        {

        }

        public override void ConfigureView()
        {
            // Only static view settings go here; the subtitle and header captions depend on the
            // loaded promotion and are set in OnLoadDataAsync.
            this.View.Title = Resources.Promotions_EditCondition;
            ((IBaseOperationView)this.View).SetSearchMode(SearchMode.Simple, Resources.Products_SearchByNameOrCode);
            // The header items are created with empty captions because the condition type, and so
            // the caption, is only known after loading.
            ConfigureHeaderView();
            ((ISortingView)this.View).AllowSort = true;
            ((ISortingView)this.View).SetSortingProperties(
                new List<PropertyNameInfo>()
                {
                    new PropertyNameInfo("Quantity", Resources.Operations_Quantity),
                    new PropertyNameInfo("FormattedOriginalQuantity", Resources.Operations_Ordered),
                    new PropertyNameInfo("FormattedPrice", Resources.CommonTexts_Price),
                    new PropertyNameInfo("FormattedStock", Resources.CommonTexts_Stock),
                    new PropertyNameInfo("Code", Resources.CommonTexts_Code),
                    new PropertyNameInfo("Name", Resources.CommonTexts_Name)
                },
                new PropertySortDescriptor("FormattedOriginalQuantity", SortDirection.Descending));
        }

        /// <summary>
        /// Both items are read-only with a minimum of 0. Their keys "ConditionValue" and
        /// "CurrentConditionValue" are looked up again by name in OnLoadDataAsync and
        /// ValidateConditionAsync, so renaming one means renaming every use.
        /// </summary>
        protected override void ConfigureHeaderView()
        {
            ((IBaseOperationView)this.View).BeginUpdateHeaderLayout(false);
            ((IBaseOperationView)this.View).AddHeaderNumericItem(new DetailNumericItemDescriptor(string.Empty, "ConditionValue", 0) { Enabled = false, MinValue = 0M }, null);
            ((IBaseOperationView)this.View).AddHeaderNumericItem(new DetailNumericItemDescriptor(string.Empty, "CurrentConditionValue", 0) { Enabled = false, MinValue = 0M }, null);
            ((IBaseOperationView)this.View).EndUpdateHeaderLayout(false);
        }

        protected override void OnViewChanged()
        {
            base.OnViewChanged();

            // Keeps the operation task pointing at the current view whenever the view instance
            // changes.
            _operationTask.SetCurrentView(this.View);
        }

        /// <summary>
        /// No navigation actions are offered on this screen.
        /// </summary>
        protected override void ConfigureNavigationActions()
        {
        }

        /// <summary>
        /// Nothing to refresh, since no navigation actions are configured.
        /// </summary>
        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
        }

        protected override async Task OnLoadDataAsync()
        {
            // Loading runs on a thread-pool thread, and the fields it sets are read only after the
            // await completes.
            await Task.Run(PrepareHeaderData);
            
            // Update title
            this.View.Subtitle = _promotionItem.Name;

            // Cache display format and precision for header numeric items
            byte precision;
            // The same format and precision feed both header items, so target and current values
            // display alike. For example, a Value condition uses the default currency's precision.
            string displayFormat = GetDisplayFormat(_conditionInfo, out precision);

            // Configure the header cells
            ((IBaseOperationView)this.View).BeginUpdateHeaderLayout(false);
            {
                // Condition
                var conditionValueItem = ((IBaseOperationView)this.View).GetHeaderItemProperties<DetailNumericItemDescriptor>("ConditionValue");
                // Any condition type other than Value gets the quantity caption and image here.
                conditionValueItem.Caption = (_conditionInfo.ConditionType == PromotionConditionType.Value ? Resources.Promotions_ValueCondition : Resources.Promotions_QuantityCondition);
                conditionValueItem.ImageName = (_conditionInfo.ConditionType == PromotionConditionType.Value ? "OperationValue" : "OperationQuantity");
                // GetDisplayFormat gives a null format and precision 0 for types that are neither
                // Value nor Quantity.
                conditionValueItem.DisplayFormat = displayFormat;
                conditionValueItem.DecimalPlaces = precision;
                ((IBaseOperationView)this.View).UpdateHeaderItemProperties(conditionValueItem);

                // Current
                var currentConditionValueItem = ((IBaseOperationView)this.View).GetHeaderItemProperties<DetailNumericItemDescriptor>("CurrentConditionValue");
                currentConditionValueItem.Caption = (_conditionInfo.ConditionType == PromotionConditionType.Value ? Resources.Promotions_CurrentValue : Resources.Promotions_CurrentQuantity);
                currentConditionValueItem.DisplayFormat = displayFormat;
                currentConditionValueItem.DecimalPlaces = precision;
                ((IBaseOperationView)this.View).UpdateHeaderItemProperties(currentConditionValueItem);
            }
            ((IBaseOperationView)this.View).EndUpdateHeaderLayout(false);

            // Integrate data binding
            ((IBaseOperationView)this.View).SetHeaderDataSource(_conditionConfiguration);

            // The sort chosen in the view, by default descending on FormattedOriginalQuantity, is
            // applied to the new collection before it is bound.
            _promotionProducts.ApplySort(((ISortingView)this.View).SortDescriptor);
            ((IBaseOperationView)this.View).SetHeaderListDataBinding(_promotionProducts);

            // Validates the loaded state at once, so a condition that is already satisfied shows
            // the valid image and notification on entry.
            await ValidateConditionAsync();
        }

        protected override void OnUnloadData()
        {
            // Cleared so that the next load shows the notification again if the condition is
            // valid.
            _wasConditionValidated = false;

            base.OnUnloadData();
        }
        
        protected override void PrepareHeaderData()
        {
            // Promotion and condition are resolved from the IDs held by the view.
            _promotionItem = _operationTask.Promotions.GetByID(this.View.PromotionID);
            _conditionInfo = _promotionItem.BusinessObject.Conditions.GetByID(this.View.ConditionID);
            _conditionConfiguration = _promotionItem.GetConditionConfiguration(_conditionInfo, true);

            // Products without stock are hidden either by the local setting or whenever the
            // operation is based on stock.
            bool hideProductsWithoutStock = (LocalSettings.Instance.HideProductsWithoutStock || _operationTask.Permissions.IsOperationBasedOnStock);

            // If the condition has a product expression, its products come from that expression.
            // Otherwise they come from the condition's explicit product list in the context of the
            // operation.
            var productList = (_conditionInfo.ProductExpressionID.HasValue
                                ? _operationService.PriceManager.GetUPromotionProducts<UPromotionConditionProduct>(_conditionInfo.ProductExpression.ID, !_currentHeader.Main, hideProductsWithoutStock)
                                : _operationService.PriceManager.GetUPromotionProducts<UPromotionConditionProduct>(
                                    _operationTask.Operation, _conditionInfo.Products, !_currentHeader.Main, hideProductsWithoutStock));
            // Products the task reports as unavailable for this promotion and condition are
            // removed first.
            var ignoredProductIDs = _operationTask.GetUnavailableProductsForCondition(_promotionItem.ID, _conditionInfo.ID);
            if (!ignoredProductIDs.IsNullOrEmpty())
            {
                productList.RemoveAll(p => ignoredProductIDs.Contains(p.ID));
            }

            // Validate global condition (measure unit)
            var globalConditionInfo = _conditionInfo.ExtraConditions.FindGlobalCondition();
            // A global extra condition keeps only products valid for its measure unit.
            // MeasureUnitID.Value throws if that unit is missing.
            if (globalConditionInfo != null)
            {
                productList.RemoveAll(p => !_operationTask.ValidateProductMeasureUnit(p, globalConditionInfo.MeasureUnitID.Value));
            }

            // Validate quantity condition (measure unit)
            if (_conditionInfo.ConditionType == PromotionConditionType.Quantity)
            {
                // Quantity conditions keep only products that fit the condition's measure unit.
                // MeasureUnitID must have a value here.
                productList.RemoveAll(p => !_operationTask.ValidateProductMeasureUnit(p, _conditionInfo.MeasureUnitID.Value));
            }

            // The configuration is initialized before the rows are built, so FindProduct below can
            // mark rows as Used. It receives the whole filtered list, including products the loop
            // later skips.
            _conditionConfiguration.Initialize(productList, _currentHeader);

            var promotionProducts = new BindingList<UPromotionConditionProductRowItem>();
            foreach (var product in productList)
            {
                // Products with an exchange rate of 0 get no row.
                if (product.ExchangeRate == 0)
                {
                    continue;
                }

                // Calculate the bonus quantity
                PromotionBonusInfo bonusInfo = null;
                int? promotionProductID;
                // promotionProductID is set when the product is configured for a bonus. Only then
                // is the bonus configuration looked up.
                var bonusProductInfo = _promotionItem.FindBonusConfiguredProduct(product.ID, false, out promotionProductID);
                if (promotionProductID.HasValue)
                {
                    bonusInfo = _promotionItem.GetBonusConfiguration(promotionProductID.Value).Bonus;
                }
                // Reset on every pass so a bonus from an earlier load does not linger.
                product.BonusQuantity = 0;
                if (bonusProductInfo != null && bonusInfo != null && bonusInfo.BonusType == PromotionBonusType.Quantity)
                {
                    // Only quantity-type bonuses count. The bonus is converted into the product's
                    // own measure unit, rounding down.
                    product.BonusQuantity = bonusProductInfo.ConvertQuantity(product.MeasureUnitID, MathRounding.Down);
                }

                // Cannot have stock if the parameter is set
                if (hideProductsWithoutStock && product.Stock <= 0)
                {
                    // This check runs after the bonus calculation, so a skipped product still has
                    // its BonusQuantity set.
                    continue;
                }

                // A row starts ticked when the configuration already holds the product.
                Boolean used = (_conditionConfiguration.FindProduct(product.ID) != null);

                var rowItem = new UPromotionConditionProductRowItem(product) 
                    {
                        Used = used,
                        TargetMeasureUnitID = _conditionInfo.MeasureUnitID,
                        Counter = _promotionItem.Counter,
                        ImagePath = _operationService.PictureManager.GetThumbnailPath(product)
                    };
                // Each row carries the condition's target unit and the promotion counter alongside
                // the product.
                promotionProducts.Add(rowItem);
            }
            // Wrapping the list lets ApplyFilterCore and ApplySortAsync work on it.
            _promotionProducts = new BusinessObjectCollection<UPromotionConditionProductRowItem>(promotionProducts);
        }

        protected override void ApplyFilterCore()
        {
            // A null filter, used when the search text is empty, clears any earlier filter.
            IFilterSpecification<UPromotionConditionProductRowItem> filter = null;

            // Descrierea adaugata ca si filtru
            if (!string.IsNullOrEmpty(((IBaseOperationView)this.View).SearchBarText))
            {
                // A row matches when either its Name or its Code matches the search text.
                filter = BusinessObjectBase<UPromotionConditionProductRowItem>.PropertyFilteredBy("Name", ((IBaseOperationView)this.View).SearchBarText, false, true)
                         .Or(BusinessObjectBase<UPromotionConditionProductRowItem>.PropertyFilteredBy("Code", ((IBaseOperationView)this.View).SearchBarText, false, true));
            }

            _promotionProducts.ApplyFilter(filter);
        }

        public override Task ApplySortAsync()
        {
            // Sorting is synchronous, so an already completed task is returned.
            _promotionProducts.ApplySort(((ISortingView)this.View).SortDescriptor);
            return Task.CompletedTask;
        }

        public void SetPerformingTask(PerformOperationTask operationTask)
        {
            _operationTask = operationTask;
            _operationTask.SetCurrentView(this.View);
        }

        public void SetCurrentHeader(UHeader header)
        {
            _currentHeader = header;
        }

        public bool Validate(UPromotionConditionProductRowItem promotionProduct)
        {
            // Delegates per-product validation to the shared configuration.
            return _conditionConfiguration.Validate(promotionProduct.BusinessObject);
        }

        public PromotionConditionConfiguration ConditionConfiguration
        {
            get { return _conditionConfiguration; }
        }

        /// <summary>
        /// Returns the display format string and its number of decimals for the condition's unit:
        /// currency for Value, measure unit for Quantity.
        /// </summary>
        string GetDisplayFormat(IPromotionConditionBO conditionInfo, out byte precision)
        {
            switch (conditionInfo.ConditionType)
            {
                case PromotionConditionType.Value:
                    {
                        precision = ApplicationContext.Current.DefaultCurrency.Precision;
                        return Utilities.GetCurrencyStringFormat(ApplicationContext.Current.DefaultCurrency);
                    }

                case PromotionConditionType.Quantity:
                    {
                        // Quantity conditions require MeasureUnitID; Value throws if it is null.
                        var measureUnitInfo = MeasureUnitInfo.GetByID(conditionInfo.MeasureUnitID.Value);
                        precision = measureUnitInfo.Precision;
                        return Utilities.GetQuantityStringFormat(measureUnitInfo);
                    }
            }
            // Any other condition type falls back to no format and no decimals.
            precision = 0;
            return null;
        }

        async Task ValidateConditionAsync()
        {
            String errorMessage;
            // Validation is rerun on each call. On failure the invalid image is set every time and
            // the flag is cleared.
            if (!_conditionConfiguration.Validate(false, out errorMessage))
            {
                _wasConditionValidated = false;
                ((IBaseOperationView)this.View).SetHeaderItemImage("CurrentConditionValue",
                    (_conditionInfo.ConditionType == PromotionConditionType.Value ? "PromotionsValueInvalid" : "PromotionsQuantityInvalid"));
            }
            else if (!_wasConditionValidated)
            {
                ((IBaseOperationView)this.View).SetHeaderItemImage("CurrentConditionValue",
                    (_conditionInfo.ConditionType == PromotionConditionType.Value ? "PromotionsValueValid" : "PromotionsQuantityValid"));

                await this.View.ShowNotificationAsync(Resources.Promotions_ConditionValidated);
                // The flag is set only after the notification has been awaited.
                _wasConditionValidated = true;
            }
        }

        #region IPromotionProductsHolder Members

        public Type RowItemType
        {
            get { return typeof(UPromotionConditionProductRowItem); }
        }

        public async Task UpdatePromotionProductUsageAsync(ISelectableObject item)
        {
            // Items that are not condition rows are ignored.
            var productItem = item as UPromotionConditionProductRowItem;
            if (productItem != null)
            {
                if (productItem.Used)
                {
                    // A product with an extra condition is mandatory and cannot be unticked; the
                    // user only gets a notification.
                    if (!String.IsNullOrEmpty(productItem.ExtraCondition))
                    {
                        await this.View.ShowNotificationAsync(Resources.Promotions_ConditionMandatoryProduct);
                    }
                    else
                    {
                        productItem.Used = false;
                        // Unticking updates the configuration with false, which marks a usage
                        // change rather than the quantity edit passed as true below.
                        _conditionConfiguration.Update(productItem, false, _operationTask.Permissions.IsOperationBasedOnStock);
                        await ValidateConditionAsync();
                    }
                }
                else
                {
                    if (_operationTask.Permissions.IsOperationBasedOnStock)
                    {
                        // When the operation is of type Order or StockTransfer, validate
                        // the available stock for the quantity remained after discount application
                        decimal stockBasedQuantity = productItem.BusinessObject.Quantity - productItem.BusinessObject.BonusQuantity;
                        if (stockBasedQuantity > 0)
                        {
                            bool limitedByStock;
                            stockBasedQuantity = productItem.BusinessObject.GetQuantityBasedOnStock(stockBasedQuantity, out limitedByStock);
                            // A partial clamp is accepted silently. Only when stock allows none of
                            // the quantity is a single unit checked, and a warning ends the method
                            // if even that unit is limited.
                            if (stockBasedQuantity == 0) // Stock doesn't need an error message, just validate the product unit
                            {
                                stockBasedQuantity = productItem.BusinessObject.GetUnitQuantity();
                                stockBasedQuantity = productItem.BusinessObject.GetQuantityBasedOnStock(stockBasedQuantity, out limitedByStock);
                                if (limitedByStock)
                                {
                                    await this.View.ShowWarningAsync(Resources.Operations_QuantityStockValidation);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Bonus occupied all the stock, validate the product's unit as well
                            stockBasedQuantity = productItem.BusinessObject.GetUnitQuantity();
                            bool limitedByStock;
                            stockBasedQuantity = productItem.BusinessObject.GetQuantityBasedOnStock(stockBasedQuantity, out limitedByStock);
                            if (limitedByStock)
                            {
                                await this.View.ShowWarningAsync(Resources.Operations_QuantityStockValidation);
                                return;
                            }
                        }
                    }

                    // Ticking is reached when no stock check applies, or when the stock checks did
                    // not return early.
                    productItem.Used = true;
                    _conditionConfiguration.Update(productItem, false, _operationTask.Permissions.IsOperationBasedOnStock);
                    await ValidateConditionAsync();
                }
            }
        }

        public async Task<ValidatedValue> UpdatePromotionProductQuantityAsync(ISelectableObject item, decimal? proposedQuantity)
        {
            // The result starts with the user's proposal and may be replaced by a stock-clamped
            // value.
            var result = new ValidatedValue(proposedQuantity);
            var productItem = item as UPromotionConditionProductRowItem;

            // Execute the business logic
            if (_operationTask.Permissions.IsOperationBasedOnStock &&
                proposedQuantity.HasValue)
            {
                bool limitedByStock;
                // Over-stock quantities are clamped to stock. The warning is informational, and
                // processing continues with the clamped value.
                proposedQuantity = productItem.BusinessObject.GetQuantityBasedOnStock(proposedQuantity.Value, out limitedByStock);
                if (limitedByStock)
                {
                    await this.View.ShowWarningAsync(Resources.Operations_QuantityStockValidation);
                }
            }
            // Returning the adjusted value lets the caller show the quantity that was actually
            // applied.
            result.Value = proposedQuantity;

            // Reload the items if consistent
            if (result.IsValid)
            {
                // The row is updated only when the result is valid, then pushed to the
                // configuration as a quantity change, and the condition is revalidated.
                productItem.Quantity = Convert.ToDecimal(result.Value);
                _conditionConfiguration.Update(productItem, true, _operationTask.Permissions.IsOperationBasedOnStock);
                await ValidateConditionAsync();
            }

            // Done
            return result;
        }

        #endregion
    }
}
