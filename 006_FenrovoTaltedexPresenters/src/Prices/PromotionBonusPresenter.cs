/*
 * Drives the screen for editing one promotion bonus: it finds the promotion and bonus through the
 * operation task, builds the list of products that may receive the bonus, binds a two-value header
 * and a sortable, filterable product list, and applies the user's usage toggles and quantity
 * edits. SetPerformingTask and SetCurrentHeader have to be called before data is loaded, because
 * PrepareHeaderData and OnViewChanged read _operationTask and _currentHeader. PrepareHeaderData
 * fills _bonusInfo, _bonusConfiguration and _promotionProducts, which every later handler reads.
 * Each change to a product row goes through _bonusConfiguration.Update and then
 * ValidateBonusAsync, which keeps _wasBonusValidated in step with the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    /// <summary>
    /// Presenter for the bonus editing view; it also serves as the promotion products holder, so
    /// the view calls its Update methods when a row is toggled or edited.
    /// </summary>
    public class PromotionBonusPresenter : BaseOperationPresenter<IPromotionBonusView>, IPromotionProductsHolder
    {       
        #region Private Data Members

        /// <summary>
        /// Task of the operation being performed, set by SetPerformingTask; supplies the
        /// promotions, permissions, operation and products already taken by other bonuses.
        /// </summary>
        private PerformOperationTask _operationTask;
        /// <summary>
        /// Document header set by SetCurrentHeader; its Main flag and Details are used when
        /// products are loaded and when quantity floors are computed.
        /// </summary>
        private UHeader _currentHeader;
        private PromotionInfoRowItem _promotionItem;
        private PromotionBonusInfo _bonusInfo;
        private PromotionBonusConfiguration _bonusConfiguration;
        /// <summary>
        /// Details list bound to the view; it is created at the end of PrepareHeaderData and is
        /// then filtered and sorted in place.
        /// </summary>
        private BusinessObjectCollection<UPromotionBonusProductRowItem> _promotionProducts;
        /// <summary>
        /// Result of the last bonus validation, so the "bonus validated" notification appears only
        /// when the bonus becomes valid, not on every later valid check.
        /// </summary>
        private bool _wasBonusValidated;
        
        #endregion

        #region Constructors

        public PromotionBonusPresenter(IOperationService operationService) : base(operationService)
		{
           
		}

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Sets the title, simple search, no saving confirmation, the header items and the sortable
        /// columns, with Quantity descending as the default order.
        /// </summary>
        public override void ConfigureView()
        {             
            View.Title = Resources.Promotions_EditBonus;
            View.SetSearchMode(SearchMode.Simple, Resources.Products_SearchByNameOrCode);
            View.NeedsSavingConfirmation = false;
            ConfigureHeaderView();
            
            #region Sorting Configuration
            View.AllowSort = true;
            List<PropertyNameInfo> descriptors = new List<PropertyNameInfo>() 
            {
                new PropertyNameInfo("Quantity", Resources.Operations_Quantity),
                new PropertyNameInfo("FormattedPrice", Resources.CommonTexts_Price),
                new PropertyNameInfo("FormattedStock", Resources.CommonTexts_Stock),
                new PropertyNameInfo("Code", Resources.CommonTexts_Code),
                new PropertyNameInfo("Name", Resources.CommonTexts_Name)                              
            };
            View.SetSortingProperties(descriptors, new PropertySortDescriptor("Quantity", SortDirection.Descending));
            #endregion
        }

        /// <summary>
        /// Adds two disabled numeric items with empty captions and a minimum of 0, bound by
        /// property name to BonusValue and CurrentBonusValue; OnLoadDataAsync later fills in
        /// captions and formats according to the bonus type.
        /// </summary>
        protected override void ConfigureHeaderView()
        {
            View.BeginUpdateHeaderLayout();

            // Bonus value.
            View.AddHeaderNumericItem(new DetailNumericItemDescriptor(string.Empty, "BonusValue", 0)
            {
                Enabled = false,
                MinValue = 0                    
            }, null);

            // Current bonus value.
            View.AddHeaderNumericItem(new DetailNumericItemDescriptor(string.Empty, "CurrentBonusValue", 0)
            {
                Enabled = false,
                MinValue = 0                    
            }, null);
          
            View.EndUpdateHeaderLayout();
        }

        protected override void OnViewChanged()
        {
            base.OnViewChanged();
            // Points the operation task at the new view; _operationTask must already be set here
            // or this line fails with a null reference.
            _operationTask.SetCurrentView(View);                    
        }

        /// <summary>
        /// No navigation actions are configured or refreshed for this screen.
        /// </summary>
        protected override void ConfigureNavigationActions()
        {           
        }
        
        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
        }

        /// <summary>
        /// Loads the data on a background task, then sets up the header and details on the calling
        /// context, and finally runs the first bonus validation.
        /// </summary>
        protected async override Task OnLoadDataAsync()
        {
            await Task.Run(() => PrepareHeaderData());
                        
            View.Subtitle = _promotionItem.Name;

            #region Header
            View.BeginUpdateHeaderLayout();

            DetailNumericItemDescriptor numericItem1 = View.GetHeaderItemProperties<DetailNumericItemDescriptor>("BonusValue");
            DetailNumericItemDescriptor numericItem2 = View.GetHeaderItemProperties<DetailNumericItemDescriptor>("CurrentBonusValue");

            // A Value bonus uses the default currency's format and precision, and a Quantity bonus
            // uses the bonus measure unit, whose nullable ID must have a value. A Percent bonus
            // shows only the first item in percent format. Any other type keeps the empty captions
            // from ConfigureHeaderView.
            switch (_bonusInfo.BonusType)
            {
                case PromotionBonusType.Value:
                    string format = Utilities.GetCurrencyStringFormat(ApplicationContext.Current.DefaultCurrency);
                    byte precision = ApplicationContext.Current.DefaultCurrency.Precision;
                    
                    numericItem1.Caption = Resources.Promotions_ValueBonus;
                    numericItem1.DisplayFormat = format;
                    numericItem1.DecimalPlaces = precision;
                    numericItem2.Caption = Resources.Promotions_CurrentValue;
                    numericItem2.DisplayFormat = format;
                    numericItem2.DecimalPlaces = precision;
                    numericItem2.Visible = true;
                    break;
                case PromotionBonusType.Quantity:
                    MeasureUnitInfo measureUnit = MeasureUnitInfo.GetByID(_bonusInfo.MeasureUnitID.Value);
                    format = Utilities.GetQuantityStringFormat(measureUnit);
                    precision = measureUnit.Precision;

                    numericItem1.Caption = Resources.Promotions_QuantityBonus;
                    numericItem1.DisplayFormat = format;
                    numericItem1.DecimalPlaces = precision;
                    numericItem2.Caption = Resources.Promotions_CurrentQuantity;
                    numericItem2.DisplayFormat = format;
                    numericItem2.DecimalPlaces = precision;
                    numericItem2.Visible = true;
                    break;
                case PromotionBonusType.Percent:
                    numericItem1.Caption = Resources.Promotions_PercentBonus;
                    numericItem1.UsePercentFormat = true;
                    numericItem2.Visible = false;
                    break;
            }

            // The descriptors read above are changed locally and pushed back here, inside the
            // Begin/End header update pair.
            View.UpdateHeaderItemProperties(numericItem1);
            View.UpdateHeaderItemProperties(numericItem2);
                        
            View.EndUpdateHeaderLayout();
            // The header reads BonusValue and CurrentBonusValue from the bonus configuration built
            // in PrepareHeaderData.
            View.SetHeaderDataSource(_bonusConfiguration);
            #endregion

            #region Details
            // Sorts by the view's current descriptor off the calling thread before the collection
            // is bound.
            await Task.Run(() =>
            {
                _promotionProducts.ApplySort(View.SortDescriptor);
            });
            View.SetDetailsDataBinding(_promotionProducts);
            #endregion
            
            // If the loaded configuration already validates, the notification is shown as soon as
            // the screen opens.
            await ValidateBonusAsync();
        }

        /// <summary>
        /// Runs on a background task. It resolves the promotion and bonus from the view's IDs, gets
        /// the candidate products, removes unusable ones, initializes the configuration and builds
        /// one row per remaining product.
        /// </summary>
        protected override void PrepareHeaderData()
        {
            _promotionItem = _operationTask.Promotions.GetByID(View.PromotionID);
            _bonusInfo = _promotionItem.BusinessObject.GetBonusInfo(View.BonusID);
            _bonusConfiguration = _promotionItem.GetBonusConfiguration(_bonusInfo, true);

            // Details.
            bool hideStock = LocalSettings.Instance.HideProductsWithoutStock || _operationTask.Permissions.IsOperationBasedOnStock;
            // If the bonus has a product expression, products come from that expression; otherwise
            // they come from the bonus's explicit product list for the current operation. Both
            // calls pass the inverse of the header's Main flag and the hideStock setting.
            IList<UPromotionBonusProduct> promotionProducts = 
                _bonusInfo.ProductExpressionID.HasValue ? _operationService.PriceManager.GetUPromotionProducts<UPromotionBonusProduct>(
                _bonusInfo.ProductExpression.ID, !_currentHeader.Main, hideStock) :
                _operationService.PriceManager.GetUPromotionProducts<UPromotionBonusProduct>(_operationTask.Operation,
                _bonusInfo.Products, !_currentHeader.Main, hideStock);

            #region Removes already used condition products and creates list based on selected unit
            // Removes already used condition products and creates list based on selected unit.
            var ignoredProductIDs = _operationTask.GetUnavailableProductsForBonus(_promotionItem.ID, _bonusInfo.ID);
            // Drops products that the operation task reports as unavailable for this promotion and
            // bonus, which the comment below describes as already used condition products.
            if (!ignoredProductIDs.IsNullOrEmpty())
            {
                promotionProducts.RemoveAll(p => ignoredProductIDs.Contains(p.ID));  
            }
            
            // For quantity-based bonuses keeps only products compatible with the bonus measure unit.
            if (_bonusInfo.BonusType == PromotionBonusType.Quantity)
            {
                promotionProducts.RemoveAll(p => !_operationTask.ValidateProductMeasureUnit(p, _bonusInfo.MeasureUnitID.Value));                
            }
            #endregion
            
            // The configuration is initialized with the filtered list before the rows are built,
            // because each row's Used flag is read from _bonusConfiguration.FindProduct. Products
            // with a zero exchange rate are still included in this call, although the loop below
            // skips them.
            _bonusConfiguration.Initialize(promotionProducts, _currentHeader);

            // Creates list of bonus products.
            BindingList<UPromotionBonusProductRowItem> bonusProducts = new BindingList<UPromotionBonusProductRowItem>();
            foreach (UPromotionBonusProduct product in promotionProducts)
            {
                // A product whose exchange rate is exactly zero gets no row in the list.
                if (product.ExchangeRate == decimal.Zero)
                {
                    continue;
                }
                
                #region Condition quantity
                // When the product is also configured as a condition product of this promotion,
                // its condition quantity is carried over; otherwise the condition quantity is
                // zero.
                UPromotionConditionProduct conditionProduct = _promotionItem.FindConditionConfiguredProduct(product.ID);                
                if (conditionProduct != null)
                {          
                    // If the condition's extra condition uses a different measure unit, the
                    // product is moved to the condition product's unit. The old unit ID is saved
                    // first because the quantity conversion needs it as the source unit.
                    if (conditionProduct.ExtraCondition != null && conditionProduct.ExtraCondition.MeasureUnitID != product.MeasureUnitID)
                    {
                        int measureUnitID = product.MeasureUnitID;
                        
                        // Original quantity must be in correct MU if it should be used for condition product.
                        product.MeasureUnitID = conditionProduct.MeasureUnitID;
                        product.Quantity = product.ConvertQuantity(product.Quantity, measureUnitID, product.MeasureUnitID, MathRounding.Default);
                        product.ConditionQuantity = conditionProduct.ConvertQuantity(product.MeasureUnitID);
                    }
                    else
                    {
                        product.ConditionQuantity = conditionProduct.ConvertQuantity(product.MeasureUnitID);
                    }

                    // Passes the product's original quantity and unit back to the condition
                    // product.
                    conditionProduct.UpdateOriginalQuantity(product.OriginalQuantity, product.OriginalMeasureUnitID);
                }
                else
                {
                    product.ConditionQuantity = decimal.Zero;
                }

                if (_bonusInfo.BonusType != PromotionBonusType.Quantity)
                {                    
                    // For non-quantity bonuses the quantity cannot fall below the condition
                    // quantity. For example, a quantity of 2 with a condition quantity of 5
                    // becomes 5.
                    product.Quantity = Math.Max(product.Quantity, product.ConditionQuantity);
                }                
                #endregion

                #region Adds to bonus items
                // A row is skipped only when all three hold: stock is hidden, the bonus is
                // quantity-based, and stock is zero or negative. With hideStock false, a product
                // with no stock still gets a row.
                if (!hideStock || 
                    _bonusInfo.BonusType != PromotionBonusType.Quantity ||
                    product.Stock > decimal.Zero)
                {
                    UPromotionBonusProductRowItem rowItem = new UPromotionBonusProductRowItem(product)
                        {
                            Used = _bonusConfiguration.FindProduct(product.ID) != null,
                            TargetMeasureUnitID = _bonusInfo.MeasureUnitID,
                            ImagePath = _operationService.PictureManager.GetThumbnailPath(product)
                        };
                    bonusProducts.Add(rowItem);
                }
                #endregion
            }

            _promotionProducts = new BusinessObjectCollection<UPromotionBonusProductRowItem>(bonusProducts);
        }

        /// <summary>
        /// Matches the search text against Name or Code; an empty search passes a null
        /// specification to the collection.
        /// </summary>
        protected override void ApplyFilterCore()
        {
            IFilterSpecification<UPromotionBonusProductRowItem> specification = null;
            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                specification = BusinessObjectBase<UPromotionBonusProductRowItem>.PropertyFilteredBy(
                    "Name", View.SearchBarText, false, true).Or(
                    BusinessObjectBase<UPromotionBonusProductRowItem>.PropertyFilteredBy(
                    "Code", View.SearchBarText, false, true));
            }
            _promotionProducts.ApplyFilter(specification);
        }

        /// <summary>
        /// Sorting runs synchronously; the completed task only satisfies the async signature.
        /// </summary>
        public async override Task ApplySortAsync()
        {
            _promotionProducts.ApplySort(View.SortDescriptor);
            await Task.CompletedTask;
        }

        /// <summary>
        /// Always reports changed data, whatever the user did.
        /// </summary>
        public override bool IsDataChanged()
        {            
            return true;
        }

        /// <summary>
        /// Returns the base result unchanged. When it is valid and the bonus has validated,
        /// non-quantity bonuses first show an informational message.
        /// </summary>
        public override async Task<ValidationResult> ValidateDataAsync()
        {
            ValidationResult validationResult = await base.ValidateDataAsync();

            if (validationResult.IsValid && _wasBonusValidated)
            {
                if (BonusType != PromotionBonusType.Quantity)
                {
                    await View.ShowInfoAsync(Resources.Promotions_ApplicableBonusMessage);
                }                
            }

            return validationResult;
        }
        #endregion
        
        #region Public Properties
        
        /// <summary>
        /// Must be called before data is loaded or the view changes; it also points the task at the
        /// current view.
        /// </summary>
        public void SetPerformingTask(PerformOperationTask operationTask)
        {
            _operationTask = operationTask;
            _operationTask.SetCurrentView(View);
        }

        public void SetCurrentHeader(UHeader header)
        {            
            _currentHeader = header;
        }
        
        /// <summary>
        /// Exposes the configuration built by PrepareHeaderData; it is null before loading.
        /// </summary>
        public PromotionBonusConfiguration BonusConfiguration
        {
            get { return _bonusConfiguration; }
        }

        /// <summary>
        /// Reads _bonusInfo, so it throws a null reference if called before PrepareHeaderData has
        /// run.
        /// </summary>
        public PromotionBonusType BonusType
        {
            get { return _bonusInfo.BonusType; }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Validates without the first flag and ignores the message. A failure clears the flag
        /// silently. A success shows the notification only when the previous state was not
        /// validated, so repeated valid checks stay quiet.
        /// </summary>
        private async Task ValidateBonusAsync()
        {
            string validationMessage;
            if (!_bonusConfiguration.Validate(false, out validationMessage))
            {
                _wasBonusValidated = false;
                return;
            }            
            else if(!_wasBonusValidated)
            {
                await View.ShowNotificationAsync(Resources.Promotions_BonusValidated);
                _wasBonusValidated = true;
            }            
        }
        #endregion

        #region IPromotionBonusView Members

        /// <summary>
        /// Row type the view uses for product rows.
        /// </summary>
        public Type RowItemType
        {
            get { return typeof(UPromotionBonusProductRowItem); }
        }

        /// <summary>
        /// Toggles a row's Used flag. Before a row is switched on in a stock-based operation,
        /// quantity bonuses and rows with zero quantity check the product's unit quantity against
        /// stock. If stock limits it, a warning is shown and the row stays unused. Any other input
        /// type does nothing.
        /// </summary>
        public async Task UpdatePromotionProductUsageAsync(ISelectableObject item)
        {
            UPromotionBonusProductRowItem productItem = item as UPromotionBonusProductRowItem;
            if (productItem != null)
            {
                if (!productItem.Used && _operationTask.Permissions.IsOperationBasedOnStock)
                {
                    if (_bonusInfo.BonusType == PromotionBonusType.Quantity || productItem.Quantity == decimal.Zero)
                    {                        
                        decimal unitQuantity = productItem.BusinessObject.GetUnitQuantity();
                        bool stockRestrictionForUnitApplied;
                        unitQuantity = productItem.BusinessObject.GetQuantityBasedOnStock(unitQuantity, out stockRestrictionForUnitApplied);
                        if (stockRestrictionForUnitApplied)
                        {
                            await View.ShowWarningAsync(Resources.Operations_QuantityStockValidation);
                            return;
                        }
                    }                    
                }

                productItem.Used = !productItem.Used;
                _bonusConfiguration.Update(productItem);
                await ValidateBonusAsync();
            }
        }

        /// <summary>
        /// Validates a proposed quantity. For non-quantity bonuses it raises the value to a floor,
        /// then limits it by stock in stock-based operations; a null proposal skips both steps.
        /// Only a valid result updates the row, the configuration and the validation state.
        /// </summary>
        public async Task<ValidatedValue> UpdatePromotionProductQuantityAsync(ISelectableObject item, decimal? proposedQuantity)
        {
            ValidatedValue result = new ValidatedValue(proposedQuantity);
            
            UPromotionBonusProductRowItem productItem = item as UPromotionBonusProductRowItem;
            // Checks quantity restriction (only for bonuses that are not quantity based).                                      
            if (_bonusInfo.BonusType != PromotionBonusType.Quantity)
            {               
                // The default floor source is the product's original quantity converted into its
                // current measure unit.
                decimal productQuantity = productItem.BusinessObject.ConvertOriginalQuantity(productItem.BusinessObject.MeasureUnitID);

                // In case where header detail is found, sets quantity from detail in order to client 
                // doesn't have possibility to enter quantity that is smaller than that one entered 
                // for offer or order on document.
                // NOTE: it should only be used if this is entered on document. Using both is faulty
                //       since it can confuse document calculation.
                UDetail headerDetail = _currentHeader.Details.GetByProductID(productItem.BusinessObject.ID);
                if (headerDetail != null)
                {
                    // When the document already has a detail for this product, that detail's basic
                    // original quantity is converted and used instead.
                    productQuantity = Fenrovo.Taltedex.Business.Model.Products.ProductMeasureUnitInfo.ConvertQuantity(
                        headerDetail.BasicOriginalQuantity, productItem.BusinessObject.ID, 
                        productItem.BusinessObject.OriginalMeasureUnitID,
                        productItem.BusinessObject.MeasureUnitID);
                }
                
                // The floor is the larger of that quantity and the condition quantity. For
                // example, with 3 and 5 as those values, a proposed 4 is raised to 5 and a warning
                // shows the formatted 5.
                decimal quantityRestriction = Math.Max(productQuantity, productItem.BusinessObject.ConditionQuantity);

                if (proposedQuantity.HasValue && (proposedQuantity < quantityRestriction))
                {
                    proposedQuantity = quantityRestriction;
                    await View.ShowWarningAsync(string.Format(Resources.Promotions_QuantityRestriction,  Utilities.FormatQuantityValue(
                        quantityRestriction, productItem.BusinessObject.MeasureUnit)));
                }
            }

            if (_operationTask.Permissions.IsOperationBasedOnStock && proposedQuantity.HasValue)
            {                
                bool stockRestrictionApplied;
                // The stock check may lower the value again, even below the floor set above.
                proposedQuantity = productItem.BusinessObject.GetQuantityBasedOnStock(
                    proposedQuantity.Value, out stockRestrictionApplied);
                if (stockRestrictionApplied)
                {
                    await View.ShowWarningAsync(Resources.Operations_QuantityStockValidation);
                }
            }

            // The adjusted value replaces the proposal, so the caller receives the raised or
            // limited quantity.
            result.Value = proposedQuantity;
            if (result.IsValid)
            {
                productItem.Quantity = Convert.ToDecimal(result.Value);                             
                // Passes true to the update call for quantity edits; the usage toggle calls Update
                // without it.
                _bonusConfiguration.Update(productItem, true);
                await ValidateBonusAsync();
            }

            return result;
        }

        #endregion
    }
}
