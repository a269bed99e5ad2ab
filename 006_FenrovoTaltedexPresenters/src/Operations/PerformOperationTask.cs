/*
 * Runs one sales, order or return operation screen. It holds up to two line headers, main and
 * retail, saves edits made on product rows, and pushes each change into the headers, where price
 * checks, promotions and discounts are recomputed. The constructor receives the discounts once and
 * splits them into global and line lists. The line discounts chosen for each product are kept in a
 * cache keyed by product ID, so reloading a header or returning to a product brings back the same
 * choices. Most save methods follow one path: validate the proposed value, write it to the row
 * item, persist the named properties, then call UpdateUDetailAsync or UpdateUDetailsAsync, which
 * end in ApplyDiscountsAsync. Promotions, customer stock surveys, product history and product
 * expressions are loaded by separate Load or Initialize calls, which must finish before the
 * methods that read them run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Presenters.Stocks;

namespace Fenrovo.Taltedex.Presenters.Operations {
    /// <summary>
    /// Perform operation task using busienss objects UHeader, UDetail and UProduct,
    /// </summary>
    public class PerformOperationTask : BaseOperationTask {
        #region Private Fields

        /// <summary>
        /// Header that holds the main quantities. It can be null, and every use checks for that;
        /// CurrentHeader prefers it over the retail header.
        /// </summary>
        private readonly UHeader _mainHeader;
        /// <summary>
        /// Header that holds the retail quantities. It is chosen for any discount whose IsExtended
        /// flag is set, and it is null-checked wherever it is used.
        /// </summary>
        private readonly UHeader _retailHeader;
        /// <summary>
        /// Derogation record that RefreshAppliedDiscounts marks or clears. When it is null, no
        /// derogation exceptions are set.
        /// </summary>
        private readonly Derogation _derogation;
        /// <summary>
        /// Header-wide discounts that passed the derogation filter in the constructor.
        /// DiscountInfoRowItem helpers receive this field by ref, so the instance may be replaced
        /// after a call.
        /// </summary>
        private BusinessObjectCollection<DiscountInfoRowItem> _globalDiscounts;
        /// <summary>
        /// Product-level discounts. RefreshLineDiscounts filters this collection down to the
        /// product being edited. Code that needs every discount copies it into a new collection
        /// through GetByFilter(null), so a filter applied to the copy leaves this one alone.
        /// </summary>
        private BusinessObjectCollection<DiscountInfoRowItem> _lineDiscounts;
        /// <summary>
        /// Maps a product ID to the IDs of line discounts marked as used for it.
        /// ApplyDiscountsAsync and RefreshLineDiscounts restore choices from here instead of taking
        /// the defaults again. The int overload of UpdateUsedLineDiscountsCache overwrites an
        /// entry; the (int, list) overload merges into it.
        /// </summary>
        private readonly Dictionary<int, IList<int>> _usedLineDiscountsCache = new Dictionary<int, IList<int>>();

        /// <summary>
        /// Built by the Permissions getter on first read and kept. Settings and visit data read at
        /// that moment are not read again.
        /// </summary>
        private OperationPermissions _permissions;

        /// <summary>
        /// Stock surveys of the current visit. It stays null until LoadStockSurveysAsync runs while
        /// the service allows stock gathering.
        /// </summary>
        private BusinessObjectCollection<StockSurvey> _stockSurveys;

        /// <summary>
        /// IDs of products that have history for the header's customer, filled by
        /// LoadProductsHistoryAsync. IsProductHistoryAvailable reads it without a null check.
        /// </summary>
        private IReadOnlyList<int> _productsWithHistory;
        /// <summary>
        /// History rows grouped by product ID. It stays null until history is loaded with display
        /// columns, and SetHistoryQuantities does nothing while it is null.
        /// </summary>
        private ILookup<int, ProductHistoryInfo> _productsHistory;
        /// <summary>
        /// Flags derived from the history columns on display. They decide which history is fetched
        /// and which values SetHistoryQuantities reads.
        /// </summary>
        private ProductHistoryConfig _productHistoryConfig;

        /// <summary>
        /// Maps a product ID to its expression text. Filled by LoadProductsExpressions and read by
        /// RefreshProductExpressions.
        /// </summary>
        private IDictionary<int, string> _productsExpressions;

        /// <summary>
        /// Promotions offered for the visit, built by InitializePromotions. The promotion methods
        /// enumerate this field directly, so InitializePromotions must run before them.
        /// </summary>
        private BusinessObjectCollection<PromotionInfoRowItem> _promotions;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformOperationTask"/> class.
        /// </summary>
        /// <param name="ownerView">The owner view.</param>
        /// <param name="operationService">The operation service.</param>
        /// <param name="operation">The operation.</param>
        /// <param name="addNewMode">If set to <c>true</c> [add new mode].</param>
        /// <param name="mainHeader">The main UHeader</param>
        /// <param name="retailHeader">The retail UHeader.</param>
        /// <param name="discounts">Discounts list.</param>
        /// <param name="derogation">Derogation.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), SuppressMessage("Microsoft.Usage", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public PerformOperationTask(IPresentationView ownerView, IOperationService operationService, Operation operation, bool addNewMode, UHeader mainHeader, UHeader retailHeader, IList<DiscountInfo> discounts, Derogation derogation)
            : base(ownerView, operationService) {
            // Operation and both headers are assigned before the discount loop because the loop
            // may evaluate Permissions, and its getter reads Operation and CurrentHeader.
            Operation = operation;

            AddNewMode = addNewMode;

            _mainHeader = mainHeader;
            _retailHeader = retailHeader;
            _derogation = derogation;

            // Two bindable lists: one for header-wide discounts and one for product-level
            // discounts.
            BindingList<DiscountInfoRowItem> globalList = new BindingList<DiscountInfoRowItem>();
            BindingList<DiscountInfoRowItem> lineList = new BindingList<DiscountInfoRowItem>();
            // discounts must not be null, because it is enumerated directly. A discount that needs
            // derogation is kept only when AllowDiscountsDerogation is true. Because of the
            // short-circuit, the first such discount is what first builds and caches Permissions.
            // Each discount kept goes to the global list or the line list according to IsGlobal.
            foreach (DiscountInfo discount in discounts) {
                if (!discount.NeedsDerogation || Permissions.AllowDiscountsDerogation) {
                    DiscountInfoRowItem item = new DiscountInfoRowItem(discount);
                    if (item.IsGlobal) {
                        globalList.Add(item);
                    }
                    else {
                        lineList.Add(item);
                    }
                }
            }

            // Wrapping the lists in business collections lets later code filter them, mark usage
            // and bind them to views.
            _globalDiscounts = new BusinessObjectCollection<DiscountInfoRowItem>(globalList);
            _lineDiscounts = new BusinessObjectCollection<DiscountInfoRowItem>(lineList);
        }
        #endregion Constructors

        #region BaseOperationTask Overrides

        /// <summary>
        /// Executes this task.
        /// </summary>
        /// <returns></returns>
        public override Task<bool> ExecuteAsync() {
            // No work happens here; the task reports success at once, and its behaviour is in the
            // public methods below.
            return Task.FromResult(true);
        }

        #endregion BaseOperationTask Overrides

        /// <summary>
        /// Sets the view.
        /// </summary>
        /// <param name="view">The view.</param>
        public void SetCurrentView(IPresentationView view) {
            // Every later warning, question and child dialog is shown through View, so replacing
            // it moves those dialogs to the new screen.
            View = view;
        }

        #region Public Properties


        /// <summary>
        /// Gets the type of operation.
        /// </summary>
        /// <value>The type of operation.</value>
        public Operation Operation { get; }


        /// <summary>
        /// Gets a value indicating whether presenter is in add new item mode.
        /// </summary>
        /// <value><c>true</c> if presenter is in add new item mode; otherwise, <c>false</c>.</value>
        /// <remarks>Override to add custom behavior at the time the <b>BusinessObject</b> property is set.</remarks>
        protected bool AddNewMode { get; }


        /// <summary>
        /// Gets the operation permissions.
        /// </summary>
        /// <value>
        /// The operation permissions.
        /// </value>
        public OperationPermissions Permissions {
            // Built once, then cached. Discounts apply to every operation except returns, and to
            // returns only when ApplyDiscountsOnReturns is set. Promotions show only outside
            // returns, when a header exists and the feature is licensed. Damaged quantities show
            // only on returns. Sales are stock-based, and orders are stock-based only with
            // OrderBasedOnStock. Both derogations need an order whose visit customer the service
            // allows. Discount derogation also needs OrderDerogation mode After; payment term
            // derogation needs PaymentTermDerogation.
            get {
                return _permissions ?? (_permissions = new OperationPermissions {
                    ShouldApplyDiscounts = Operation != Operation.Return || ApplicationContext.Current.GetSetting<bool>("ApplyDiscountsOnReturns"),
                    ShouldDisplayPromotions = (Operation != Operation.Return) && (CurrentHeader != null && IsFeatureLicensed(SalesModule.PromotionsFeature)),
                    ShouldDisplayDamagedQuantities = Operation == Operation.Return,
                    IsOperationBasedOnStock = Operation == Operation.Sale ||
                        (Operation == Operation.Order && ApplicationContext.Current.GetSetting<bool>("OrderBasedOnStock")),
                    AllowDiscountsDerogation = Operation == Operation.Order &&
                        _operationService.CanDerogateOrder(ApplicationContext.Current.CurrentVisit.Customer) &&
                        ApplicationContext.Current.GetSetting<OrderDerogationMode>("OrderDerogation") == OrderDerogationMode.After,
                    AllowPaymentTermDerogation = Operation == Operation.Order &&
                        _operationService.CanDerogateOrder(ApplicationContext.Current.CurrentVisit.Customer) &&
                        ApplicationContext.Current.GetSetting<bool>("PaymentTermDerogation")
                });
            }
        }


        /// <summary>
        /// Gets the product.
        /// </summary>
        /// <param name="productID">The product ID.</param>
        /// <returns></returns>
        public UProduct GetUProduct(int productID) {
            // If the product already has a line, that line's product is returned, so the caller
            // sees its edited quantities and discounts rather than a fresh load.
            UDetail detail = CurrentHeader.Details.GetByProductID(productID);
            if (detail != null) {
                return detail.Product;
            }

            // For a freshly loaded product, customer stock is -1 when no survey matches or surveys
            // are not loaded. UpdateCustomerStock creates new surveys only for values of 0 or
            // more, so -1 produces none.
            UProduct product = UProduct.GetByID(productID);

            if (product != null) {
                product.CustomerStock = GetCustomerStock(productID) ?? -1;
                // Starts the product with the price-list discount of the line discounts that are
                // currently used, one value per header that exists.
                SetInitialDiscountsPercent(product);
            }

            return product;
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Serial number check handed to the series dialog. It returns false when any line of the
        /// current header with series already holds the number. Otherwise it asks the sale manager
        /// whether the number is unique for this operation type.
        /// </summary>
        private bool ValidateSerialNumber(string serialNumber) {
            foreach (UDetail detail in CurrentHeader.Details) {
                if (detail.Product.HasSeries && detail.Product.SerialNumbers.Contains(serialNumber)) {
                    return false;
                }
            }

            return _operationService.SaleManager.IsUniqueSerialNumber(serialNumber, this.Operation);
        }

        /// <summary>
        /// Quantity check handed to the series dialog. Only sales go through full quantity
        /// validation; other operations get the proposed value back unchanged.
        /// </summary>
        private async Task<ValidatedValue> ValidateQuantityAsync(UProductRowItem productItem, object proposedValue) {
            if (Operation == Operation.Sale) {
                return await ValidateProductProposedValue(productItem, "Quantity", proposedValue);
            }

            return new ValidatedValue(proposedValue);
        }

        /// <summary>
        /// Validates the product property's proposed value.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="proposedValue">The proposed value.</param>
        /// <returns></returns>
        public async Task<ValidatedValue> ValidateProductProposedValue(UProductRowItem productItem, string propertyName, object proposedValue) {
            // Only the quantity properties and CurrencyPrice have rules; any other property name
            // returns the proposed value unchanged. The value is converted through TypeHelper and
            // then Convert.ToDecimal before it is checked.
            switch (propertyName) {
                case "Quantity":
                case "RetailQuantity":
                    decimal proposedQuantity = Convert.ToDecimal(TypeHelper.ConvertValue(proposedValue, typeof(decimal)));
                    // RetailQuantity takes the same path with isRetail set, which changes which
                    // quantity the stock check uses.
                    return await ValidateProductQuantityAsync(productItem, proposedQuantity, propertyName == "RetailQuantity");
                case "CurrencyPrice":
                    decimal proposedCurrencyPrice = Convert.ToDecimal(TypeHelper.ConvertValue(proposedValue, typeof(decimal)));
                    return await ValidateProductCurrencyPriceAsync(productItem, proposedCurrencyPrice);
                default:
                    return new ValidatedValue(proposedValue);
            }
        }

        /// <summary>
        /// Validates the product CurrencyPrice property's proposed value.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <param name="proposedCurrencyPrice">The proposed currency price.</param>
        /// <returns></returns>
        private async Task<ValidatedValue> ValidateProductCurrencyPriceAsync(UProductRowItem productItem, decimal proposedCurrencyPrice) {
            // The price is rounded to the currency's precision before any comparison, and the
            // rounded value is what the result carries back.
            proposedCurrencyPrice = MathHelper.Round(proposedCurrencyPrice, productItem.BusinessObject.Currency.Precision);
            ValidatedValue result = new ValidatedValue(proposedCurrencyPrice);

            UDetail detail = GetUDetail(CurrentHeader, productItem);
            // The price of a line that carries a promotion cannot be changed. This is rejected
            // with a warning at every PriceValidationLevel.
            if (detail != null && detail.HasPromotion) {
                await View.ShowWarningAsync(Resources.Operations_CurrencyPriceWithPromotion);

                result.IsValid = false;
            }
            else if (proposedCurrencyPrice < productItem.BusinessObject.CurrencyMinPrice) {
                PriceValidationLevel priceValidationLevel = ApplicationContext.Current.GetSetting<PriceValidationLevel>("PriceValidationLevel");

                if (priceValidationLevel == PriceValidationLevel.Warning) {
                    result.Message = Resources.Operations_CurrencyPriceValidation;
                    // At Warning level the price is accepted. The popup appears only while both
                    // quantities of the row are zero; otherwise only the message travels back in
                    // the result.
                    if (productItem.Quantity == decimal.Zero && productItem.RetailQuantity == decimal.Zero) {
                        await View.ShowWarningAsync(result.Message);
                    }
                }
                else if (priceValidationLevel == PriceValidationLevel.Error) {
                    // At Error level the price is rejected after a warning, and the caller keeps
                    // the old value.
                    await View.ShowWarningAsync(Resources.Operations_CurrencyPriceValidation);

                    result.IsValid = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Validates the product Quantity or RetailQuantity property's proposed value.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <param name="proposedQuantity">The proposed quantity.</param>
        /// <param name="isRetail">if set to <c>true</c> property is RetailQuantity.</param>
        /// <returns></returns>
        private async Task<ValidatedValue> ValidateProductQuantityAsync(UProductRowItem productItem, decimal proposedQuantity, bool isRetail) {
            // This validation corrects the value rather than rejecting it. Each check may replace
            // proposedQuantity, and message keeps the last warning shown. IsValid is not changed
            // anywhere in this method.
            ValidatedValue result = new ValidatedValue(proposedQuantity);
            string message = null;

            // A missing exchange rate forces the quantity to 0. The later checks still run on 0,
            // and the minimum-quantity check leaves 0 alone.
            if (productItem.BusinessObject.ExchangeRate == decimal.Zero) {
                message = Resources.Operations_MissingExchangeRate;
                await View.ShowWarningAsync(message);
                proposedQuantity = 0;
            }

            UDetail detail = GetUDetail(CurrentHeader, productItem);
            // A line used by a promotion cannot drop below the quantity the promotion consumes.
            // For example, if the promotion uses 5 and the user enters 3, the quantity becomes 5.
            if (detail != null && detail.HasPromotion) {
                decimal appliedPromotionQuantity = detail.GetAppliedPromotionQuantity();
                if (proposedQuantity < appliedPromotionQuantity) {
                    proposedQuantity = appliedPromotionQuantity;
                    message = Resources.Operations_PromotionQuantityValidation;
                    await View.ShowWarningAsync(message);
                }
            }

            // The product clamps the quantity to stock and reports two flags. The counter flag is
            // checked first and reuses the promotion message; the stock flag shows the stock
            // message.
            if (Permissions.IsOperationBasedOnStock) {
                proposedQuantity = productItem.BusinessObject.GetQuantityBasedOnStock(proposedQuantity, isRetail, out bool stockExceeded, out bool counterExceeded);
                if (counterExceeded) {
                    message = Resources.Operations_PromotionQuantityValidation;
                    await View.ShowWarningAsync(message);
                }
                else if (stockExceeded) {
                    message = Resources.Operations_QuantityStockValidation;
                    await View.ShowWarningAsync(message);
                }
            }

            // Every operation except returns enforces the product's minimum quantity. With a
            // minimum of 6: 4 becomes 6, 8 stays 8, and 0 stays 0, so a line can still be cleared.
            if (this.Operation != Operation.Return) {
                decimal basicMinQuantity = productItem.BusinessObject.MinQuantity;
                if (proposedQuantity > 0 && proposedQuantity < basicMinQuantity) {
                    proposedQuantity = basicMinQuantity;
                    message = string.Format(Resources.Operations_MinQuantityValidation, productItem.FormattedBasicMinQuantity);
                    await View.ShowWarningAsync(message);
                }
            }

            // The corrected value and the last message go back together, so the grid can show what
            // was changed and why.
            result.Value = proposedQuantity;
            result.Message = message;
            return result;
        }

        /// <summary>
        /// Saves the product currency price.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        public async Task SaveProductCurrencyPriceAsync(UProductRowItem productItem) {
            // Save the new currency price.
            UProduct.Save(productItem.BusinessObject, new[] { "CurrencyPrice", "CustomListID" });

            // The price affects lines in both grids, so both headers are updated and recalculated.
            await UpdateUDetailsAsync(productItem.BusinessObject, true);
        }

        /// <summary>
        /// Determines whether product currency price is valid.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <returns>
        ///   <c>true</c> if product currency price is valid; otherwise, <c>false</c>.
        /// </returns>
        public bool IsProductCurrencyPriceValid(UProductRowItem productItem) {
            // At level None every price is valid. Otherwise both the entered price and the
            // discounted price must reach the minimum. For example, minimum 10, price 12 and
            // discounted price 9 gives false.
            return ApplicationContext.Current.GetSetting<PriceValidationLevel>("PriceValidationLevel") == PriceValidationLevel.None ||
                (productItem.BusinessObject.CurrencyMinPrice <= productItem.CurrencyPrice && productItem.BusinessObject.CurrencyMinPrice <= productItem.BusinessObject.DiscountedCurrencyPrice);
        }

        /// <summary>
        /// Determines whether product quantity can be edited.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <param name="isRetail">if set to <c>true</c> product quantity is retail.</param>
        /// <returns>
        ///   <c>true</c> if product quantity can be edited; otherwise, <c>false</c>.
        /// </returns>
        public bool CanEditProductQuantity(UProductRowItem productItem, bool isRetail) {
            // The permission that applies depends on the grid: retail edits need
            // CanEditRetailQuantities, main edits need CanEditMainQuantities.
            if (isRetail ? !Permissions.CanEditRetailQuantities : !Permissions.CanEditMainQuantities) {
                return false;
            }

            // The row also needs the default currency or a positive exchange rate. At Error level
            // it must have a valid price as well, so invalid prices block quantity entry.
            return (productItem.IsUsingDefaultCurrency() || productItem.BusinessObject.ExchangeRate > decimal.Zero) &&
                (ApplicationContext.Current.GetSetting<PriceValidationLevel>("PriceValidationLevel") != PriceValidationLevel.Error || IsProductCurrencyPriceValid(productItem));
        }

        /// <summary>
        /// Determines whether product quantity that is damaged can be edited.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <returns>
        ///   <c>true</c> if product quantity that is damaged can be edited; otherwise, <c>false</c>.
        /// </returns>
        public bool CanEditProductDamaged(UProductRowItem productItem) {
            // Damaged quantities sit on the main grid, so they follow the rule for main
            // quantities.
            return CanEditProductQuantity(productItem, false);
        }

        /// <summary>
        /// Saves the product quantity.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <param name="isRetail">if set to <c>true</c> product item is from retail grid.</param>
        public async Task SaveProductQuantityAsync(UProductRowItem productItem, bool isRetail) {
            // Retail edits touch only the retail quantity and the retail header; the damaged rule
            // applies only to the main grid.
            if (isRetail) {
                // Save the retail quantity.
                UProduct.Save(productItem.BusinessObject, "RetailQuantity");

                await UpdateUDetailAsync(_retailHeader, productItem.BusinessObject, true);
            }
            else {
                List<string> properties = new List<string> { "Quantity" };

                // Damaged may not exceed the quantity. For example, quantity 3 and damaged 5 gives
                // damaged 3. Change notifications are off while Damaged is corrected, so the row
                // raises no event for it, and Damaged is then added to the saved properties.
                if (productItem.Damaged > productItem.Quantity) {
                    productItem.SuppressChangeNotifications = true;
                    productItem.Damaged = productItem.Quantity;
                    productItem.SuppressChangeNotifications = false;

                    properties.Add("Damaged");
                }

                // Save the quantity.
                UProduct.Save(productItem.BusinessObject, properties.ToArray());

                // The main header gets the product and a full recalculation.
                await UpdateUDetailAsync(_mainHeader, productItem.BusinessObject, true);
            }
        }

        /// <summary>
        /// Saves the product quantity.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <param name="proposedQuantity">The proposed quantity.</param>
        /// <param name="isRetail">if set to <c>true</c> product item is from retail grid.</param>
        /// <param name="calculate">If set to <c>true</c>; product is recalculated and promotions are updated.</param>
        public async Task<ValidatedValue> SaveProductQuantityAsync(UProductRowItem productItem, decimal proposedQuantity, bool isRetail, bool calculate) {
            // The value is validated first. The corrected value is then written to the row, saved
            // and pushed into the header. Value is read back from the row afterwards, so the
            // caller gets what the row finally holds.
            ValidatedValue result = await ValidateProductQuantityAsync(productItem, proposedQuantity, isRetail);
            if (result.IsValid) {
                if (isRetail) {
                    productItem.RetailQuantity = Convert.ToDecimal(result.Value);

                    // Save the retail quantity.
                    UProduct.Save(productItem.BusinessObject, "RetailQuantity");

                    // With calculate set to false the header only takes the new quantity; callers
                    // that save several values use this to recalculate once at the end.
                    await UpdateUDetailAsync(_retailHeader, productItem.BusinessObject, calculate);
                    result.Value = productItem.RetailQuantity;
                }
                else {
                    List<string> properties = new List<string> { "Quantity" };

                    productItem.Quantity = Convert.ToDecimal(result.Value);

                    // The same rule as the other overload: Damaged is cut down to the new quantity
                    // and saved with it.
                    if (productItem.Damaged > productItem.Quantity) {
                        productItem.SuppressChangeNotifications = true;
                        productItem.Damaged = productItem.Quantity;
                        productItem.SuppressChangeNotifications = false;

                        properties.Add("Damaged");
                    }

                    // Save the quantity.
                    UProduct.Save(productItem.BusinessObject, properties.ToArray());

                    await UpdateUDetailAsync(_mainHeader, productItem.BusinessObject, calculate);
                    result.Value = productItem.Quantity;
                }
            }

            return result;
        }

        /// <summary>
        /// Saves the product damaged quantity.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <param name="proposedDamaged">The proposed damaged quantity.</param>
        public async Task SaveProductDamagedAsync(UProductRowItem productItem, decimal proposedDamaged) {
            // This is the opposite rule: the quantity is raised to at least the damaged amount.
            // For example, damaged 4 and quantity 2 gives quantity 4, and both are saved.
            List<string> properties = new List<string> { "Damaged" };

            productItem.Damaged = proposedDamaged;

            if (productItem.Quantity < productItem.Damaged) {
                productItem.SuppressChangeNotifications = true;
                productItem.Quantity = productItem.Damaged;
                productItem.SuppressChangeNotifications = false;

                properties.Add("Quantity");
            }

            // Save the quantity.
            UProduct.Save(productItem.BusinessObject, properties.ToArray());

            // Damaged quantities belong to the main grid, so only the main header is recalculated.
            await UpdateUDetailAsync(_mainHeader, productItem.BusinessObject, true);
        }

        /// <summary>
        /// Saves the product unit of measure.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        public async Task SaveProductMeasureUnitAsync(UProductRowItem productItem) {
            // Save the measure unit ID.
            UProduct.Save(productItem.BusinessObject, new[] { "MeasureUnitID" });

            // A different unit can change the minimum quantity and the stock limit, so each
            // existing quantity is validated again. A quantity is saved only if the check
            // corrected it, and that save skips recalculation; the call at the end recalculates
            // both headers once.
            if (_mainHeader != null) {
                ValidatedValue validationResult = await ValidateProductQuantityAsync(productItem, productItem.Quantity, false);
                if (productItem.Quantity != Convert.ToDecimal(validationResult.Value)) {
                    await SaveProductQuantityAsync(productItem, Convert.ToDecimal(validationResult.Value), false, false);
                }
            }

            if (_retailHeader != null) {
                ValidatedValue validationResult = await ValidateProductQuantityAsync(productItem, productItem.RetailQuantity, true);
                if (productItem.RetailQuantity != Convert.ToDecimal(validationResult.Value)) {
                    await SaveProductQuantityAsync(productItem, Convert.ToDecimal(validationResult.Value), true, false);
                }
            }

            await UpdateUDetailsAsync(productItem.BusinessObject, true);
        }

        /// <summary>
        /// Saves the product comment.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <param name="isRetail">if set to <c>true</c> comment is from retail.</param>
        public async Task SaveProductCommentAsync(UProductRowItem productItem, bool isRetail) {
            // Save the comment.
            UProduct.Save(productItem.BusinessObject, new[] { isRetail ? "RetailComment" : "Comment" });

            // Comments do not affect totals, so both headers take the product without
            // recalculating.
            await UpdateUDetailsAsync(productItem.BusinessObject, false);
        }

        /// <summary>
        /// Determines whether product has valid price.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <returns>
        ///   <c>true</c> if product has valid price; otherwise, <c>false</c>.
        /// </returns>
        public bool HasValidPrice(UProductRowItem productItem) {
            // Compares only the entered price with the minimum; IsProductCurrencyPriceValid also
            // checks the discounted price.
            return ApplicationContext.Current.GetSetting<PriceValidationLevel>("PriceValidationLevel") == PriceValidationLevel.None ||
                productItem.CurrencyPrice >= productItem.BusinessObject.CurrencyMinPrice;
        }

        /// <summary>
        /// Determines whether product has batches.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <returns>
        ///   <c>true</c> if product has batches; otherwise, <c>false</c>.
        /// </returns>
        public bool HasBatches(UProductRowItem productItem) {
            // Orders never use batches. For other operations, a missing employee stock makes the
            // lifted comparison null > 0, which is false.
            if (Operation == Operation.Order) {
                return false;
            }

            EmployeeStock stock = productItem.BusinessObject.EmployeeStock;
            return stock?.Batches.Count > 0;
        }

        /// <summary>
        /// Determines whether product batches should be edited.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <returns>
        ///   <c>true</c> if product batches should be edited; otherwise, <c>false</c>.
        /// </returns>
        public bool ShouldEditBatches(UProductRowItem productItem) {
            if (HasBatches(productItem)) {
                EmployeeStock stock = productItem.BusinessObject.EmployeeStock;

                // Batches need editing when the stock quantity is zero, or when the batch total
                // differs from the stock quantity or from the row quantity. For example, stock 10,
                // batches 6 + 4 and row quantity 8 gives true.
                if (stock.RQuantity == 0
                    || (stock.RQuantity != stock.Batches.Sum(b => b.RQuantity)
                        || stock.Batches.Sum(b => b.RQuantity) != productItem.Quantity)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Edits product batches.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        public async Task EditBatchesAsync(UProductRowItem productItem) {
            if (!HasBatches(productItem)) {
                return;
            }

            // The using block disposes the batch dialog whichever way it closes.
            using (IProductBatchesView batchesView = GetView<IProductBatchesView>()) {
                // Setup the editing mode.
                bool ret = (Operation == Operation.Return);
                batchesView.EditMode = ret ? BatchEditMode.Return : BatchEditMode.Sale;
                batchesView.ShowDamagedQuantity = ret;
                batchesView.ShowAvailableQuantity = !ret;
                batchesView.Options = StockUnloadOptions.OnlyReturns | StockUnloadOptions.WithoutReturns;

                // Consider promotions with bonuses on the same product.
                UDetail uDetail = CurrentHeader.Details.FirstOrDefault(d => d.Product.Equals(productItem.BusinessObject));
                // Quantities consumed by a promotion set the lowest quantity allowed in the
                // dialog. When that amount is above zero, Cancel is not offered.
                decimal? promotionQuantity = uDetail?.GetAppliedPromotionQuantity();
                batchesView.MinRQuantity = promotionQuantity;

                ((ProductBatchesPresenter)batchesView.Presenter).SetStockItem(productItem.BusinessObject.EmployeeStock.DeepClone(), productItem.MeasureUnitID);
                await View.DisplayPresentationViewAsync(batchesView,
                    promotionQuantity != null && promotionQuantity.Value > 0 ? PredefinedButtons.Save : (PredefinedButtons.Save | PredefinedButtons.Cancel));

                // Check if edited stock was saved.
                if (batchesView.SavingResult == ViewResult.Yes) {
                    // The edited stock replaces the row's stock, and the discount list is
                    // refreshed for the product. The quantity is saved without recalculating; the
                    // damaged save that follows recalculates the main header once with both values
                    // in place.
                    EmployeeStock editedStock = ((ProductBatchesPresenter)batchesView.Presenter).StockItem as EmployeeStock;
                    productItem.BusinessObject.EmployeeStock = editedStock;

                    RefreshLineDiscounts(productItem);

                    // Save the changed quantities.
                    await SaveProductQuantityAsync(productItem, editedStock.RQuantity, false, false);
                    await SaveProductDamagedAsync(productItem, editedStock.RDamaged);
                }
            }
        }


        /// <summary>
        /// Determines whether product has series.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <returns>
        ///   <c>true</c> if product has series; otherwise, <c>false</c>.
        /// </returns>
        public bool HasSeries(UProductRowItem productItem) {
            // Orders never handle serial numbers; other operations follow the row's own flag.
            return Operation != Operation.Order && productItem.HasSeries;
        }

        /// <summary>
        /// Edits product series.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        public async Task EditProductSeriesAsync(UProductRowItem productItem) {
            // This checks only the row flag, not the operation, so callers decide whether to offer
            // the dialog.
            if (!productItem.HasSeries) {
                return;
            }

            using (IProductSeriesView seriesView = GetView<IProductSeriesView>()) {
                ProductSeriesPresenter presenter = (ProductSeriesPresenter)seriesView.Presenter;
                // The presenter is also told whether the product has no batches, and both
                // validators from this task are attached before the dialog opens.
                presenter.SetProductDataSource(productItem, !HasBatches(productItem));
                presenter.SerialNumberValidator = ValidateSerialNumber;
                presenter.QuantityValidator = ValidateQuantityAsync;

                await View.DisplayPresentationViewAsync(seriesView, (PredefinedButtons.Save | PredefinedButtons.Cancel));

                // Check if edited product series were confirmed.
                if (seriesView.SavingResult == ViewResult.Yes) {
                    // On save, the serial numbers are replaced as a whole. The dialog's quantity
                    // is then saved with full recalculation.
                    List<string> editedList = ((ProductSeriesPresenter)seriesView.Presenter).GetSerialNumbers();

                    productItem.BusinessObject.SerialNumbers.Clear();
                    productItem.BusinessObject.SerialNumbers.AddRange(editedList);

                    int quantity = ((ProductSeriesPresenter)seriesView.Presenter).Quantity;
                    await SaveProductQuantityAsync(productItem, quantity, false, true);
                }
            }
        }

        /// <summary>
        /// Gets the product discount.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        /// <param name="isRetail">if set to <c>true</c> [is retail].</param>
        /// <returns></returns>
        public decimal? GetProductDiscount(UProductRowItem productItem, bool isRetail) {
            // Returns null when the product has no line in the chosen header.
            UDetail detail = GetUDetail((isRetail ? _retailHeader : _mainHeader), productItem);
            return detail?.Discount;
        }


        /// <summary>
        /// Shows the product image.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        public async Task ShowProductImageAsync(UProductRowItem productItem) {
            using (IEditPictureView pictureView = GetView<IEditPictureView>()) {
                // The product's own picture info and storage are passed to the dialog, with no
                // extra context.
                pictureView.PictureContextInfo = null;
                pictureView.PictureItem = new PictureInfoRowItem(productItem.BusinessObject.GetPictureInfo());
                pictureView.StorageOptions = productItem.BusinessObject.GetPictureStorage();

                await View.DisplayPresentationViewAsync(pictureView);
            }
        }

        /// <summary>
        /// Shows the product history.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        public async Task ShowProductHistoryAsync(UProductRowItem productItem) {
            using (IProductHistoryView productHistoryView = GetView<IProductHistoryView>()) {
                // The history dialog is opened for the current header's customer and the row's
                // product.
                productHistoryView.CustomerID = CurrentHeader.CustomerID;
                productHistoryView.ProductID = productItem.ID;

                await View.DisplayPresentationViewAsync(productHistoryView);
            }
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Main header first, retail header as fallback. It is null only when both are null, and
        /// most callers dereference it.
        /// </summary>
        protected UHeader CurrentHeader => _mainHeader ?? _retailHeader;

        internal UHeader CreateCurrentHeaderClone() {
            // Gives a deep copy that callers can edit freely; UpdateCurrentHeaderFrom later copies
            // the result back.
            return CurrentHeader.DeepClone();
        }

        /// <summary>
        /// Replaces every line of the current header with the lines of the working copy. It returns
        /// the non-POSM products whose stock still has to be cached.
        /// </summary>
        public IList<UProduct> UpdateCurrentHeaderFrom(UHeader workingHeader) {
            // Start with a clean slate
            CurrentHeader.Reset(false);

            // The products to be cached separately
            IList<UProduct> cachedProducts = new List<UProduct>();

            // The depot's default management unit is looked up once; DepotInfo.GetByID must return
            // a depot for the header's DepotID.
            int? defaultManagementUnitID = DepotInfo.GetByID(this.CurrentHeader.DepotID).ManagementUnitID;
            foreach (UDetail detail in workingHeader.Details) {
                // On orders, a POSM product without a management unit takes the unit and VAT from
                // its price info. If there is none, it takes the depot's unit with the
                // RecommendedVAT setting. If neither exists the method throws, leaving the header
                // reset and only partly filled.
                if (Operation == Operation.Order && detail.Product.IsPOSM && !detail.Product.HasManagementUnit) {
                    ProductPriceInfo priceInfo = ProductPriceInfo.GetByProductID(detail.ProductID, this.CurrentHeader.DepotID);
                    if (priceInfo != null) {
                        detail.SetManagementUnit(priceInfo.ManagementUnitID, priceInfo.VAT);
                    }
                    else if (defaultManagementUnitID.HasValue) {
                        detail.SetManagementUnit(defaultManagementUnitID.Value,
                            ApplicationContext.Current.GetSetting<decimal>("RecommendedVAT"));
                    }
                    else {
                        throw new BugCheckException($"Current depot (DepotID = {this.CurrentHeader.DepotID}) doesn't have a management unit that should be set on POSM products !");
                    }
                }

                // Lazy properties are loaded and the line is marked Added before it moves into the
                // current header, so it is stored as a new line.
                detail.LoadLazyProperties();

                detail.SetAdded();
                CurrentHeader.Details.Add(detail);

                // POSM products doesn't requires management stock synchronization
                if (!detail.Product.IsPOSM) {
                    cachedProducts.Add(detail.Product);
                }
            }

            return cachedProducts;
        }

        /// <summary>
        /// Pushes the row's product into both headers and refreshes them, without price checks or
        /// discount recalculation.
        /// </summary>
        public void RefreshUHeaders(UProductRowItem productItem) {
            if (_mainHeader != null) {
                _mainHeader.Update(productItem.BusinessObject);
                _mainHeader.Refresh();
            }

            if (_retailHeader != null) {
                _retailHeader.Update(productItem.BusinessObject);
                _retailHeader.Refresh();
            }
        }

        /// <summary>
        /// Resets both headers in the same way, each only if it exists.
        /// </summary>
        public void ResetUHeaders() {
            _mainHeader?.Reset(true);
            _retailHeader?.Reset(true);
        }

        /// <summary>
        /// Generates UHeaders from a bunch of products
        /// </summary>
        /// <param name="products">The products used for generating UHeaders</param>
        /// <param name="saveCustomerStock"></param>
        /// <returns></returns>
        public async Task GenerateUHeadersAsync(IList<UProduct> products, bool saveCustomerStock) {
            // Quantities are saved and currency prices are not. A header is updated only when some
            // product has a quantity for it, so an all-zero list leaves that header unchanged.
            await SaveProductsAsync(products, true, false);

            if (_mainHeader != null) {
                if (products.Any(p => p.Quantity > 0)) {
                    await UpdateUDetailsAsync(_mainHeader, products, true);
                }
            }

            if (_retailHeader != null) {
                if (products.Any(p => p.RetailQuantity > 0)) {
                    await UpdateUDetailsAsync(_retailHeader, products, true);
                }
            }

            // Stores the discount usage of every product that has a quantity, so later calls
            // restore it.
            UpdateUsedLineDiscountsCache(products);

            // Surveys are written only when the caller asks and surveys are loaded. Each product
            // is updated in memory, then all are saved in one call, and AcceptChanges marks the
            // collection as clean.
            if (saveCustomerStock && _stockSurveys != null) {
                foreach (UProduct product in products) {
                    UpdateCustomerStock(product, false);
                }

                _operationService.SurveyManager.SaveStockSurveys(_stockSurveys);
                _stockSurveys.AcceptChanges();
            }
        }

        /// <summary>
        /// A null row item gives a null line instead of throwing.
        /// </summary>
        private static UDetail GetUDetail(UHeader header, UProductRowItem productItem) {
            if (productItem == null) {
                return null;
            }

            return GetUDetail(header, productItem.ID);
        }

        /// <summary>
        /// Line lookup by product ID; returns null when the header has no line for the product.
        /// </summary>
        private static UDetail GetUDetail(UHeader header, int productID) {
            return header.Details.GetByProductID(productID);
        }

        /// <summary>
        /// Applies the same single-product update to each header that exists.
        /// </summary>
        private async Task UpdateUDetailsAsync(UProduct product, bool calculate) {
            if (_mainHeader != null) {
                await UpdateUDetailAsync(_mainHeader, product, calculate);
            }

            if (_retailHeader != null) {
                await UpdateUDetailAsync(_retailHeader, product, calculate);
            }
        }

        private async Task UpdateUDetailsAsync(UHeader header, IList<UProduct> products, bool calculate) {
            // The caller's suppression flag is saved and restored at the end, so a caller that
            // already suppressed notifications keeps that state.
            bool suppress = header.SuppressChangeNotifications;
            header.SuppressChangeNotifications = true;

            // Every product is pushed in first, followed by one Refresh, so the header recomputes
            // once rather than once per product.
            foreach (UProduct product in products) {
                header.Update(product);
            }

            header.Refresh();

            if (calculate) {
                // Lines whose product has no exchange rate get one warning and are all reset.
                // ToList is needed because resetting changes Details while it is being read.
                if (header.Details.Any(d => d.Product.ExchangeRate == decimal.Zero)) {
                    await View.ShowWarningAsync(Resources.Operations_MissingExchangeRate);

                    foreach (UDetail detail in header.Details.Where(d => d.Product.ExchangeRate == decimal.Zero).ToList()) {
                        header.Reset(detail, true);
                    }
                }

                // Apply price validation
                PriceValidationLevel priceValidationLevel = ApplicationContext.Current.GetSetting<PriceValidationLevel>("PriceValidationLevel");
                // Lines below the minimum price are reset only at Error level. Warning and Error
                // each show a single message for the whole header.
                if (priceValidationLevel != PriceValidationLevel.None) {
                    if (header.Details.Any(d => !d.ValidateCurrencyPrice())) {
                        if (priceValidationLevel == PriceValidationLevel.Error) {
                            foreach (UDetail detail in header.Details.Where(d => !d.ValidateCurrencyPrice()).ToList()) {
                                header.Reset(detail, true);
                            }
                        }

                        await View.ShowWarningAsync(priceValidationLevel == PriceValidationLevel.Warning
                                          ? Resources.Operations_ProductPriceValidationWarning
                                          : Resources.Operations_ProductPriceValidationError);
                    }
                }

                // defaultUsage is true, so each discount's default usage is set before the
                // discounts are applied again.
                await ApplyDiscountsAsync(header, true);
            }

            header.SuppressChangeNotifications = suppress;
        }

        private async Task UpdateUDetailAsync(UHeader header, UProduct product, bool calculate) {
            // The product is pushed in and the header refreshed first; the steps below recalculate
            // only when calculate is set.
            header.Update(product);
            header.Refresh();

            if (calculate) {
                UDetail currentDetail = header.Details.FirstOrDefault(d => d.Product.Equals(product));
                // A line with no exchange rate is reset and currentDetail is cleared. Promotions
                // and discounts below then run with no line for this product.
                if (currentDetail != null && currentDetail.Product.ExchangeRate == decimal.Zero) {
                    await View.ShowWarningAsync(Resources.Operations_MissingExchangeRate);

                    header.Reset(currentDetail, true);
                    currentDetail = null;
                }

                // Apply price validation
                PriceValidationLevel priceValidationLevel = ApplicationContext.Current.GetSetting<PriceValidationLevel>("PriceValidationLevel");
                // Warning level keeps the line with a message. Error level resets it and clears
                // currentDetail.
                if (priceValidationLevel != PriceValidationLevel.None && currentDetail != null && !currentDetail.ValidateCurrencyPrice()) {
                    if (priceValidationLevel == PriceValidationLevel.Error) {
                        header.Reset(currentDetail, true);
                        currentDetail = null;
                    }

                    await View.ShowWarningAsync(priceValidationLevel == PriceValidationLevel.Warning
                                      ? Resources.Operations_ProductPriceValidationWarning
                                      : Resources.Operations_ProductPriceValidationError);
                }

                // Promotion bonus data is refreshed only where promotions are shown, for the line
                // that survived the checks.
                if (Permissions.ShouldDisplayPromotions) {
                    UpdatePromotions(header, currentDetail);
                }

                // Apply discounts
                await ApplyDiscountsAsync(header, currentDetail, Permissions.ShouldApplyDiscounts, Permissions.ShouldApplyDiscounts);
            }
        }

        public async Task UpdateUDetailsAsync(IList<UProduct> products) {
            // Saves quantities and currency prices. It then reapplies discounts using the cached
            // usage (defaultUsage false) and merges into the cache only the discounts that were
            // actually applied.
            await SaveProductsAsync(products, true, true);

            //update line discount
            await ApplyDiscountsAsync(CurrentHeader, false);

            UpdateUsedLineDiscountsCache(products, true);
        }

        private async Task SaveProductsAsync(IList<UProduct> products, bool saveQuantities, bool saveCurrencyPrice) {
            // In stock-based operations, products over stock are adjusted first and one warning is
            // shown for all of them.
            if (Permissions.IsOperationBasedOnStock) {
                if (products.Any(p => p.IsStockExceeded)) {
                    foreach (UProduct product in products.Where(p => p.IsStockExceeded)) {
                        product.AdjustQuantitiesBasedOnStock();
                    }

                    await View.ShowWarningAsync(Resources.Operations_AdjustedQuantitiesOnStock);
                }
            }

            //
            // In any operation except return the quantity must satisfy min quantity,
            // if resulted quantity is not satisfying min quantity then recalculate it
            // to it's minimum allowed value
            //
            if (products.Any(p => p.IsMinQuantityUnavailable)) {
                // The Where clause is lazy and is evaluated again while the loop runs. Products
                // whose flag clears after adjustment are still visited because the loop reads each
                // item before adjusting it.
                IEnumerable<UProduct> minQuantityInvalidProducts = products.Where(p => p.IsMinQuantityUnavailable);

                foreach (UProduct product in minQuantityInvalidProducts) {
                    product.AdjustQuantitiesBasedOnMinQuantity(Permissions.IsOperationBasedOnStock);
                    // Each corrected product is recalculated on CurrentHeader on its own; the
                    // shared warning follows the loop.
                    await UpdateUDetailAsync(CurrentHeader, product, true);
                }

                await View.ShowWarningAsync(Resources.Operations_AdjustedQuantitiesOnMinQuantity);
            }

            // Products are persisted only after both corrections, so the stored quantities are the
            // adjusted ones.
            _operationService.ProductManager.SaveProducts(products, saveQuantities, saveCurrencyPrice);
        }

        #endregion Private Methods

        #region Line Discounts

        /// <summary>
        /// Gets the list of global discounts (or an empty list).
        /// </summary>
        /// <value>The global discounts.</value>
        public BusinessObjectCollection<DiscountInfoRowItem> GlobalDiscounts => _globalDiscounts;

        /// <summary>
        /// Gets the list of line (product) discounts (or an empty list).
        /// </summary>
        /// <value>The product discounts.</value>
        public BusinessObjectCollection<DiscountInfoRowItem> LineDiscounts => _lineDiscounts;

        /// <summary>
        /// Updates the discount usage async.
        /// </summary>
        /// <param name="discountItem">item holding discount</param>
        /// <param name="productItem">Product item.</param>
        /// <returns></returns>
        public async Task<bool> UpdateDiscountUsageAsync(DiscountInfoRowItem discountItem, UProductRowItem productItem) {
            // Confirmation is asked only when switching on a discount that needs derogation.
            // Answering No leaves the usage unchanged.
            if (!discountItem.Used && discountItem.NeedsDerogation) {
                // ASK FOR CONFIRMATION
                ViewResult result = await View.ShowYesNoQuestionAsync(Resources.Operations_DiscountDerogationConfirmation);
                if (result == ViewResult.No) {
                    return false;
                }
            }

            if (discountItem.IsGlobal) {
                // The helper may replace the collection. When it reports a change, global
                // discounts are applied to the header chosen by IsExtended. When it reports no
                // change, the method returns false.
                if (DiscountInfoRowItem.UpdateDiscountsUsage(discountItem, ref _globalDiscounts)) {
                    await ApplyGlobalDiscountsAsync(discountItem.IsExtended ? _retailHeader : _mainHeader);
                    return true;
                }

                return false;
            }

            if (productItem != null) {
                // A non-extended line discount cannot be switched on for a main line whose applied
                // promotion is exclusive. The user is notified and nothing changes.
                if (!discountItem.IsExtended && !discountItem.Used && _mainHeader != null) {
                    PromotionInfo appliedPromotion = GetUDetail(_mainHeader, productItem)?.GetAppliedPromotion();
                    if (appliedPromotion != null && appliedPromotion.IsExclusive) {
                        await View.ShowNotificationAsync(string.Format(Resources.Operations_ExclusivePromotionWarning, appliedPromotion.Name));
                        return false;
                    }
                }

                if (DiscountInfoRowItem.UpdateDiscountsUsage(discountItem, ref _lineDiscounts)) {
                    // After a usage change the product's cache entry is overwritten and its
                    // initial discount percents are recomputed.
                    UpdateUsedLineDiscountsCache(productItem.ID);

                    SetInitialDiscountsPercent(productItem.BusinessObject);

                    // hasRebate is passed as the globalDiscounts flag, so global discounts are
                    // applied again only when a line discount is a rebate. Line discounts are
                    // always applied again for the product's line.
                    bool hasRebate = _lineDiscounts.Count(d => d.IsRebate) > 0;

                    UHeader header = discountItem.IsExtended ? _retailHeader : _mainHeader;
                    UDetail detail = GetUDetail(header, productItem);
                    await ApplyDiscountsAsync(header, detail, hasRebate, true);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Modifies discount bonus value.
        /// </summary>
        /// <param name="discountItem">item holding discount</param>
        /// <param name="productItem">Product item.</param>
        /// <returns></returns>
        public async Task<bool> ModifyDiscountBonusAsync(DiscountInfoRowItem discountItem, UProductRowItem productItem) {
            bool isModified = false;
            // Stops when the bonus cannot be edited. Otherwise proposedBonus fills the input box,
            // and ValidateBonusValue supplies the helper text shown under it.
            if (discountItem.CanEditBonusValue(out string proposedBonus)) {
                ValidationResult result = discountItem.ValidateBonusValue(-1, Permissions.AllowDiscountsDerogation);

                InputDialogResult? dialogResult = null;
                // The combined percent-and-price dialog is used only when the view supports it,
                // the bonus is a percentage and EditBonusPercentWithDiscountedPrice is true (true
                // by default).
                if (View is IOperationProductView operationProductView &&
                    discountItem.BonusType == DiscountBonusType.Percent &&
                    ApplicationContext.Current.GetSetting<bool>("EditBonusPercentWithDiscountedPrice", true)) {
                    EditDiscountPriceConfig config = new EditDiscountPriceConfig {
                        TitleDialog = Resources.Discounts_EditBonus,
                        LabelDiscountPercent = Resources.Discounts_EnterBonusValue,
                        HelperTextDiscountPercent = result.Message,
                        ProposedPercent = proposedBonus,
                        LabelPrice = Resources.Discounts_EnterDiscountedPrice,
                        InitialPrice = productItem.CurrencyPrice,
                        CurrencyID = productItem.BusinessObject.CurrencyID
                    };

                    (decimal minPrice, decimal maxPrice, decimal? maxExceedPrice) = discountItem.GetBonusLimits(Permissions.AllowDiscountsDerogation);
                    // The bonus limits are turned into formatted discounted prices for the helper
                    // text. When a derogation ceiling exists, the text lists the derogation limit
                    // together with both normal limits.
                    string minPriceFormatted = config.FormatedDiscountedPrice(minPrice);
                    string maxPriceFormatted = config.FormatedDiscountedPrice(maxPrice);
                    string maxExceedPriceFormatted = maxExceedPrice == null ? null : config.FormatedDiscountedPrice((decimal)maxExceedPrice);

                    string validPriceLimitDialog = maxExceedPriceFormatted == null
                        ? string.Format(Resources.Discounts_InvalidDiscountedPriceLimits, maxPriceFormatted, minPriceFormatted)
                        : string.Format(Resources.Discounts_InvalidDiscountedPriceLimitsDerogation, maxExceedPriceFormatted, minPriceFormatted, maxPriceFormatted);

                    config.HelperTextPrice = validPriceLimitDialog;

                    dialogResult = await operationProductView.EditDiscountPercentWithPrice(config);
                }

                // The plain decimal input dialog is the fallback when the price dialog is not
                // offered or returns null.
                if (dialogResult == null) {
                    dialogResult = await View.ShowInputDialogAsync(new InputDialogOptions {
                        Title = Resources.Discounts_EditBonus,
                        Message = Resources.Discounts_EnterBonusValue,
                        HelperText = result.Message,
                        InputType = TextInputType.Decimal,
                        InputText = proposedBonus
                    });
                }

                if (dialogResult != null) {
                    // Only OK applies the value; any other result leaves the bonus and discounts
                    // as they were.
                    if (dialogResult.Value.DialogResult == ViewResult.OK) {
                        // Sets the new bonus with the derogation permission. Any warning it
                        // returns is shown as a notification, not as a rejection.
                        discountItem.SetEditedBonusValue(dialogResult.Value.InputText, Permissions.AllowDiscountsDerogation, out string wMessage);
                        if (!string.IsNullOrEmpty(wMessage)) {
                            await View.ShowNotificationAsync(wMessage);
                        }

                        // The edited discount is applied again in the same way as in
                        // UpdateDiscountUsageAsync: globals to the header chosen by IsExtended,
                        // and line discounts to the product's line.
                        if (discountItem.IsGlobal) {
                            await ApplyGlobalDiscountsAsync(discountItem.IsExtended ? _retailHeader : _mainHeader);
                        }
                        else {
                            bool hasRebate = _lineDiscounts.Count(d => d.IsRebate) > 0;

                            UHeader header = discountItem.IsExtended ? _retailHeader : _mainHeader;
                            UDetail detail = GetUDetail(header, productItem);
                            await ApplyDiscountsAsync(header, detail, hasRebate, true);
                        }

                        isModified = true;
                    }
                }
            }

            return isModified;
        }

        /// <summary>
        /// Validates if discount limit is cross-over.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="reason">Returned reason</param>
        /// <returns>
        ///   <c>true</c> if discount limit is cross-over; otherwise, <c>false</c>.
        /// </returns>
        public bool ValidateOverallDiscountLimit(UHeader header, out string reason) {
            reason = string.Empty;

            // The setting is a percentage and is turned into a fraction: 25 becomes 0.25. When the
            // header's overall discount is above that, the method returns false with a reason;
            // otherwise it returns true with an empty reason.
            decimal maxDiscountPercent = ApplicationContext.Current.GetSetting<decimal>("MaxDiscountPercent") / 100;
            if (header.ComputeOverallDiscount() > maxDiscountPercent) {
                reason = GetMaxDiscountWarningMessage(header, maxDiscountPercent);
                return false;
            }

            return true;
        }

        #endregion Line Discounts

        #region Product expressions

        /// <summary>
        /// Refreshes the product expressions.
        /// </summary>
        /// <param name="productItem">The product item.</param>
        public void RefreshProductExpressions(UProductRowItem productItem) {
            // A product with no entry gets a null expression; _productsExpressions must already be
            // loaded.
            _productsExpressions.TryGetValue(productItem.ID, out string expression);
            productItem.BusinessObject.SetProductExpressions(expression);
        }

        #endregion Product expressions

        #region Line discounts

        public void RefreshLineDiscounts(UProductRowItem productItem) {
            // Eligibility is worked out from the collection's current filtered view, and the
            // result becomes an ID filter. Showing only main quantities adds non-extended
            // discounts only; showing only retail adds extended ones only. When both or neither
            // are shown, no side filter is added.
            IList<int> eligibleLineDiscountIDs = _lineDiscounts
                .GetByFilter()
                .Where(d => d.BusinessObject.IsEligibleFor(productItem.BusinessObject))
                .Select(d => d.ID)
                .ToList();

            IFilterSpecification<DiscountInfoRowItem> filter = BusinessObjectBase<DiscountInfoRowItem>.PropertyIn("ID", (IList)eligibleLineDiscountIDs);
            if (Permissions.ShouldDisplayMainQuantities && !Permissions.ShouldDisplayRetailQuantities) {
                filter = filter.And(BusinessObjectBase<DiscountInfoRowItem>.PropertyEquals("IsExtended", false));
            }
            else if(!Permissions.ShouldDisplayMainQuantities && Permissions.ShouldDisplayRetailQuantities) {
                filter = filter.And(BusinessObjectBase<DiscountInfoRowItem>.PropertyEquals("IsExtended", true));
            }

            _lineDiscounts.ApplyFilter(filter);

            // The first visit to a product takes usage from the header lines, resetting usage
            // outside add-new mode, and stores it in the cache. Later visits restore usage from
            // the cache.
            if (!_usedLineDiscountsCache.ContainsKey(productItem.ID)) {
                SetProductLineDiscounts(productItem, !AddNewMode, true);
                UpdateUsedLineDiscountsCache(productItem.ID);
            }
            else {
                DiscountInfoRowItem.SetLineDiscountsUsage(_usedLineDiscountsCache[productItem.ID], _lineDiscounts);
                SetProductLineDiscounts(productItem, false, false);
            }

            // The price-list discounts are recomputed from whatever usage was just set.
            SetInitialDiscountsPercent(productItem.BusinessObject);
        }

        public void RefreshGlobalDiscounts() {
            // When both grids show, the filter is removed; when only one shows, the list is
            // filtered to that side. When neither shows, the current filter stays.
            if (_globalDiscounts != null) {
                // Always apply filter in case the user has used the custom configuration settings page
                if (Permissions.ShouldDisplayMainQuantities && Permissions.ShouldDisplayRetailQuantities) {
                    _globalDiscounts.RemoveFilter();
                }
                else if (Permissions.ShouldDisplayMainQuantities) {
                    _globalDiscounts.ApplyFilter(BusinessObjectBase<DiscountInfoRowItem>.PropertyEquals("IsExtended", false));
                }
                else if (Permissions.ShouldDisplayRetailQuantities) {
                    _globalDiscounts.ApplyFilter(BusinessObjectBase<DiscountInfoRowItem>.PropertyEquals("IsExtended", true));
                }

                // In add-new mode the global discounts take their defaults; otherwise their usage
                // is read from the current header.
                if (AddNewMode) {
                    DiscountInfoRowItem.SetDefaultDiscountsUsage(_globalDiscounts);
                }
                else {
                    DiscountInfoRowItem.SetGlobalDiscountsUsage(CurrentHeader, ref _globalDiscounts);
                }
            }
        }

        public async Task ApplyGlobalDiscountsAsync(UHeader header) {
            // Passing a null line applies global discounts only. The rebate pass still runs and
            // sets each eligible rebate's result to None, and the line-discount pass is skipped.
            Guard.ArgumentNull(header, nameof(header));

            await ApplyDiscountsAsync(header, null, true, false);
        }

        private void UpdateUsedLineDiscountsCache(IList<UProduct> products, bool onlyAppliedDiscounts = false) {
            // Works on a new collection holding the discounts, starting from default usage, so
            // filtering here does not disturb the filter on _lineDiscounts.
            BusinessObjectCollection<DiscountInfoRowItem> copy = new BusinessObjectCollection<DiscountInfoRowItem>((_lineDiscounts.GetByFilter(null)).ToList());
            DiscountInfoRowItem.SetDefaultDiscountsUsage(copy);

            foreach (UProduct product in products) {
                // A product with no main or retail quantity has no line to read from, so its cache
                // entry is left as it is.
                if (product.Quantity == 0 && product.RetailQuantity == 0) {
                    continue;
                }

                // Update usage for each product
                IList<int> eligibleLineDiscountIDs = copy.Where(d => d.BusinessObject.IsEligibleFor(product))
                    .Select(d => d.ID).ToList();

                IFilterSpecification<DiscountInfoRowItem> filter =
                    BusinessObjectBase<DiscountInfoRowItem>.PropertyIn("ID", (IList)eligibleLineDiscountIDs);

                // The copy is narrowed to the discounts this product is eligible for before usage
                // is read from each header.
                copy.ApplyFilter(filter);

                if (_mainHeader != null) {
                    // resetUsed is false and addDefaultUsage is true: usage comes from the line
                    // when one exists, otherwise from the defaults.
                    SetProductLineDiscounts(_mainHeader, product.ID, false, true, copy);
                }

                if (_retailHeader != null) {
                    SetProductLineDiscounts(_retailHeader, product.ID, false, true, copy);
                }

                // Used IDs are merged into the cache. With onlyAppliedDiscounts set, a used
                // discount must also have an applied result. The filter is then removed so the
                // next product starts from the full copy.
                UpdateUsedLineDiscountsCache(product.ID, copy.Where(d => d.Used && (!onlyAppliedDiscounts || d.AppliedDiscountResult != AppliedDiscountResult.None)).Select(d => d.ID).ToList());
                copy.RemoveFilter();
            }
        }

        private void UpdateUsedLineDiscountsCache(int productID) {
            // Overwrites the product's entry with the IDs currently marked as used in
            // _lineDiscounts.
            IList<int> discountIDs = _lineDiscounts.Where(d => d.Used).Select(d => d.ID).ToList();
            if (_usedLineDiscountsCache.ContainsKey(productID)) {
                _usedLineDiscountsCache[productID] = discountIDs;
            }
            else {
                _usedLineDiscountsCache.Add(productID, discountIDs);
            }
        }

        private void SetInitialDiscountsPercent(UProduct product) {
            // Both percents start at zero, so a missing header leaves its percent at 0.
            product.InitialDiscount = product.RetailInitialDiscount = 0M;

            if (_mainHeader != null) {
                product.InitialDiscount = GetDiscountThatAffectsPriceList(true);
            }

            if (_retailHeader != null) {
                product.RetailInitialDiscount = GetDiscountThatAffectsPriceList(false);
            }
        }

        private decimal GetDiscountThatAffectsPriceList(bool main) {
            // Using cascading or additive type of discount affect prices ?
            bool useCascading = ApplicationContext.Current.GetSetting<bool>("LineDiscountCascading");

            // Starts at 1 for cascading, a running product of the remaining price, and at 0 for
            // additive, a running sum. With 0.10 and 0.20: cascading gives 1 × 0.9 × 0.8 = 0.72,
            // and 1 − 0.72 = 0.28. Additive gives 0.30.
            decimal sum = (decimal)((byte)(useCascading ? 1 : 0));

            foreach (decimal percentValue in _lineDiscounts
                .Where(d => d.Used && d.AffectsPriceList && d.IsExtended == !main)
                .Select(d => d.GetAffectedPriceListPercent())
                .ToArray()) {
                if (useCascading) {
                    // Multiply them
                    sum *= (decimal.One - percentValue);
                }
                else {
                    // Add them
                    sum += percentValue;
                }
            }
            //
            // Adjust total discount in case of cascading type.
            // Adjusting discount must be done ONLY AFTER all global
            // and line discounts are marked as used
            //
            if (useCascading) {
                sum = decimal.One - sum;
            }

            // Rounded to the DiscountPrecision setting, so every caller sees the same precision.
            return MathHelper.Round(sum, ApplicationContext.Current.GetSetting<byte>("DiscountPrecision"));
        }

        protected void UpdateUsedLineDiscountsCache(int productID, IList<int> discountIDs) {
            if (_usedLineDiscountsCache.ContainsKey(productID)) {
                // Merging builds a new list instead of changing the stored one, and AddRangeUnique
                // skips duplicates. For example, {1, 2} merged with {2, 5} gives {1, 2, 5}.
                var existing = new List<int>(_usedLineDiscountsCache[productID]);
                existing.AddRangeUnique(discountIDs);
                _usedLineDiscountsCache[productID] = existing;
            }
            else {
                _usedLineDiscountsCache.Add(productID, discountIDs);
            }
        }

        private void SetProductLineDiscounts(UProductRowItem productItem, bool resetUsed, bool addDefaultUsage) {
            if (_mainHeader != null) {
                // Applies the same usage rules to each header that exists, using the shared
                // _lineDiscounts.
                SetProductLineDiscounts(_mainHeader, productItem.ID, resetUsed, addDefaultUsage, _lineDiscounts);
            }

            if (_retailHeader != null) {
                SetProductLineDiscounts(_retailHeader, productItem.ID, resetUsed, addDefaultUsage, _lineDiscounts);
            }
        }

        private static void SetProductLineDiscounts(UHeader header, int productID, bool resetUsed, bool addDefaultUsage, IEnumerable<DiscountInfoRowItem> lineDiscounts) {
            UDetail detail = GetUDetail(header, productID);
            if (detail != null) {
                // A main header works with non-extended discounts and a retail header with
                // extended ones. Usage comes from the line when it exists. With no line, it takes
                // defaults when addDefaultUsage is set; otherwise it is reset when resetUsed is
                // set.
                DiscountInfoRowItem.SetLineDiscountsUsage(detail, lineDiscounts.Where(d => d.IsExtended == !header.Main), resetUsed);
            }
            else if (addDefaultUsage) {
                DiscountInfoRowItem.SetDefaultDiscountsUsage(lineDiscounts.Where(d => d.IsExtended == !header.Main));
            }
            else if (resetUsed) {
                DiscountInfoRowItem.ResetDiscountsUsage(lineDiscounts.Where(d => d.IsExtended == !header.Main).ToList());
            }
        }

        private async Task ApplyDiscountsAsync(UHeader header, bool defaultUsage) {
            // Copies of both discount lists through GetByFilter(null), so the filtering here is
            // separate from the filters that the views use.
            BusinessObjectCollection<DiscountInfoRowItem> lineDiscounts = new BusinessObjectCollection<DiscountInfoRowItem>((_lineDiscounts.GetByFilter(null)).ToList());
            BusinessObjectCollection<DiscountInfoRowItem> globalDiscounts = new BusinessObjectCollection<DiscountInfoRowItem>((_globalDiscounts.GetByFilter(null)).ToList());
            decimal maxDiscountPercent = ApplicationContext.Current.GetSetting<decimal>("MaxDiscountPercent") / 100;

            // With defaultUsage set, every discount starts from its default usage instead of
            // cached or stored usage.
            if (defaultUsage) {
                DiscountInfoRowItem.SetDefaultDiscountsUsage(lineDiscounts);
                DiscountInfoRowItem.SetDefaultDiscountsUsage(globalDiscounts);
            }

            //loading line discounts
            if (lineDiscounts.Any()) {
                //loading data for each product line
                UDetail[] details = header.Details.ToArray();
                foreach (UDetail detail in details) {
                    // Line-level positions start at 101, apart from global positions, which start
                    // at 1.
                    byte position = 101;

                    List<DiscountInfoRowItem> eligibleLineDiscounts = lineDiscounts.GetByFilter(null)
                        .Where(d => d.BusinessObject.IsEligibleFor(detail.Product))
                        .ToList();

                    if (!defaultUsage) {
                        List<int> usedDiscountIDs = new List<int>();
                        // Usage comes from the cache when the product has an entry. Otherwise it
                        // comes from defaults for a header in Added state, or from the line itself
                        // for a stored header.
                        if (_usedLineDiscountsCache != null && _usedLineDiscountsCache.ContainsKey(detail.ProductID)) {
                            usedDiscountIDs.AddRange(_usedLineDiscountsCache[detail.ProductID]);
                            DiscountInfoRowItem.SetLineDiscountsUsage(usedDiscountIDs, eligibleLineDiscounts);
                        }
                        else {
                            // Recover used line discounts after UHeader is reloaded
                            if (header.State == ObjectState.Added) {
                                DiscountInfoRowItem.SetDefaultDiscountsUsage(eligibleLineDiscounts);
                            }
                            else {
                                DiscountInfoRowItem.SetLineDiscountsUsage(detail, eligibleLineDiscounts, true);
                            }
                        }
                    }

                    // A pass runs only if a discount for this header's side is used or still
                    // carries an applied result, so such results can still be removed.
                    bool hasRebate = eligibleLineDiscounts.Any(d => d.IsRebate && d.IsExtended == !header.Main && (d.Used || d.AppliedDiscountResult != AppliedDiscountResult.None));
                    bool hasLineDiscounts = eligibleLineDiscounts.Any(d => !d.IsRebate && d.IsExtended == !header.Main && (d.Used || d.AppliedDiscountResult != AppliedDiscountResult.None));

                    if (hasRebate) {
                        // Rebates are applied first, and the position they return continues the
                        // numbering for ordinary line discounts.
                        position = await ApplyRebateDiscountsAsync(header, detail, eligibleLineDiscounts, maxDiscountPercent, true);
                    }

                    if (hasLineDiscounts) {
                        await ApplyLineDiscountsAsync(header, detail, eligibleLineDiscounts, maxDiscountPercent, position, true);
                    }
                }
            }

            if (globalDiscounts.Any()) {
                // Global discounts are applied after every line, then the header is recomputed and
                // checked against the limit and the minimum prices.
                await ApplyGlobalDiscountsAsync(header, globalDiscounts, maxDiscountPercent, true);
            }

            header.Compute(false);

            await ValidateAppliedDiscountsAsync(header, maxDiscountPercent);
            await ValidateDiscountedPricesAsync(header);
        }

        private async Task ApplyDiscountsAsync(UHeader header, UDetail currentDetail, bool globalDiscounts, bool lineDiscounts) {
            decimal maxDiscountPercent = ApplicationContext.Current.GetSetting<decimal>("MaxDiscountPercent") / 100;
            // The rebate pass always runs, even when lineDiscounts is false, and its position is
            // handed on to the line pass.
            byte position = await ApplyRebateDiscountsAsync(header, currentDetail, _lineDiscounts, maxDiscountPercent, false);

            if (lineDiscounts) {
                await ApplyLineDiscountsAsync(header, currentDetail, _lineDiscounts, maxDiscountPercent, position, false);
            }

            if (globalDiscounts) {
                await ApplyGlobalDiscountsAsync(header, _globalDiscounts, maxDiscountPercent, false);
            }

            // Totals are recomputed before validation, so the checks see the amounts after
            // discounts.
            header.Compute(false);

            await ValidateAppliedDiscountsAsync(header, maxDiscountPercent);
            await ValidateDiscountedPricesAsync(header);
            // Applied results that no longer match the header are cleared, and derogation flags
            // are updated.
            RefreshAppliedDiscounts(header, currentDetail, globalDiscounts, lineDiscounts);
        }

        private async Task<byte> ApplyRebateDiscountsAsync(UHeader header, UDetail currentDetail, IEnumerable<DiscountInfoRowItem> lineDiscounts, decimal maxDiscountPercent, bool quietMode) {
            // The position returned is the next free one. For example, two applied rebates return
            // 103.
            byte position = 101;

            IList<DiscountInfoRowItem> eligibleRebateDiscounts = lineDiscounts
                .Where(d => d.IsRebate && d.IsExtended == !header.Main)
                .ToList();

            foreach (DiscountInfoRowItem discountItem in eligibleRebateDiscounts) {
                if (currentDetail != null) {
                    // A rebate is applied only when it is used and the line accepts discounts. ref
                    // position lets the line assign the number it takes.
                    if (discountItem.Used && currentDetail.CanApplyDiscounts) {

                        decimal? proposedVariableBonus = discountItem.GetModifiedBonusValue();

                        AppliedDiscountResult appliedDetail = currentDetail.TryApplyLineDiscount(discountItem.BusinessObject, proposedVariableBonus,
                            maxDiscountPercent, ref position, out bool isCrossOverLimit);

                        if (appliedDetail != AppliedDiscountResult.None) {
                            // If the line's rebate total goes above the limit, the whole line is
                            // reset and the loop stops; the warning is shown only outside quiet
                            // mode.
                            if (currentDetail.ComputeRebateDiscount() > maxDiscountPercent) {
                                header.Reset(currentDetail, true);

                                if (quietMode) {
                                    break;
                                }

                                await View.ShowWarningAsync(GetMaxDiscountWarningMessage(header, maxDiscountPercent));
                                break; //do not continue in this case; this discount is done
                            }

                            // The position advances only for discounts actually applied, so the
                            // numbers stay consecutive.
                            position += 1;
                        }

                        discountItem.AppliedDiscountResult = appliedDetail;
                    }
                    else if (discountItem.AppliedDiscountResult != AppliedDiscountResult.None) {
                        // A discount that is no longer used, or that the line no longer accepts,
                        // loses its applied entry and result.
                        currentDetail.RemoveDiscount(discountItem.ID, discountItem.AppliedDiscountResult.DiscountDetailID);
                        discountItem.AppliedDiscountResult = AppliedDiscountResult.None;
                    }
                }
                else {
                    // With no line, results are only cleared, so no row item keeps a result for a
                    // line that is absent.
                    discountItem.AppliedDiscountResult = AppliedDiscountResult.None;
                }
            }

            return position;
        }

        private async Task ApplyLineDiscountsAsync(UHeader header, UDetail currentDetail, IEnumerable<DiscountInfoRowItem> lineDiscounts, decimal maxDiscountPercent, byte position, bool quietMode) {
            // Ordinary, non-rebate line discounts for this header's side; numbering continues from
            // the position the rebates left.
            IList<DiscountInfoRowItem> eligibleLineDiscounts = lineDiscounts.Where(d => !d.IsRebate && d.IsExtended == !header.Main)
                .ToList();

            foreach (DiscountInfoRowItem discountItem in eligibleLineDiscounts) {
                if (currentDetail != null) {
                    if (discountItem.Used && currentDetail.CanApplyDiscounts) {

                        decimal? proposedVariableBonus = discountItem.GetModifiedBonusValue();

                        AppliedDiscountResult appliedDetail = currentDetail.TryApplyLineDiscount(discountItem.BusinessObject, proposedVariableBonus,
                            maxDiscountPercent, ref position, out bool isCrossOverLimit);

                        if (appliedDetail != AppliedDiscountResult.None) {
                            // The check uses the line's whole discount. Outside quiet mode the
                            // method returns after the warning, so later discounts are not
                            // visited.
                            if (currentDetail.ComputeDiscount() > maxDiscountPercent) {
                                header.Reset(currentDetail, true);

                                if (quietMode) {
                                    break;
                                }

                                await View.ShowWarningAsync(GetMaxDiscountWarningMessage(header, maxDiscountPercent));
                                return; //do not continue in this case; this discount is done
                            }

                            position += 1;
                        }

                        // The result is recorded, None included, so RemoveDiscount can later find
                        // the applied entry by its detail ID.
                        discountItem.AppliedDiscountResult = appliedDetail;
                    }
                    else if (discountItem.AppliedDiscountResult != AppliedDiscountResult.None) {
                        currentDetail.RemoveDiscount(discountItem.ID, discountItem.AppliedDiscountResult.DiscountDetailID);
                        discountItem.AppliedDiscountResult = AppliedDiscountResult.None;
                    }
                }
                else {
                    discountItem.AppliedDiscountResult = AppliedDiscountResult.None;
                }
            }
        }

        private async Task ApplyGlobalDiscountsAsync(UHeader header, IEnumerable<DiscountInfoRowItem> globalDiscounts, decimal maxDiscountPercent, bool quietMode) {
            // Global positions start at 1 and increase with each global discount that applies.
            byte globalPosition = 1; //first possition is 1 (after product price list)

            //Apply all used global discounts
            foreach (DiscountInfoRowItem discountItem in globalDiscounts.Where(d => d.IsExtended == !header.Main)) {
                if (discountItem.Used) {
                    decimal? proposedVariableBonus = discountItem.GetModifiedBonusValue();

                    AppliedDiscountResult discountedHeader = header.TryApplyGlobalDiscount(discountItem.BusinessObject, proposedVariableBonus,
                        maxDiscountPercent, globalPosition, out bool isCrossOverLimit);

                    if (discountedHeader != AppliedDiscountResult.None) {
                        // When the overall discount goes above the limit, only this global
                        // discount is removed and its result cleared; the lines are not reset.
                        if (header.ComputeOverallDiscount() > maxDiscountPercent) {
                            header.RemoveGlobalDiscount(discountItem.BusinessObject, discountedHeader.DiscountDetailID);
                            discountItem.AppliedDiscountResult = AppliedDiscountResult.None;

                            if (quietMode) {
                                break;
                            }

                            await View.ShowWarningAsync(GetMaxDiscountWarningMessage(header, maxDiscountPercent));
                            return; //do not continue in this case; this discount is done
                        }
                        globalPosition += 1;
                    }

                    discountItem.AppliedDiscountResult = discountedHeader;
                }
                else if (discountItem.AppliedDiscountResult != AppliedDiscountResult.None) {
                    // A global discount switched off since it was applied is removed from the
                    // header by its applied detail ID.
                    header.RemoveGlobalDiscount(discountItem.BusinessObject, discountItem.AppliedDiscountResult.DiscountDetailID);
                    discountItem.AppliedDiscountResult = AppliedDiscountResult.None;
                }
            }
        }

        private async Task ValidateAppliedDiscountsAsync(UHeader header, decimal maxDiscountPercent) {
            // After recomputing, every line above the limit is reset, one warning covers all of
            // them, and the header is computed again.
            List<UDetail> invalidDetails = header.Details.Where(d => d.Discount > maxDiscountPercent).ToList();
            if (invalidDetails.Count > 0) {
                await View.ShowWarningAsync(GetMaxDiscountWarningMessage(header, maxDiscountPercent));
                foreach (UDetail detail in invalidDetails) {
                    header.Reset(detail, true);
                }

                header.Compute(false);
            }
        }

        private async Task ValidateDiscountedPricesAsync(UHeader header) {
            PriceValidationLevel validationLevel = ApplicationContext.Current
                .GetSetting<PriceValidationLevel>("PriceValidationLevel");

            // With validation off, discounted prices are not checked at all.
            if (validationLevel == PriceValidationLevel.None) {
                return;
            }

            if (header.Details.Any(d => !d.ValidateDiscountedPrice())) {
                // Orders add a lower-case main or retail label to the message; other operations
                // add nothing.
                string operation = header.Operation != Operation.Order ? string.Empty : $"({(header.Main ? Resources.Operations_MainOrder : Resources.Operations_RetailOrder).ToLower()})";

                List<UDetail> invalidDetails = header.Details.Where(d => !d.ValidateDiscountedPrice()).ToList();

                // Only lines with no decision yet are handled, so each line is asked at most once
                // until its decision is reset.
                foreach (UDetail invalidDetail in invalidDetails.Where(d => d.ApplyDiscounts == ApplyDiscountsConfirmation.None)) {
                    ApplyDiscountsConfirmation confirmation = ApplyDiscountsConfirmation.None;

                    switch (validationLevel) {
                        case PriceValidationLevel.Warning:
                            // At Warning level, answering No records Yes and removes the line's
                            // applied discounts. Answering Yes records No and keeps them. Any
                            // other result leaves None, so the line is asked again next time.
                            ViewResult result = await View.ShowYesNoQuestionAsync(
                                string.Format(Resources.Operations_DiscountedPriceValidationWarning,
                                    invalidDetail.Product.Name,
                                    operation));

                            switch (result) {
                                case ViewResult.No:
                                    confirmation = ApplyDiscountsConfirmation.Yes;
                                    break;

                                case ViewResult.Yes:
                                    confirmation = ApplyDiscountsConfirmation.No;
                                    break;
                            }
                            break;

                        case PriceValidationLevel.Error:
                            // At Error level the user is only informed, and the line's discounts
                            // are removed.
                            await View.ShowWarningAsync(
                                string.Format(Resources.Operations_DiscountedPriceValidationError,
                                    invalidDetail.Product.Name,
                                    operation));

                            confirmation = ApplyDiscountsConfirmation.Yes;
                            break;
                    }

                    if (confirmation == ApplyDiscountsConfirmation.Yes) {
                        invalidDetail.RemoveAppliedDiscounts();
                    }

                    // The decision is stored on the line, which takes it out of the undecided set
                    // on later passes.
                    invalidDetail.ApplyDiscounts = confirmation;
                }

                header.Compute(false);
            }
        }


        private void RefreshAppliedDiscounts(UHeader header, UDetail currentDetail, bool globalDiscounts, bool lineDiscounts) {
            IEnumerable<DiscountInfoRowItem> eligibleDiscounts;

            // Reset orphan applied global discounts
            if (globalDiscounts) {
                // Global discounts marked as applied but missing from the header are set back to
                // None.
                eligibleDiscounts = _globalDiscounts
                    .Where(d => d.IsExtended == !header.Main);

                foreach (DiscountInfoRowItem item in eligibleDiscounts) {
                    if (item.Used && item.AppliedDiscountResult != AppliedDiscountResult.None && !header.IsGlobalDiscountApplied(item.BusinessObject)) {
                        item.AppliedDiscountResult = AppliedDiscountResult.None;
                    }
                }
            }

            // Reset orphan applied line discounts
            if (lineDiscounts) {
                eligibleDiscounts = _lineDiscounts
                    .Where(d => d.IsExtended == !header.Main);

                foreach (DiscountInfoRowItem item in eligibleDiscounts) {
                    // Line discounts are checked against currentDetail the same way and set back
                    // to None when the line lacks them.
                    if (item.Used && item.AppliedDiscountResult != AppliedDiscountResult.None && !currentDetail.IsDiscountApplied(item.BusinessObject)) {
                        item.AppliedDiscountResult = AppliedDiscountResult.None;
                    }
                }
            }

            // With a derogation record and permission, derogated discounts on this header set both
            // the record's exception and the header's mask bit.
            if (_derogation != null && Permissions.AllowDiscountsDerogation) {
                if (header.HasDerogatedDiscounts) {
                    _derogation.SetExceptions(DerogationType.Discounts, 0);
                    header.ExceptionsMask |= OperationExceptionsMask.DiscountsDerogation;
                }
                else {
                    header.ExceptionsMask &= ~OperationExceptionsMask.DiscountsDerogation;
                    // The header's own bit is cleared. The record's exception is cleared only when
                    // the other header does not exist or has no derogated discounts.
                    if ((header.Main && (_retailHeader == null || !_retailHeader.HasDerogatedDiscounts)) ||
                        (!header.Main && (_mainHeader == null || !_mainHeader.HasDerogatedDiscounts))) {
                        _derogation.ClearExceptions(DerogationType.Discounts);
                    }
                }
            }
        }

        private static string GetMaxDiscountWarningMessage(UHeader header, decimal maxDiscountPercent) {
            // Orders choose the main or retail message and sales have their own. Other operations
            // get an empty string.
            switch (header.Operation) {
                case Operation.Order:
                    return string.Format(header.Main ? Resources.Operations_MainOrderMaxDiscountExceeded : Resources.Operations_RetailOrderMaxDiscountExceeded, Utilities.FormatPercentValue(maxDiscountPercent));

                case Operation.Sale:
                    return string.Format(Resources.Operations_SaleMaxDiscountExceeded, Utilities.FormatPercentValue(maxDiscountPercent));

                default:
                    return string.Empty;
            }
        }

        #endregion Line discounts

        #region Customer stock

        /// <summary>
        /// Loads stock surveys for current visit.
        /// </summary>
        public async Task LoadStockSurveysAsync() {
            // Whether surveys can be gathered is stored in Permissions. Surveys are loaded only
            // when allowed, so _stockSurveys stays null otherwise.
            if (_operationService.CanGatherStock) {
                Permissions.CanGatherCustomerStock = true;

                // Also load old surveys information
                await Task.Run(() => {
                    // The visit's surveys are read on a thread-pool thread so the screen stays
                    // responsive; CurrentVisit must be set.
                    _stockSurveys = new BusinessObjectCollection<StockSurvey>(StockSurvey.GetByVisitID(ApplicationContext.Current.CurrentVisit.ID));
                });
            }
            else {
                Permissions.CanGatherCustomerStock = false;
            }
        }

        /// <summary>
        /// Return the current stock of a product
        /// </summary>
        /// <param name="productID"></param>
        /// <returns></returns>
        public decimal? GetCustomerStock(int productID) {
            // Returns null when surveys are not loaded or none matches the product ID.
            StockSurvey stock = _stockSurveys?.FirstOrDefault(s => s.ID == productID);
            return stock?.Quantity;
        }

        /// <summary>
        /// Updates the stock survey for a given stock
        /// </summary>
        /// <param name="product">The product the stock is surveyed for</param>
        /// <param name="save">true to save the survey immediately, otherwise false</param>
        protected void UpdateCustomerStock(UProduct product, bool save) {
            bool isNew = false;
            int curix = -1;

            // _stockSurveys must be loaded; this method does not check for null.
            StockSurvey stock = _stockSurveys.FirstOrDefault(s => s.ID == product.ID);
            if (stock == null) {
                // A new survey is created only for a stock of 0 or more. The -1 from GetUProduct,
                // meaning no stock entered, creates none.
                if (product.CustomerStock >= 0) {
                    stock = StockSurvey.CreateNew();
                    stock.VisitID = ApplicationContext.Current.CurrentVisit.ID;
                    stock.ProductID = product.ID;
                    isNew = true;
                }
            }
            else {
                // The position of an existing survey is kept so the saved instance can replace it.
                curix = _stockSurveys.IndexOf(stock);
            }

            if (stock != null) {
                stock.Quantity = product.CustomerStock;
                if (save) {
                    // Save returns the stored survey, which then replaces the one in the
                    // collection.
                    stock = StockSurvey.Save(stock);
                }

                // A new survey is added whether or not it was saved. An existing one is replaced
                // only after a save.
                if (isNew) {
                    _stockSurveys.Add(stock);
                }
                else if (curix >= 0 && save) {
                    _stockSurveys[curix] = stock;
                }
            }
        }

        /// <summary>
        /// Saves the customer stock of the product.
        /// </summary>
        public void SaveCustomerStock(UProductRowItem productItem) {
            // Saves the survey at once, unlike the batched save in GenerateUHeadersAsync.
            UpdateCustomerStock(productItem.BusinessObject, true);
        }

        public void SaveCustomerStock(UProductRowItem productItem, decimal? proposedStock) {
            // The row takes the proposed stock first, so the survey stores that value.
            productItem.CustomerStock = proposedStock;
            SaveCustomerStock(productItem);
        }

        #endregion Customer stock

        #region Product history

        /// <summary>
        /// Loads all information about product's history.
        /// </summary>
        public async Task LoadProductsHistoryAsync(string[] historyDisplayProperties) {
            // The list of products with history is always loaded. The rest is skipped when no
            // history column is displayed, leaving _productsHistory null.
            _productsWithHistory = _operationService.ProductManager.GetProductsWithHistory(CurrentHeader.CustomerID);

            if (historyDisplayProperties.IsNullOrEmpty()) {
                return;
            }

            // Each flag depends on whether the matching column is on screen, so only data that
            // some column shows is prepared.
            _productHistoryConfig.PrepareLastInfo = Array.IndexOf(historyDisplayProperties, "FormattedLastStock") != -1
                || Array.IndexOf(historyDisplayProperties, "FormattedLastQuantity") != -1;
            _productHistoryConfig.PrepareLastProductInfo = Array.IndexOf(historyDisplayProperties, "FormattedLastProductDiscount") != -1;
            _productHistoryConfig.PreparePreviousInfo = Array.IndexOf(historyDisplayProperties, "FormattedPreviousStock") != -1
                || Array.IndexOf(historyDisplayProperties, "FormattedPreviousQuantity") != -1;

            _productHistoryConfig.ShouldPrepareStock = Array.IndexOf(historyDisplayProperties, "FormattedLastStock") != -1 || Array.IndexOf(historyDisplayProperties, "FormattedPreviousStock") != -1;
            // Orders prepare order history and other operations prepare sales history, driven by
            // the same quantity and discount columns.
            _productHistoryConfig.ShouldPrepareOrders = (Operation == Operation.Order) &&
                                                        (Array.IndexOf(historyDisplayProperties, "FormattedLastQuantity") != -1 ||
                                                         Array.IndexOf(historyDisplayProperties, "FormattedPreviousQuantity") != -1 ||
                                                         Array.IndexOf(historyDisplayProperties, "FormattedLastProductDiscount") != -1);

            _productHistoryConfig.ShouldPrepareSales = (Operation != Operation.Order) &&
                                                       (Array.IndexOf(historyDisplayProperties, "FormattedLastQuantity") != -1 ||
                                                        Array.IndexOf(historyDisplayProperties, "FormattedPreviousQuantity") != -1 ||
                                                        Array.IndexOf(historyDisplayProperties, "FormattedLastProductDiscount") != -1);


            // History rows are grouped by product ID on a thread-pool thread so that
            // SetHistoryQuantities can look them up quickly.
            await Task.Run(() => {
                _productsHistory = ProductHistoryInfo
                    .GetByConfig(CurrentHeader.CustomerID, _productHistoryConfig)
                    .ToLookup(x => x.ID, x => x);
            });
        }

        public bool IsProductHistoryAvailable(int productID) {
            return _productsWithHistory.Contains(productID);
        }

        public void SetHistoryQuantities(UProductRowItem productItem) {
            if (_productsHistory == null) {
                return;
            }

            decimal? lastCustomerStock = null;
            decimal? previousCustomerStock = null;
            decimal? lastQuantity = null;
            decimal? previousQuantity = null;
            decimal? discount = null;

            // ILookup returns an empty sequence for a product with no history, so the values below
            // stay null.
            ProductHistoryInfo[] productHistoryInfosPerCustomer = _productsHistory[productItem.ID].ToArray();

            if (!productHistoryInfosPerCustomer.IsNullOrEmpty()) {
                // The previous figures come from the rows ranked 1 for stock, and from the order
                // or sale rank depending on the operation.
                if (_productHistoryConfig.PreparePreviousInfo) {
                    // Get previous stock
                    if (_productHistoryConfig.ShouldPrepareStock) {
                        previousCustomerStock = productHistoryInfosPerCustomer.FirstOrDefault(x => x.StockRank == 1)?.Stock;
                    }

                    // Get previous quantity
                    previousQuantity = (Operation == Operation.Order)
                        ? productHistoryInfosPerCustomer.FirstOrDefault(x => x.OrderRank == 1)?.Ordered
                        : productHistoryInfosPerCustomer.FirstOrDefault(x => x.SaleRank == 1)?.Sold;
                }

                if (_productHistoryConfig.PrepareLastInfo) {
                    // The last figures come from the row of the most recent visit, that is
                    // VisitRank 1.
                    ProductHistoryInfo lastProductHistoryInfo = productHistoryInfosPerCustomer.FirstOrDefault(x => x.VisitRank == 1);
                    if (lastProductHistoryInfo != null) {
                        // Get last stock
                        lastCustomerStock = lastProductHistoryInfo.Stock;

                        // Get last quantity
                        lastQuantity = (Operation == Operation.Order) ? lastProductHistoryInfo.Ordered : lastProductHistoryInfo.Sold;
                    }
                }

                if (_productHistoryConfig.PrepareLastProductInfo) {
                    // Get last discount
                    if (Operation == Operation.Order) {
                        // Orders take the last order discount and sales the last sale discount;
                        // returns leave it null.
                        discount = productHistoryInfosPerCustomer.FirstOrDefault(x => x.OrderProductRank == 1)?.OrderDiscount;
                    }
                    else if (Operation == Operation.Sale) {
                        discount = productHistoryInfosPerCustomer.FirstOrDefault(x => x.SaleProductRank == 1)?.SaleDiscount;
                    }
                }
            }

            // Every value is passed, null included, so values from earlier history are
            // overwritten.
            productItem.SetHistoryQuantities(previousCustomerStock, previousQuantity, lastCustomerStock, lastQuantity, discount);
        }
        #endregion Product history

        #region Product Expressions

        public async Task LoadProductsExpressions() {
            // Expressions are loaded on a thread-pool thread; RefreshProductExpressions depends on
            // this having finished.
            await Task.Run(() => {
                _productsExpressions = _operationService.ConfigurationService.ExpressionManager.GetProductExpressionsList();
            });
        }
        #endregion

        #region Promotions

        /// <summary>
        /// Gets the list of promotions (or an empty list).
        /// </summary>
        /// <value>The promotions.</value>
        public BusinessObjectCollection<PromotionInfoRowItem> Promotions => _promotions;

        /// <summary>
        /// Initializes the promotions.
        /// </summary>
        /// <param name="productID">The product ID.</param>
        public void InitializePromotions(int? productID) {
            // Collect all counters
            IDictionary<int, int> appliedPromotionsCount = _operationService.PriceManager.GetAppliedPromotionsCount(Operation, DateTime.Today);
            // Pending counts are taken twice: for today across every header, and for this header
            // alone.
            IDictionary<int, int> pendingPromotionsCount = _operationService.PriceManager.GetPendingPromotionsCount(Operation, DateTime.Today, null);
            IDictionary<int, int> currentPendingPromotionsCount = _operationService.PriceManager.GetPendingPromotionsCount(Operation, null, CurrentHeader.ID);

            IList<int> visitPromotionIDs = _operationService.PriceManager.GetCurrentVisitPromotionIDs(
                Operation,
                CurrentHeader.DepotID,
                CurrentHeader.BankID);

            // Promotions already applied on the header are added to the visit list, so they stay
            // visible even when no longer offered.
            IDictionary<int, int> appliedOldPromotionsCount = CurrentHeader.GetAppliedPromotionsCount();
            foreach (KeyValuePair<int, int> applied in appliedOldPromotionsCount) {
                if (!visitPromotionIDs.Contains(applied.Key)) {
                    visitPromotionIDs.Add(applied.Key);
                }
            }

            BindingList<PromotionInfoRowItem> promotionList = new BindingList<PromotionInfoRowItem>();
            foreach (int promotionID in visitPromotionIDs) {
                // Each item is set up from the current header before the counters are added.
                PromotionInfoRowItem promotionItem = new PromotionInfoRowItem(PromotionInfo.GetByID(promotionID), Permissions.IsOperationBasedOnStock);
                promotionItem.InitializeFrom(CurrentHeader);

                // Applied and pending counts for today are added together into TotalCounter; this
                // header's pending count goes into Pending.
                if (appliedPromotionsCount.ContainsKey(promotionID)) {
                    promotionItem.TotalCounter += appliedPromotionsCount[promotionID];
                }
                if (pendingPromotionsCount.ContainsKey(promotionID)) {
                    promotionItem.TotalCounter += pendingPromotionsCount[promotionID];
                }
                if (currentPendingPromotionsCount.ContainsKey(promotionID)) {
                    promotionItem.Pending += currentPendingPromotionsCount[promotionID];
                }

                // Display only promotions that:
                // --> have a valid period -or-
                // --> has remaining stock -or-
                // --> has remaining customers
                if (promotionItem.BusinessObject.TotalQuantity == 0 || appliedOldPromotionsCount.ContainsKey(promotionID) || promotionItem.Available > 0) {
                    // With a product ID, the item's visibility is narrowed to that product before
                    // it is listed.
                    if (productID != null) {
                        promotionItem.UpdateVisibility(productID.Value);
                    }

                    promotionList.Add(promotionItem);
                }
            }

            // Sorted by name, and AcceptChanges marks this starting state as unchanged.
            _promotions = new BusinessObjectCollection<PromotionInfoRowItem>(promotionList);
            _promotions.ApplySort(new PropertySortDescriptor("Name", SortDirection.Ascending));
            _promotions.AcceptChanges();
        }

        /// <summary>
        /// Gets the unavailable products for condition.
        /// </summary>
        /// <param name="promotionID">The promotion ID.</param>
        /// <param name="conditionID">The condition ID.</param>
        /// <returns></returns>
        public IList<int> GetUnavailableProductsForCondition(int promotionID, int? conditionID) {
            // Gathers products claimed by used promotions. It includes condition products of every
            // condition except conditionID, the given promotion's other conditions among them, and
            // bonus products of the other promotions only.
            List<int> unavailableProductIDs = new List<int>();
            if (!_promotions.GetByFilter().IsNullOrEmpty()) {
                foreach (PromotionInfoRowItem teammatePromotion in _promotions.GetByFilter().Where(p => p.Used)) {
                    foreach (PromotionConditionInfo teammateConditionInfo in teammatePromotion.BusinessObject.Conditions) {
                        if (teammateConditionInfo.ID != conditionID) {
                            PromotionConditionConfiguration teammateConditionConfiguration = teammatePromotion.GetConditionConfiguration(teammateConditionInfo, false);
                            if (teammateConditionConfiguration != null) {
                                unavailableProductIDs.AddRangeUnique(teammateConditionConfiguration.Products.Select(p => p.ID));
                            }
                        }
                    }

                    if (teammatePromotion.ID != promotionID) {
                        foreach (PromotionBonusInfo teammateBonusInfo in teammatePromotion.SelectedBonusGroup) {
                            PromotionBonusConfiguration teammateBonusConfiguration = teammatePromotion.GetBonusConfiguration(teammateBonusInfo, false);
                            if (teammateBonusConfiguration != null) {
                                unavailableProductIDs.AddRangeUnique(teammateBonusConfiguration.Products.Select(p => p.ID));
                            }
                        }
                    }
                }
            }

            return unavailableProductIDs;
        }

        /// <summary>
        /// Gets the unavailable products for bonus.
        /// </summary>
        /// <param name="promotionID">The promotion ID.</param>
        /// <param name="bonusID">The bonus ID.</param>
        /// <returns></returns>
        public IList<int> GetUnavailableProductsForBonus(int promotionID, int? bonusID) {
            // The reverse of the condition version: condition products come from the other
            // promotions only, and bonus products from every bonus except bonusID.
            List<int> unavailableProductIDs = new List<int>();
            if (!_promotions.GetByFilter().IsNullOrEmpty()) {
                foreach (PromotionInfoRowItem teammatePromotion in _promotions.GetByFilter().Where(p => p.Used)) {
                    if (teammatePromotion.ID != promotionID) {
                        foreach (PromotionConditionInfo teammateConditionInfo in teammatePromotion.BusinessObject.Conditions) {
                            PromotionConditionConfiguration teammateConditionConfiguration = teammatePromotion.GetConditionConfiguration(teammateConditionInfo, false);
                            if (teammateConditionConfiguration != null) {
                                unavailableProductIDs.AddRangeUnique(teammateConditionConfiguration.Products.Select(p => p.ID));
                            }
                        }
                    }

                    foreach (PromotionBonusInfo teammateBonusInfo in teammatePromotion.SelectedBonusGroup) {
                        if (teammateBonusInfo.ID != bonusID) {
                            PromotionBonusConfiguration teammateBonusConfiguration = teammatePromotion.GetBonusConfiguration(teammateBonusInfo, false);
                            if (teammateBonusConfiguration != null) {
                                unavailableProductIDs.AddRangeUnique(teammateBonusConfiguration.Products.Select(p => p.ID));
                            }
                        }
                    }
                }
            }

            return unavailableProductIDs;
        }


        /// <summary>
        /// Validates product measure unit.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="measureUnitID">The measure unit ID.</param>
        /// <returns></returns>
        public bool ValidateProductMeasureUnit(IPromotionProductBO product, int measureUnitID) {
            // The unit must exist for the product and be a sale unit. The base unit is refused
            // only when the product is marked to ignore it.
            ProductMeasureUnitInfo productMeasureUnitInfo = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(product.ID, measureUnitID);
            return productMeasureUnitInfo != null && productMeasureUnitInfo.IsSaleUnit &&
                   (product.BaseMeasureUnitID != measureUnitID || !product.ShouldIgnoreBaseMeasureUnit);
        }

        /// <summary>
        /// Updates the promotion usage async.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="promotionItem">The promotion item.</param>
        /// <returns></returns>
        public async Task<bool> UpdatePromotionUsageAsync(UHeader header, PromotionInfoRowItem promotionItem) {
            bool result = false;

            // Switching a promotion on: it must pass IsPromotionUsable, and a reason is shown when
            // one is given.
            if (!promotionItem.Used) {
                ValidationResult isPromotionValid = IsPromotionUsable(promotionItem);
                if (!isPromotionValid.IsValid) {
                    if (!string.IsNullOrEmpty(isPromotionValid.Message)) {
                        await View.ShowNotificationAsync(isPromotionValid.Message);
                    }
                }
                else {
                    // Used is set before the counter and configuration updates because both read
                    // it. If stock is not available, it is set back and the configurations are
                    // updated again.
                    promotionItem.Used = true;
                    await TryUpdatePromotionCounterAsync(header, promotionItem);

                    UpdatePromotionConfigurations(header, promotionItem);

                    // Check stock availability
                    if (CheckStockAvailability(promotionItem, out string reason)) {
                        ApplyPromotion(header, promotionItem);
                        result = true;
                    }
                    else {
                        promotionItem.Used = false;
                        UpdatePromotionConfigurations(header, promotionItem);

                        if (!string.IsNullOrEmpty(reason)) {
                            await View.ShowWarningAsync(reason);
                        }
                    }
                }
            }
            else if (header.IsPromotionApplied(promotionItem.ID)) {
                // For an applied promotion, Yes removes it and deletes its products, and No
                // removes it but keeps them. Cancel marks it as used again.
                ViewResult questionResult = await View.ShowYesNoCancelQuestionAsync(Resources.Promotions_DeleteProductsConfirmation);
                if (questionResult != ViewResult.Cancel) {
                    promotionItem.Used = false;
                    RemovePromotionCore(header, promotionItem, false, questionResult == ViewResult.Yes, true);

                    UpdatePromotionConfigurations(header, promotionItem);

                    result = true;
                }
                else {
                    promotionItem.Used = true;
                }
            }
            else {
                // A promotion that is used but not applied only loses its usage, configurations
                // and counter.
                promotionItem.Used = false;
                UpdatePromotionConfigurations(header, promotionItem);
                promotionItem.ResetCounter();
            }

            return result;
        }

        /// <summary>
        /// Updates the promotion bonus group async.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="promotionItem">The promotion item.</param>
        /// <param name="bonusGroup">The bonus group.</param>
        /// <returns></returns>
        public async Task<bool> UpdatePromotionBonusGroupAsync(UHeader header, PromotionInfoRowItem promotionItem, PromotionBonusGroup bonusGroup) {
            bool result = false;

            // Nothing happens when the group is not found or is already selected.
            int newSelectedBonusGroupIndex = promotionItem.BusinessObject.BonusGroups.IndexOf(bonusGroup);
            if ((newSelectedBonusGroupIndex >= 0) && (promotionItem.SelectedBonusGroupIndex != newSelectedBonusGroupIndex)) {
                if (!ValidateBonusGroup(bonusGroup, promotionItem.ID)) {
                    await View.ShowWarningAsync(Resources.Promotions_InvalidPromotionBonusGroup);
                }
                else {
                    promotionItem.SelectedBonusGroupIndex = newSelectedBonusGroupIndex;

                    if (promotionItem.Used) {
                        // For a promotion in use, the bonus products are removed, the new group is
                        // configured against products taken by others, and the promotion is
                        // applied again.
                        RemovePromotionCore(header, promotionItem, true, true, false);

                        promotionItem.UpdateBonusGroupConfiguration(header, GetUnavailableProductsForBonus(promotionItem.ID, null));

                        ApplyPromotion(header, promotionItem);
                    }

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Updates the condition configuration.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="promotionItem">The promotion item.</param>
        /// <param name="conditionConfiguration">The condition configuration.</param>
        public void UpdateConditionConfiguration(UHeader header, PromotionInfoRowItem promotionItem, PromotionConditionConfiguration conditionConfiguration) {
            // The whole promotion is removed and its products deleted, then it is applied again
            // with the new condition and the bonus quantities that follow from it.
            RemovePromotionCore(header, promotionItem, false, true, false);

            promotionItem.UpdateConditionConfiguration(conditionConfiguration);
            promotionItem.UpdateBonusConfigurationsConditionQuantity();

            ApplyPromotion(header, promotionItem);
        }

        /// <summary>
        /// Updates the bonus configuration.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="promotionItem">The promotion item.</param>
        /// <param name="bonusConfiguration">The bonus configuration.</param>
        public void UpdateBonusConfiguration(UHeader header, PromotionInfoRowItem promotionItem, PromotionBonusConfiguration bonusConfiguration) {
            // Only bonus products are removed first. If applying again fails, the whole promotion
            // is removed.
            RemovePromotionCore(header, promotionItem, true, true, false);

            promotionItem.UpdateBonusConfiguration(bonusConfiguration);

            if (!ApplyPromotion(header, promotionItem)) {
                RemovePromotionCore(header, promotionItem, false, true, false);
            }
        }

        private bool ValidateProducts(IEnumerable<IProductBO> products, bool validateAll, int? skippedPromotionID = null) {
            // An empty product set passes, so conditions without products are not blocked.
            if (products.IsNullOrEmpty()) {
                return true;
            }

            IList<IProductBO> selectedProducts = new List<IProductBO>();
            // Products configured in every other used promotion count as taken.
            foreach (PromotionInfoRowItem selectedPromotion in _promotions
                .GetByFilter().Where(p => p.Used)) {
                if (!skippedPromotionID.HasValue || selectedPromotion.ID != skippedPromotionID.Value) {
                    selectedProducts.AddRangeUnique(selectedPromotion.GetConfiguredProducts());
                }
            }

            IEnumerable<IProductBO> productsExceeded = products.Intersect(selectedProducts);
            if (!productsExceeded.IsNullOrEmpty()) {
                // With validateAll set, any overlap fails; otherwise the check fails only when
                // every product is taken. For example, {A, B} with A taken passes the lenient
                // check and fails the strict one.
                if (validateAll || productsExceeded.EqualsSet(products)) {
                    return false;
                }
            }

            return true;
        }

        private bool ValidateBonusGroup(PromotionBonusGroup bonusGroup, int? skippedPromotionID) {
            // A bonus based on an expression counts as valid. Otherwise the first bonus with
            // products still free makes the group valid, and an empty group is invalid.
            bool validated = false;
            foreach (PromotionBonusInfo bonus in bonusGroup) {
                if (bonus.ProductExpressionID.HasValue) {
                    // We can not validate an expression
                    validated = true;
                    break;
                }

                validated = ValidateProducts(bonus.Products, false, skippedPromotionID);
                if (validated) {
                    break;
                }
            }
            return validated;
        }

        private ValidationResult IsPromotionUsable(PromotionInfoRowItem promotionItem) {
            ValidationResult validationResult = new ValidationResult(false, null);

            // With no promotions, or none in use, there is nothing to conflict with, so the
            // promotion is usable.
            if (_promotions.GetByFilter().IsNullOrEmpty() ||
                     _promotions.GetByFilter(BusinessObjectBase<PromotionInfoRowItem>.PropertyEquals("Used", true)).IsNullOrEmpty()) {
                validationResult.IsValid = true;
                return validationResult;
            }

            // Extra-condition products must all be free. Ordinary condition products, checked only
            // when there is no expression, need at least one free product.
            foreach (PromotionConditionInfo conditionInfo in promotionItem.BusinessObject.Conditions) {
                IList<IProductBO> extraConditionsProducts = conditionInfo.GetExtraConditionsProducts();
                if (!ValidateProducts(extraConditionsProducts, true)) {
                    validationResult.Message = string.Format(Resources.Promotions_NotApplicableByExtraCondition, conditionInfo.ConditionNo);
                    validationResult.IsValid = false;
                    return validationResult;
                }

                if (conditionInfo.ProductExpressionID == null) {
                    if (!ValidateProducts(conditionInfo.Products, false)) {
                        validationResult.Message = string.Format(Resources.Promotions_NotApplicableByCondition, conditionInfo.ConditionNo);
                        validationResult.IsValid = false;
                        return validationResult;
                    }
                }
            }

            // The first bonus group that validates is selected. If none does, the result stays
            // invalid with the bonus message; with no groups at all, the message is null.
            int newSelectedBonusGroupIndex = -1;
            for (int i = 0; i < promotionItem.BusinessObject.BonusGroups.Count; i++) {
                PromotionBonusGroup bonusGroup = promotionItem.BusinessObject.BonusGroups[i];

                validationResult.IsValid = ValidateBonusGroup(bonusGroup, null);
                if (!validationResult.IsValid) {
                    validationResult.Message = Resources.Promotions_NotApplicableByBonus;
                    continue;
                }

                validationResult.Message = string.Empty;
                newSelectedBonusGroupIndex = i;
                break;
            }

            if (newSelectedBonusGroupIndex > -1) {
                promotionItem.SelectedBonusGroupIndex = newSelectedBonusGroupIndex;
            }

            return validationResult;
        }

        private void UpdatePromotionConfigurations(UHeader header, PromotionInfoRowItem promotionItem) {
            // The promotion is configured against products taken by the other used promotions.
            IList<int> unavailableProductIDsForCondition = GetUnavailableProductsForCondition(promotionItem.ID, null);
            IList<int> unavailableProductIDsForBonus = GetUnavailableProductsForBonus(promotionItem.ID, null);

            promotionItem.UpdateConfigurations(header, unavailableProductIDsForCondition, unavailableProductIDsForBonus);
        }

        /// <summary>
        /// Tries to update the promotion counter.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="promotionItem">The promotion item.</param>
        public async Task<bool> TryUpdatePromotionCounterAsync(UHeader header, PromotionInfoRowItem promotionItem) {
            // A promotion that is not used is left alone and reports false.
            if (!promotionItem.Used) {
                return false;
            }

            if (promotionItem.BusinessObject.HasStock) {
                promotionItem.UpdateStock();
            }

            // Promotions that are not iterative stop after the stock update.
            if (!promotionItem.IsIterative) {
                return false;
            }

            bool wasPromotionApplied = false;

            // When the counter asks for more than the stock allows, it is set to what is left and
            // the method runs again. For example, stock 10 and granted 7 gives a counter of 3.
            if (promotionItem.BusinessObject.HasStock && promotionItem.Available < 0) {
                await View.ShowWarningAsync(Resources.Promotions_StockExceeded);
                promotionItem.Counter = promotionItem.Stock - promotionItem.Granted;

                return await TryUpdatePromotionCounterAsync(header, promotionItem);
            }

            // An applied promotion either updates its lines in place or is removed and applied
            // again. One that is not applied is applied when it can be.
            if (header.IsPromotionApplied(promotionItem.ID)) {
                if (header.IsPromotionCounterAutoUpdateable(promotionItem.BusinessObject)) {
                    await AutoUpdatePromotionCounterAsync(header, promotionItem);
                    wasPromotionApplied = true;
                }
                else {
                    RemovePromotionCore(header, promotionItem, false, true, false);
                    if (promotionItem.CanBeApplied) {
                        ApplyPromotion(header, promotionItem);
                    }
                    wasPromotionApplied = true;
                }
            }
            else if (promotionItem.CanBeApplied) {
                ApplyPromotion(header, promotionItem);
                wasPromotionApplied = true;
            }

            return wasPromotionApplied;
        }

        private async Task AutoUpdatePromotionCounterAsync(UHeader header, PromotionInfoRowItem promotionItem) {
            // Goes through every line tied to the promotion, adjusting quantities to the new
            // counter. It stops at the first stock or minimum-quantity problem, after restoring
            // the previous counter.
            bool stockExceeded = false;
            bool minQuantityUnavailable = false;

            List<int> computedBonusIDs = new List<int>();
            foreach (UDetail detail in header.Details) {
                UDetailPromotionConditionLink conditionLink = detail.GetPromotionConditionLink();
                UDetailPromotionBonusLink bonusLink = detail.GetPromotionBonusLink();

                bool hasCondition = conditionLink != null && conditionLink.PromotionID == promotionItem.ID;
                bool hasBonus = bonusLink != null && bonusLink.PromotionID == promotionItem.ID;
                if (hasCondition || hasBonus) {
                    // origCounter starts at 1 and becomes the condition counter and/or the largest
                    // bonus counter of the line.
                    int origCounter = 1;

                    decimal origQuantity = 0;
                    decimal newQuantity = 0;

                    bool shouldUpdateQuantity = true;
                    if (hasCondition) {
                        origCounter = conditionLink.Counter;

                        origQuantity = conditionLink.Quantity;
                        detail.UpdatePromotionConditionCounter(promotionItem.Counter);
                        newQuantity = conditionLink.Quantity;
                    }

                    // Quantities are rounded up for condition lines and down for lines that carry
                    // a bonus, when converting from the basic unit.
                    MathRounding measureUnitRounding = MathRounding.Up;
                    if (hasBonus) {
                        origCounter = Math.Max(origCounter, bonusLink.Counter);

                        PromotionBonusInfo bonusInfo = promotionItem.BusinessObject.GetBonusInfo(bonusLink.PromotionBonusID);
                        if (bonusInfo.BonusType == PromotionBonusType.Quantity) {
                            // Quantity bonuses add to the condition quantity; other bonus types
                            // keep the larger of the two.
                            origQuantity += bonusLink.Quantity;
                        }
                        else {
                            origQuantity = Math.Max(origQuantity, bonusLink.Quantity);
                        }

                        detail.UpdatePromotionBonusCounter(promotionItem.Counter, promotionItem.IsPackage, bonusInfo.BonusType, hasCondition);

                        if (bonusInfo.BonusType == PromotionBonusType.Value) {
                            // A value bonus changes the quantity only when the line is also a
                            // condition line.
                            shouldUpdateQuantity = hasCondition;
                        }

                        if (bonusInfo.BonusType == PromotionBonusType.Quantity) {
                            newQuantity += bonusLink.Quantity;
                        }
                        else if (bonusInfo.BonusType == PromotionBonusType.Value) {
                            newQuantity = Math.Max(newQuantity, bonusLink.Quantity);
                        }
                        else {
                            // Other bonus types turn bonus × counter into a quantity at the
                            // product price. For example, bonus 10, counter 3 and price 4 gives
                            // 7.5 before rounding to the unit's precision. A price of 0 gives 1,
                            // and a rounded 0 falls back to the unit quantity.
                            UPromotionBonusProduct bonusProduct = promotionItem.FindBonusConfiguredProduct(detail.Product.ID);
                            decimal bonusQuantity = bonusProduct.Price == 0
                                ? decimal.One
                                : MathHelper.Round(bonusInfo.Bonus * promotionItem.Counter / bonusProduct.Price, bonusProduct.MeasureUnit.Precision, MathRounding.Closest);

                            if (bonusQuantity == 0) {
                                bonusQuantity = bonusProduct.GetUnitQuantity();
                            }

                            newQuantity = Math.Max(newQuantity, bonusQuantity);
                        }

                        measureUnitRounding = MathRounding.Down;
                    }

                    if (shouldUpdateQuantity) {
                        // When the counter rises, the quantity is raised to at least the new need
                        // and is never lowered.
                        if (origCounter < promotionItem.Counter) {
                            if (header.Main) {
                                detail.Product.Quantity = Math.Max(detail.Product.Quantity, detail.Product.ConvertFromBasicQuantity(newQuantity, measureUnitRounding));
                            }
                            else {
                                detail.Product.RetailQuantity = Math.Max(detail.Product.RetailQuantity, detail.Product.ConvertFromBasicQuantity(newQuantity, measureUnitRounding));
                            }
                        }
                        else if (origCounter > promotionItem.Counter) {
                            // When the counter falls, the quantity freed is subtracted. For
                            // example, 12 − 4 = 8. A result of zero or less becomes one unit.
                            decimal recalculatedQuantity = (header.Main ? detail.Product.Quantity : detail.Product.RetailQuantity) - detail.Product.ConvertFromBasicQuantity(origQuantity - newQuantity, measureUnitRounding);
                            if (recalculatedQuantity <= 0) {
                                recalculatedQuantity = detail.Product.GetUnitQuantity();
                            }

                            if (header.Main) {
                                detail.Product.Quantity = recalculatedQuantity;
                            }
                            else {
                                detail.Product.RetailQuantity = recalculatedQuantity;
                            }
                        }
                    }

                    // A higher counter that needs more than the stock, except for POSM products
                    // outside sales, restores the old counter, recalculates and warns.
                    if (Permissions.IsOperationBasedOnStock && (origCounter < promotionItem.Counter) &&
                        (!detail.Product.IsPOSM || Operation == Operation.Sale) && detail.Product.Stock < newQuantity) {
                        stockExceeded = true;
                        promotionItem.Counter = origCounter;
                        await TryUpdatePromotionCounterAsync(header, promotionItem);

                        await View.ShowWarningAsync(string.Format(
                            Resources.Promotions_CounterStockWarning,
                            detail.Product.Name));
                        break;
                    }

                    // A lower counter that leaves the line under its basic minimum restores the
                    // old counter in the same way.
                    if (origCounter > promotionItem.Counter &&
                        (!detail.Product.IsPOSM || Operation == Operation.Sale) &&
                        detail.Product.BasicMinQuantity > 0 &&
                        detail.Product.BasicQuantity < detail.Product.BasicMinQuantity) {
                        minQuantityUnavailable = true;
                        promotionItem.Counter = origCounter;
                        await TryUpdatePromotionCounterAsync(header, promotionItem);

                        await View.ShowWarningAsync(string.Format(
                            Resources.Promotions_CounterMinQuantityWarning,
                            Utilities.FormatQuantityValue(detail.Product.BasicMinQuantity, detail.Product.BaseMeasureUnit, true),
                            detail.Product.Name));
                        break;
                    }

                    // Each bonus is recorded once so its shares can be recomputed after the loop.
                    if ((bonusLink != null) && (!computedBonusIDs.Contains(bonusLink.PromotionBonusID))) {
                        computedBonusIDs.Add(bonusLink.PromotionBonusID);
                    }
                }
            }

            // Bonus shares are recomputed only when no quantity was reverted.
            if (!stockExceeded && !minQuantityUnavailable) {
                foreach (int promotionBonusID in computedBonusIDs) {
                    UDetail[] bonusDetails = header.Details.Where(d => d.IsPromotionBonusApplied(promotionBonusID)).ToArray();
                    // The total basic value of every line using this bonus is the base for shares
                    // of percentage bonuses.
                    decimal totalValue = header.Main
                        ? bonusDetails.Sum(d => d.Product.ComputeBasicValue(d.Product.BasicQuantity))
                        : bonusDetails.Sum(d => d.Product.ComputeBasicValue(d.Product.BasicRetailQuantity));

                    foreach (UDetail bonusDetail in bonusDetails) {
                        UDetailPromotionBonusLink bonusLink = bonusDetail.GetPromotionBonusLink();
                        PromotionBonusInfo bonusInfo = bonusLink.BonusInfo;
                        decimal quantity = header.Main ? bonusDetail.Product.BasicQuantity : bonusDetail.Product.BasicRetailQuantity;
                        decimal value = bonusDetail.Product.ComputeBasicValue(quantity);

                        switch (bonusInfo.BonusType) {
                            case PromotionBonusType.Percent:
                                // Share = min(1, bonus × counter / total). For example, 50 × 2 /
                                // 400 = 0.25; a total of 0 gives 0.
                                decimal conditionPercent = totalValue == 0
                                    ? 0
                                    : Math.Min(decimal.One, bonusInfo.Bonus * bonusLink.Counter / totalValue);

                                bonusLink.SetContent(new UDetailPromotionBonusLink.Content(value * conditionPercent, quantity * conditionPercent,
                                    conditionPercent, bonusLink.MarkOut, bonusLink.Counter));
                                break;

                            case PromotionBonusType.Value:
                                // A value bonus uses the bonus itself as the rate on the line's
                                // value and quantity.
                                decimal val = bonusInfo.Bonus;
                                bonusLink.SetContent(new UDetailPromotionBonusLink.Content(value * val, quantity * val, val,
                                    bonusLink.MarkOut, bonusLink.Counter));
                                break;

                            case PromotionBonusType.Quantity:
                                // A quantity bonus records which fraction of the line's quantity
                                // is free.
                                bonusLink.Percent = bonusLink.Quantity / quantity;
                                break;
                        }

                        bonusDetail.GetPromotionBonusInfo()?.UpdateFrom(bonusLink);
                    }
                }

                // The header is computed again, then the promotion's configurations are rebuilt
                // from it.
                header.Compute(true);
                promotionItem.InitializeConfigurations(header);
            }
        }

        private void RemovePromotionCore(UHeader header, PromotionInfoRowItem promotion, bool onlyFromBonus, bool deleteProducts, bool resetCounter) {
            // The header drops its promotion links; deleteProducts also removes the lines it
            // added.
            header.RemovePromotion(promotion.ID, onlyFromBonus, deleteProducts);

            // Remove POSM bonus
            foreach (UDetail detail in header.Details.Where(detail => detail.Product.IsPOSM).ToArray()) {
                if (promotion.FindBonusConfiguredProduct(detail.ProductID) != null) {
                    header.Reset(detail, false);
                }
            }

            if (deleteProducts) {
                // After deletion, lines left with zero quantity are removed from the header.
                header.Refresh();
                header.Details.RemoveAll(d => d.Quantity == 0);
            }

            if (resetCounter) {
                promotion.ResetCounter();
            }
        }

        private bool ApplyPromotion(UHeader header, PromotionInfoRowItem promotion) {
            if (!promotion.Used) {
                throw new BugCheckException("Promotion must be marked for use in order to apply it.");
            }

            // If the promotion configuration is no longer valid remove it from header
            if (!promotion.CanBeApplied) {
                // A promotion whose configuration can no longer be applied is taken off the
                // header, and the method returns false.
                header.RemovePromotion(promotion.ID, false, false);
                return false;
            }

            // Applied discounts are removed before the promotion lines are built, and they must be
            // applied again afterwards.
            header.RemoveAppliedDiscounts();

            IList<int> appliedBonusIDs = new List<int>();
            foreach (PromotionConditionInfo conditionInfo in promotion.BusinessObject.Conditions) {
                PromotionConditionConfiguration conditionConfiguration = promotion.GetConditionConfiguration(conditionInfo, false);

                // Order condition products descending by promotion evaluation
                List<UPromotionConditionProduct> sorteredPromotionConfiguredConditionProducts = conditionConfiguration.Products
                    .Where(p => p.Quantity > 0)
                    .OrderByDescending(p => p, new UPromotionConditionProduct.PromotionEvaluationComparer(conditionInfo))
                        .ToList();

                // The condition products are sorted with the best evaluation first, and they use
                // up the condition value in that order.
                decimal totalConditionValue = conditionConfiguration.ConditionValue;
                foreach (UPromotionConditionProduct promotionConfiguredConditionProduct in sorteredPromotionConfiguredConditionProducts) {
                    UDetail detail = GetUDetail(header, promotionConfiguredConditionProduct);
                    // The condition link content comes from the remaining value. The bonus product
                    // that pairs with this condition product, if any, is applied on the same line.
                    UDetailPromotionConditionLink.Content conditionLinkContent = EvaluatePromotionCondition(conditionInfo, promotionConfiguredConditionProduct, promotion.Counter, ref totalConditionValue);

                    int? bonusID;
                    decimal overallBonusEvaluationValue;
                    UPromotionBonusProduct promotionConfiguredBonusProduct = FindConfiguredPromotionBonusProduct(promotion, promotionConfiguredConditionProduct, out bonusID, out overallBonusEvaluationValue);
                    if (promotionConfiguredBonusProduct != null) {
                        appliedBonusIDs.Add(promotionConfiguredBonusProduct.ID);
                    }

                    detail.ApplyPromotion(promotion.BusinessObject, conditionInfo.ID, promotionConfiguredConditionProduct, conditionLinkContent, bonusID, promotionConfiguredBonusProduct, promotion.Counter, overallBonusEvaluationValue);
                }
            }

            // Add the remaining bonus products of the selected group
            foreach (PromotionBonusInfo bonusInfo in promotion.SelectedBonusGroup) {
                // Bonus products not yet applied through a condition pairing are added for each
                // validated bonus of the selected group.
                if (promotion.IsBonusValidated(bonusInfo)) {
                    PromotionBonusConfiguration bonusConfiguration = promotion.GetBonusConfiguration(bonusInfo, false);
                    decimal overallBonusEvaluationValue = bonusConfiguration.GetOverallEvaluationValue();
                    foreach (UPromotionBonusProduct promotionConfiguredBonusProduct in bonusConfiguration.Products.Where(p => p.Quantity > 0)) {
                        if (!appliedBonusIDs.Contains(promotionConfiguredBonusProduct.ID)) {
                            UDetail detail = GetUDetail(header, promotionConfiguredBonusProduct);

                            detail.ApplyPromotion(promotion.BusinessObject, null, null, UDetailPromotionConditionLink.Content.Empty, bonusInfo.ID, promotionConfiguredBonusProduct, promotion.Counter, overallBonusEvaluationValue);

                            appliedBonusIDs.Add(promotionConfiguredBonusProduct.ID);
                        }
                    }
                }
            }

            // The header is refreshed once after every line has been applied.
            header.Refresh();

            return true;
        }

        private UDetail GetUDetail<T>(UHeader header, T promotionProduct) where T : UPromotionProduct<T> {
            // Creates a missing line. It takes the discounts and employee stock of a deleted line
            // for the same product, so applying again keeps earlier choices.
            UDetail result = header.Details.GetByProductID(promotionProduct.ID);
            if (result == null) {
                result = UDetail.CreateNew(promotionProduct);

                // Retain the old discounts and retail quantity when applying the promotion again
                UDetail lastDeletedDetail = header.Details.DeletedItems.FirstOrDefault(d => d.ProductID == promotionProduct.ID);
                if (lastDeletedDetail != null) {
                    result.ImportDiscounts(lastDeletedDetail);
                    result.ImportEmployeeStock(lastDeletedDetail);
                }

                header.Details.Add(result);
            }
            return result;
        }

        private UPromotionBonusProduct FindConfiguredPromotionBonusProduct(PromotionInfoRowItem promotion, UPromotionConditionProduct conditionPromotionProduct, out int? bonusID, out decimal overallBonusEvaluationValue) {
            // A missing bonus product, or one with zero quantity, gives null and a null bonus ID.
            overallBonusEvaluationValue = default(decimal);
            UPromotionBonusProduct bonusPromotionProduct = promotion.FindBonusConfiguredProduct(conditionPromotionProduct.ID, true, out bonusID);
            if (bonusPromotionProduct == null || bonusPromotionProduct.Quantity == 0) {
                bonusID = null;
                return null;
            }

            PromotionBonusInfo bonusInfo = promotion.SelectedBonusGroup.GetByID(bonusID.Value);
            // Only percentage bonuses need the overall evaluation value; other types leave 0.
            if (bonusInfo.BonusType == PromotionBonusType.Percent) {
                PromotionBonusConfiguration bonusConfiguration = promotion.GetBonusConfiguration(bonusInfo, false);
                overallBonusEvaluationValue = bonusConfiguration.GetOverallEvaluationValue();
            }

            return bonusPromotionProduct;
        }

        private UDetailPromotionConditionLink.Content EvaluatePromotionCondition(PromotionConditionInfo conditionInfo, UPromotionConditionProduct conditionPromotionProduct, int counter, ref decimal remainingConditionValue) {
            UDetailPromotionConditionLink.Content result = UDetailPromotionConditionLink.Content.Empty;
            decimal quantity = 0;
            decimal value = 0;

            // Once the remaining condition value is used up, later products add nothing except a
            // possible extra condition.
            if (remainingConditionValue > 0) {
                switch (conditionInfo.ConditionType) {
                    case PromotionConditionType.Quantity:
                        // The quantity is the smaller of the product's quantity and the remaining
                        // condition, both converted from the condition's unit to the base unit.
                        // The amount taken is subtracted in the condition's unit.
                        ProductMeasureUnitInfo productMeasureUnit = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(conditionPromotionProduct.ID, conditionInfo.MeasureUnitID.Value);

                        quantity = Math.Min(
                            ProductMeasureUnitInfo.ConvertQuantity(conditionPromotionProduct.ConvertQuantity(conditionInfo.MeasureUnitID.Value, MathRounding.Closest), productMeasureUnit, conditionPromotionProduct.BaseMeasureUnit),
                            ProductMeasureUnitInfo.ConvertQuantity(remainingConditionValue, productMeasureUnit, conditionPromotionProduct.BaseMeasureUnit));

                        value = conditionPromotionProduct.ComputeBasicValue(quantity);

                        remainingConditionValue -= ProductMeasureUnitInfo.ConvertQuantity(quantity, conditionPromotionProduct.BaseMeasureUnit, productMeasureUnit);
                        break;

                    case PromotionConditionType.Value:
                        // A product worth more than what remains contributes only part of its
                        // quantity. For example, 30 remaining at price 8 gives 3.75, rounded down
                        // to the base unit's precision.
                        if (remainingConditionValue < conditionPromotionProduct.Value) {
                            quantity = MathHelper.Round(remainingConditionValue / conditionPromotionProduct.Price, conditionPromotionProduct.BaseMeasureUnit.Precision, MathRounding.Down);
                            value = conditionPromotionProduct.ComputeBasicValue(quantity);
                        }
                        else {
                            value = conditionPromotionProduct.Value;
                            quantity = conditionPromotionProduct.BasicQuantity;
                        }

                        remainingConditionValue -= value;
                        break;
                }
            }

            if (conditionPromotionProduct.ExtraCondition != null) {
                // An extra condition sets a minimum quantity of its condition × counter in base
                // units, and the value is recomputed when that minimum applies.
                decimal extraQuantity = ProductMeasureUnitInfo.ConvertQuantity(conditionPromotionProduct.ExtraCondition.Condition, conditionPromotionProduct.ID, conditionPromotionProduct.ExtraCondition.MeasureUnitID.Value, conditionPromotionProduct.BaseMeasureUnitID) * counter;
                if (extraQuantity > quantity) {
                    quantity = extraQuantity;
                    value = conditionPromotionProduct.ComputeBasicValue(quantity);
                }
            }

            // A zero quantity leaves the empty content.
            if (quantity > 0) {
                result = new UDetailPromotionConditionLink.Content(value, quantity, DiscountMarkOutMode.None, counter);
            }

            return result;
        }

        private bool CheckStockAvailability(PromotionInfoRowItem promotion, out string reason) {
            reason = string.Empty;

            // Stock is checked only in operations based on stock.
            if (!Permissions.IsOperationBasedOnStock) {
                return true;
            }

            foreach (PromotionConditionInfo conditionInfo in promotion.BusinessObject.Conditions) {
                PromotionConditionConfiguration conditionConfiguration = promotion.GetConditionConfiguration(conditionInfo, false);
                // Only conditions configured with a single product are checked against stock; the
                // first one over stock gives the reason.
                if (conditionConfiguration != null && conditionConfiguration.Products.Count == 1) {
                    UPromotionConditionProduct conditionProduct = conditionConfiguration.Products[0];

                    conditionConfiguration.Products[0].GetQuantityBasedOnStock(conditionProduct.Quantity, out bool stockExceeded);
                    if (stockExceeded) {
                        reason = string.Format(Resources.Promotions_NotApplicableByStock, conditionProduct.Name);
                        return false;
                    }
                }
            }

            return true;
        }

        private void UpdatePromotions(UHeader header, UDetail currentDetail) {
            // Only a line that carries a bonus link is updated.
            var bonusLink = currentDetail?.GetPromotionBonusLink();
            if (bonusLink != null) {
                var appliedPromotion = currentDetail.GetAppliedPromotion();

                PromotionBonusInfo bonusInfo = appliedPromotion.GetBonusInfo(bonusLink.PromotionBonusID);
                // A percentage bonus is shared again across every line using it, in proportion to
                // each line's basic value.
                if (bonusInfo.BonusType == PromotionBonusType.Percent) {
                    // Update link information
                    List<UDetail> promotionBonusDetails = header.Details.Where(d => d.IsPromotionApplied(appliedPromotion.ID)).ToList();

                    decimal totalBooningValue = 0;
                    foreach (UDetail detail in promotionBonusDetails) {
                        UDetailPromotionBonusLink detailBonusLink = detail.GetPromotionBonusLink();
                        if (detailBonusLink != null && (detailBonusLink.PromotionBonusID == bonusInfo.ID)) {
                            totalBooningValue += detail.Product.ComputeBasicValue(detail.BasicQuantity);
                        }
                    }

                    // Share = min(1, bonus × counter / total value). For example, 30 × 1 / 120 =
                    // 0.25.
                    decimal bonusPercent = (totalBooningValue == 0) ? 0 : Math.Min(decimal.One, bonusInfo.Bonus * bonusLink.Counter / totalBooningValue);
                    foreach (UDetail detail in promotionBonusDetails) {
                        UDetailPromotionBonusLink detailBonusLink = detail.GetPromotionBonusLink();
                        if (detailBonusLink != null && (detailBonusLink.PromotionBonusID == bonusInfo.ID)) {
                            decimal bonusValue = bonusPercent * detail.Product.ComputeBasicValue(detail.BasicQuantity);
                            decimal bonusQuantity = bonusPercent * detail.BasicQuantity;

                            detailBonusLink.SetContent(new UDetailPromotionBonusLink.Content(bonusValue, bonusQuantity, bonusPercent, detailBonusLink.MarkOut, detailBonusLink.Counter));
                            detail.GetPromotionBonusInfo()?.UpdateFrom(detailBonusLink);
                        }
                    }
                }
                else {
                    // A value bonus uses the bonus as the rate on this line's value and quantity.
                    if (bonusInfo.BonusType == PromotionBonusType.Value) {
                        decimal bonusValue = bonusInfo.Bonus;

                        decimal value = bonusValue * currentDetail.Product.ComputeBasicValue(currentDetail.BasicQuantity);
                        decimal quantity = bonusValue * currentDetail.BasicQuantity;

                        bonusLink.SetContent(new UDetailPromotionBonusLink.Content(value, quantity, bonusValue, bonusLink.MarkOut, bonusLink.Counter));
                        currentDetail.GetPromotionBonusInfo()?.UpdateFrom(bonusLink);
                    }
                    else {
                        UDetailPromotionBonusInfo bonusDetailInfo = currentDetail.GetPromotionBonusInfo();
                        // A value-type promotion turns the link value into a rate capped at 1. For
                        // example, 20 of 80 gives 0.25. Otherwise the rate is the free quantity
                        // divided by the line's basic quantity.
                        if (appliedPromotion.IsValueBonus) {
                            decimal value = currentDetail.Product.ComputeBasicValue(currentDetail.BasicQuantity);
                            decimal bonusPercent = Math.Min(bonusLink.Value / value, 1.0m);

                            bonusLink.SetContent(new UDetailPromotionBonusLink.Content(bonusLink.Value, bonusLink.Quantity, bonusPercent, bonusLink.MarkOut, bonusLink.Counter));
                            if (bonusDetailInfo != null) {
                                bonusDetailInfo.UpdateFrom(bonusLink);
                            }
                        }
                        else {
                            bonusLink.Percent = bonusLink.Quantity / currentDetail.BasicQuantity;
                            if (bonusDetailInfo != null) {
                                bonusDetailInfo.Percent = bonusLink.Percent;
                            }
                        }
                    }
                }
            }
        }

        #endregion Promotions
    }
}
