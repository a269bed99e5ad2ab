#pragma warning disable 1591

namespace Fenrovo.Taltedex.Presenters.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Sales generate automatic client mail for Fenrovo about orders and sales with status VALIDAT.
        /// </summary>
        public static string Operations_AutomaticMailBody {
            get {
                return ResourceManager.GetString("Operations_AutomaticMailBody", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot modify incomplete order.
        /// </summary>
        public static string Operations_CannotModifyIncompleteReturn {
            get {
                return ResourceManager.GetString("Operations_CannotModifyIncompleteReturn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stock for one or more products is zero. When synchronizing the order to destination, please check again stock before synchronizing..
        /// </summary>
        public static string Operations_CannotModifyOrder_ProductsWithoutStock {
            get {
                return ResourceManager.GetString("Operations_CannotModifyOrder_ProductsWithoutStock", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown operation.
        /// </summary>
        public static string Operations_CannotModifyUnknownOrder {
            get {
                return ResourceManager.GetString("Operations_CannotModifyUnknownOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown operation.
        /// </summary>
        public static string Operations_CannotModifyUnknownReturn {
            get {
                return ResourceManager.GetString("Operations_CannotModifyUnknownReturn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown operation.
        /// </summary>
        public static string Operations_CannotModifyUnknownSale {
            get {
                return ResourceManager.GetString("Operations_CannotModifyUnknownSale", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check customer&apos;s status.
        /// </summary>
        public static string Operations_CheckCustomerStatus {
            get {
                return ResourceManager.GetString("Operations_CheckCustomerStatus", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation completed, modifications are NOT synchronized.
        ///Please connect to the internet to synchronize changes and check the restrictions.
        ///
        ///Checking restrictions, this may take a while...
        ///.
        /// </summary>
        public static string Operations_CheckingRestrictions {
            get {
                return ResourceManager.GetString("Operations_CheckingRestrictions", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This order is finalized for sale, changes will not be available afterwards.
        ///Do you want to finalize?.
        /// </summary>
        public static string Operations_ConfirmFinalizeOrder {
            get {
                return ResourceManager.GetString("Operations_ConfirmFinalizeOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This return is finalized for sale, changes will not be available afterwards.
        ///Do you want to finalize?
        ///.
        /// </summary>
        public static string Operations_ConfirmFinalizeReturn {
            get {
                return ResourceManager.GetString("Operations_ConfirmFinalizeReturn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This sale is finalized for sale, changes will not be available afterwards.
        ///Do you want to finalize?.
        /// </summary>
        public static string Operations_ConfirmFinalizeSale {
            get {
                return ResourceManager.GetString("Operations_ConfirmFinalizeSale", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required credit for this order will exceed customer&apos;s maximum credit.
        ///
        ///Max Credit: {0}
        ///Estimated Credit: {1}
        ///
        ///
        ///Do you want to continue?.
        /// </summary>
        public static string Operations_CreditExceededForOrder {
            get {
                return ResourceManager.GetString("Operations_CreditExceededForOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required credit for this sale will exceed customer&apos;s maximum credit.
        ///
        ///Max Credit: {0}
        ///Estimated Credit: {1}
        ///
        ///
        ///Do you want to continue?.
        /// </summary>
        public static string Operations_CreditExceededForSale {
            get {
                return ResourceManager.GetString("Operations_CreditExceededForSale", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Without VAT {0}.
        /// </summary>
        public static string Operations_CurrencyPrice {
            get {
                return ResourceManager.GetString("Operations_CurrencyPrice", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit Price Validation in {0}.
        /// </summary>
        public static string Operations_CurrencyPriceValidation {
            get {
                return ResourceManager.GetString("Operations_CurrencyPriceValidation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Price with promotion {0}.
        /// </summary>
        public static string Operations_CurrencyPriceWithPromotion {
            get {
                return ResourceManager.GetString("Operations_CurrencyPriceWithPromotion", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With VAT {0}.
        /// </summary>
        public static string Operations_CurrencyPriceWithVAT {
            get {
                return ResourceManager.GetString("Operations_CurrencyPriceWithVAT", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Attributes.
        /// </summary>
        public static string Operations_CustomAttributes {
            get {
                return ResourceManager.GetString("Operations_CustomAttributes", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer {0} is blocked for orders..
        /// </summary>
        public static string Operations_CustomerBlockedForOrder {
            get {
                return ResourceManager.GetString("Operations_CustomerBlockedForOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer {0} is blocked for returns..
        /// </summary>
        public static string Operations_CustomerBlockedForReturn {
            get {
                return ResourceManager.GetString("Operations_CustomerBlockedForReturn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer {0} is blocked for sales..
        /// </summary>
        public static string Operations_CustomerBlockedForSale {
            get {
                return ResourceManager.GetString("Operations_CustomerBlockedForSale", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer {0} is blocked until {1}.
        /// </summary>
        public static string Operations_CustomerExtendedBlockedForOrder {
            get {
                return ResourceManager.GetString("Operations_CustomerExtendedBlockedForOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer {0} is blocked for returns until {1}.
        /// </summary>
        public static string Operations_CustomerExtendedBlockedForReturn {
            get {
                return ResourceManager.GetString("Operations_CustomerExtendedBlockedForReturn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer {0} is blocked for sales until {1}.
        /// </summary>
        public static string Operations_CustomerExtendedBlockedForSale {
            get {
                return ResourceManager.GetString("Operations_CustomerExtendedBlockedForSale", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer Stock.
        /// </summary>
        public static string Operations_CustomerStock {
            get {
                return ResourceManager.GetString("Operations_CustomerStock", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Damaged:.
        /// </summary>
        public static string Operations_Damaged {
            get {
                return ResourceManager.GetString("Operations_Damaged", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivered value:.
        /// </summary>
        public static string Operations_DeliveredTotalValue {
            get {
                return ResourceManager.GetString("Operations_DeliveredTotalValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivered quantity:.
        /// </summary>
        public static string Operations_DeliveredWeight {
            get {
                return ResourceManager.GetString("Operations_DeliveredWeight", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Date:.
        /// </summary>
        public static string Operations_DeliveryDate {
            get {
                return ResourceManager.GetString("Operations_DeliveryDate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Depot Stock.
        /// </summary>
        public static string Operations_DepotStock {
            get {
                return ResourceManager.GetString("Operations_DepotStock", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type Derogation:.
        /// </summary>
        public static string Operations_DerogationReason {
            get {
                return ResourceManager.GetString("Operations_DerogationReason", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A derogation request for this order is in pending. It can be sent only new products to the derogation request.
        ///Are you sure you want to continue?.
        /// </summary>
        public static string Operations_DerogationRequestInPending {
            get {
                return ResourceManager.GetString("Operations_DerogationRequestInPending", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation completed, modifications are NOT synchronized.
        ///Please connect to the internet to synchronize changes and request derogation.
        ///
        ///Sending derogation, this may take a while...
        ///.
        /// </summary>
        public static string Operations_DerogationSendConfirmation {
            get {
                return ResourceManager.GetString("Operations_DerogationSendConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Derogation Status&gt;.
        /// </summary>
        public static string Operations_DerogationStatus {
            get {
                return ResourceManager.GetString("Operations_DerogationStatus", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        public static string Operations_Details {
            get {
                return ResourceManager.GetString("Operations_Details", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation completed, modifications are NOT synchronized.
        ///Please connect to the internet to synchronize changes and request derogation.
        ///
        ///Sending derogation, this may take a while...
        ///.
        /// </summary>
        public static string Operations_DiscountDerogationConfirmation {
            get {
                return ResourceManager.GetString("Operations_DiscountDerogationConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Without VAT (discount {1}%).
        /// </summary>
        public static string Operations_DiscountedCurrencyPrice {
            get {
                return ResourceManager.GetString("Operations_DiscountedCurrencyPrice", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This product has a maximum discount of {0}% (Without VAT) with final unit price {1}.
        ///(Unit Price Validation).
        /// </summary>
        public static string Operations_DiscountedCurrencyPriceValidation {
            get {
                return ResourceManager.GetString("Operations_DiscountedCurrencyPriceValidation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Without VAT {0} (discount {1}%).
        /// </summary>
        public static string Operations_DiscountedPrice {
            get {
                return ResourceManager.GetString("Operations_DiscountedPrice", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This product has a maximum discount of {0}% (Without VAT).
        ///Maximum sale price for this product is {1} (Without VAT)You must change QUANTITY or edit UNIT PRICE column..
        /// </summary>
        public static string Operations_DiscountedPriceValidationError {
            get {
                return ResourceManager.GetString("Operations_DiscountedPriceValidationError", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This product has a maximum discount of {0}% (Without VAT).
        ///Maximum sale price for this product is {1} (Without VAT).
        /// </summary>
        public static string Operations_DiscountedPriceValidationWarning {
            get {
                return ResourceManager.GetString("Operations_DiscountedPriceValidationWarning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With VAT {0} (discount {1}%).
        /// </summary>
        public static string Operations_DiscountedPriceWithVAT {
            get {
                return ResourceManager.GetString("Operations_DiscountedPriceWithVAT", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discount percentage:.
        /// </summary>
        public static string Operations_DiscountPercent {
            get {
                return ResourceManager.GetString("Operations_DiscountPercent", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;No distributor name&gt;.
        /// </summary>
        public static string Operations_Distributor {
            get {
                return ResourceManager.GetString("Operations_Distributor", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distribution Depot.
        /// </summary>
        public static string Operations_DistributorDepot {
            get {
                return ResourceManager.GetString("Operations_DistributorDepot", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is a promotion product for which exclusivity order is active at this time.
        ///Other products which are not in promotion do not count for exclusiv budget.
        ///This order is an exclusiv order and non promotional products will not be accepted on synchronisation.
        ///.
        /// </summary>
        public static string Operations_ExclusivePromotionWarning {
            get {
                return ResourceManager.GetString("Operations_ExclusivePromotionWarning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finalized.
        /// </summary>
        public static string Operations_Finished {
            get {
                return ResourceManager.GetString("Operations_Finished", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generating order for customer {0}.
        /// </summary>
        public static string Operations_GeneratingOrder {
            get {
                return ResourceManager.GetString("Operations_GeneratingOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generating sale for customer {0}.
        /// </summary>
        public static string Operations_GeneratingSale {
            get {
                return ResourceManager.GetString("Operations_GeneratingSale", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global Promo:.
        /// </summary>
        public static string Operations_GlobalDiscounts {
            get {
                return ResourceManager.GetString("Operations_GlobalDiscounts", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header.
        /// </summary>
        public static string Operations_Header {
            get {
                return ResourceManager.GetString("Operations_Header", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order Promo:.
        /// </summary>
        public static string Operations_LineDiscounts {
            get {
                return ResourceManager.GetString("Operations_LineDiscounts", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line No.
        /// </summary>
        public static string Operations_LineNo {
            get {
                return ResourceManager.GetString("Operations_LineNo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Related:.
        /// </summary>
        public static string Operations_Links {
            get {
                return ResourceManager.GetString("Operations_Links", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment:.
        /// </summary>
        public static string Operations_MainComment {
            get {
                return ResourceManager.GetString("Operations_MainComment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main Order.
        /// </summary>
        public static string Operations_MainOrder {
            get {
                return ResourceManager.GetString("Operations_MainOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum discount percentage {0}% (Without VAT{1}) exceeded for customer!.
        /// </summary>
        public static string Operations_MainOrderMaxDiscountExceeded {
            get {
                return ResourceManager.GetString("Operations_MainOrderMaxDiscountExceeded", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value of order without VAT must be minimum {0} for customer to validate this order. 
        ///
        ///The value of the order will increase after processing discounts..
        /// </summary>
        public static string Operations_MainOrderMinValueRestriction {
            get {
                return ResourceManager.GetString("Operations_MainOrderMinValueRestriction", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity:.
        /// </summary>
        public static string Operations_MainQuantity {
            get {
                return ResourceManager.GetString("Operations_MainQuantity", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;No management unit&gt;.
        /// </summary>
        public static string Operations_ManagementUnit {
            get {
                return ResourceManager.GetString("Operations_ManagementUnit", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Price Without VAT {0}.
        /// </summary>
        public static string Operations_MinPrice {
            get {
                return ResourceManager.GetString("Operations_MinPrice", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min Price With VAT {0}.
        /// </summary>
        public static string Operations_MinPriceWithVAT {
            get {
                return ResourceManager.GetString("Operations_MinPriceWithVAT", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum quantity for this product is {0} (coefficient {1} OUT = {2} IN)
        ///(Stock and Price Validation)
        ///.
        /// </summary>
        public static string Operations_MinQuantityStockValidation {
            get {
                return ResourceManager.GetString("Operations_MinQuantityStockValidation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum quantity for this product is {0} (coefficient {1}).
        ///(Min.Quantity Validation).
        /// </summary>
        public static string Operations_MinQuantityValidation {
            get {
                return ResourceManager.GetString("Operations_MinQuantityValidation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value of the order must be minimum {0} (Without VAT) to apply discounts..
        /// </summary>
        public static string Operations_MinValueForDiscountsMainOrderRestriction {
            get {
                return ResourceManager.GetString("Operations_MinValueForDiscountsMainOrderRestriction", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value of the order must be minimum {0} (Without VAT) to apply discounts..
        /// </summary>
        public static string Operations_MinValueForDiscountsRetailOrderRestriction {
            get {
                return ResourceManager.GetString("Operations_MinValueForDiscountsRetailOrderRestriction", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value of the sale must be minimum {0} (Without VAT) to apply discounts..
        /// </summary>
        public static string Operations_MinValueForDiscountsSaleRestriction {
            get {
                return ResourceManager.GetString("Operations_MinValueForDiscountsSaleRestriction", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing exchange rate from {0} to {1}. Cannot convert unit price..
        /// </summary>
        public static string Operations_MissingExchangeRate {
            get {
                return ResourceManager.GetString("Operations_MissingExchangeRate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is a pending order for customer {0}.
        ///Do you want to modify order?.
        /// </summary>
        public static string Operations_ModifyPendingOrder {
            get {
                return ResourceManager.GetString("Operations_ModifyPendingOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify all pending orders;.
        /// </summary>
        public static string Operations_ModifyPendingOrders {
            get {
                return ResourceManager.GetString("Operations_ModifyPendingOrders", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is a pending return for customer {0}.
        ///Do you want to modify return?.
        /// </summary>
        public static string Operations_ModifyPendingReturn {
            get {
                return ResourceManager.GetString("Operations_ModifyPendingReturn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify pending returns.
        /// </summary>
        public static string Operations_ModifyPendingReturns {
            get {
                return ResourceManager.GetString("Operations_ModifyPendingReturns", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is a pending sale for customer {0}.
        ///Do you want to modify sale?.
        /// </summary>
        public static string Operations_ModifyPendingSale {
            get {
                return ResourceManager.GetString("Operations_ModifyPendingSale", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify all pending sales;.
        /// </summary>
        public static string Operations_ModifyPendingSales {
            get {
                return ResourceManager.GetString("Operations_ModifyPendingSales", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Order.
        /// </summary>
        public static string Operations_NewOrder {
            get {
                return ResourceManager.GetString("Operations_NewOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Receipt.
        /// </summary>
        public static string Operations_NewReceipt {
            get {
                return ResourceManager.GetString("Operations_NewReceipt", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Return.
        /// </summary>
        public static string Operations_NewReturn {
            get {
                return ResourceManager.GetString("Operations_NewReturn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Sale.
        /// </summary>
        public static string Operations_NewSale {
            get {
                return ResourceManager.GetString("Operations_NewSale", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No bank is available for Payment Type/Payment Mode.
        ///(Please correct Payment Type and/or Payment Mode settings).
        /// </summary>
        public static string Operations_NoBankAvailable {
            get {
                return ResourceManager.GetString("Operations_NoBankAvailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No depot available.
        /// </summary>
        public static string Operations_NoDepotAvailable {
            get {
                return ResourceManager.GetString("Operations_NoDepotAvailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No distributor depot available.
        /// </summary>
        public static string Operations_NoDistributorDepotAvailable {
            get {
                return ResourceManager.GetString("Operations_NoDistributorDepotAvailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No order found to preview!.
        /// </summary>
        public static string Operations_NoOrderToPreview {
            get {
                return ResourceManager.GetString("Operations_NoOrderToPreview", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No payment mode is available for document customer!.
        /// </summary>
        public static string Operations_NoPaymentModeAvailable {
            get {
                return ResourceManager.GetString("Operations_NoPaymentModeAvailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No payment type is available for document customer and no payment type is set on application settings!.
        /// </summary>
        public static string Operations_NoPaymentTypeAvailable {
            get {
                return ResourceManager.GetString("Operations_NoPaymentTypeAvailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No product found to add.
        /// </summary>
        public static string Operations_NoProductFound {
            get {
                return ResourceManager.GetString("Operations_NoProductFound", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No return found to preview!.
        /// </summary>
        public static string Operations_NoReturnToPreview {
            get {
                return ResourceManager.GetString("Operations_NoReturnToPreview", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No sale found to preview!.
        /// </summary>
        public static string Operations_NoSaleToPreview {
            get {
                return ResourceManager.GetString("Operations_NoSaleToPreview", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operator:.
        /// </summary>
        public static string Operations_Operator {
            get {
                return ResourceManager.GetString("Operations_Operator", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order Date:.
        /// </summary>
        public static string Operations_OrderDate {
            get {
                return ResourceManager.GetString("Operations_OrderDate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Derogation for Order.
        /// </summary>
        public static string Operations_OrderDerogation {
            get {
                return ResourceManager.GetString("Operations_OrderDerogation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Derogation for Order cannot be generated because customer does not require a derogation to place this order..
        ///
        ///Do you want to generate a derogation anyway?.
        /// </summary>
        public static string Operations_OrderDerogationQuestion {
            get {
                return ResourceManager.GetString("Operations_OrderDerogationQuestion", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ordered.
        /// </summary>
        public static string Operations_Ordered {
            get {
                return ResourceManager.GetString("Operations_Ordered", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please note that YES would add all order lines as Replace Force Default mode. 
        ///Afterwards please COMPLETELY PROCESS PROMOTIONS!.
        /// </summary>
        public static string Operations_OrderInFullLockQuestion {
            get {
                return ResourceManager.GetString("Operations_OrderInFullLockQuestion", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order Preview.
        /// </summary>
        public static string Operations_OrderPreview {
            get {
                return ResourceManager.GetString("Operations_OrderPreview", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order Proposal.
        /// </summary>
        public static string Operations_OrderProposal {
            get {
                return ResourceManager.GetString("Operations_OrderProposal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This customer has {0} for order proposal.
        ///Do you want to use this {0}?.
        /// </summary>
        public static string Operations_OrderProposalConfirmation1 {
            get {
                return ResourceManager.GetString("Operations_OrderProposalConfirmation1", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This customer does not have {0} for order proposal.
        ///But you can use the {1} to build a proposal.
        ///(Pending realsales will be computed too).
        ///
        ///Do you want to use {1}?.
        /// </summary>
        public static string Operations_OrderProposalConfirmation2 {
            get {
                return ResourceManager.GetString("Operations_OrderProposalConfirmation2", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Source.
        /// </summary>
        public static string Operations_OrderProposalConfirmationX {
            get {
                return ResourceManager.GetString("Operations_OrderProposalConfirmationX", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace current order lines with order proposal lines?.
        /// </summary>
        public static string Operations_OrderProposalReplaceConfirmation {
            get {
                return ResourceManager.GetString("Operations_OrderProposalReplaceConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales Potential&apos;s Formula.
        /// </summary>
        public static string Operations_OrderProposalType_AverageSales {
            get {
                return ResourceManager.GetString("Operations_OrderProposalType_AverageSales", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Order.
        /// </summary>
        public static string Operations_OrderProposalType_LastOrder {
            get {
                return ResourceManager.GetString("Operations_OrderProposalType_LastOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Week Order.
        /// </summary>
        public static string Operations_OrderProposalType_LastWeekOrder {
            get {
                return ResourceManager.GetString("Operations_OrderProposalType_LastWeekOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Counter Proposal.
        /// </summary>
        public static string Operations_OrderProposalType_ProductCounter {
            get {
                return ResourceManager.GetString("Operations_OrderProposalType_ProductCounter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}&apos;s data is not available.
        /// </summary>
        public static string Operations_OrderProposalUnavailable {
            get {
                return ResourceManager.GetString("Operations_OrderProposalUnavailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select an order!.
        /// </summary>
        public static string Operations_OrderWithoutDetails {
            get {
                return ResourceManager.GetString("Operations_OrderWithoutDetails", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment Term:.
        /// </summary>
        public static string Operations_PaymentTerm {
            get {
                return ResourceManager.GetString("Operations_PaymentTerm", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation completed, modifications are NOT synchronized.
        ///Please connect to the internet to synchronize changes and request payment term derogation.
        ///
        ///Sending derogation, this may take a while...
        ///.
        /// </summary>
        public static string Operations_PaymentTermDerogationConfirmation {
            get {
                return ResourceManager.GetString("Operations_PaymentTermDerogationConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation completed, Payment Term Derogation is NOT needed.
        /// </summary>
        public static string Operations_PaymentTermDerogationNotNeeded {
            get {
                return ResourceManager.GetString("Operations_PaymentTermDerogationNotNeeded", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are stock notes which requires actions on synchronisation.
        ///
        ///Do you wish to continue and send it to destination?
        ///Yes - Continue order sychronisation
        ///No - Return to order editing.
        /// </summary>
        public static string Operations_PendingStockNotesConfirmation {
            get {
                return ResourceManager.GetString("Operations_PendingStockNotesConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Price:.
        /// </summary>
        public static string Operations_PriceInfo {
            get {
                return ResourceManager.GetString("Operations_PriceInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Details.
        /// </summary>
        public static string Operations_ProductDetails {
            get {
                return ResourceManager.GetString("Operations_ProductDetails", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product History.
        /// </summary>
        public static string Operations_ProductHistory {
            get {
                return ResourceManager.GetString("Operations_ProductHistory", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This product can be sold only for a minimum price {0}  (Without VAT).
        ///(Unit Price Validation).
        /// </summary>
        public static string Operations_ProductPriceValidationError {
            get {
                return ResourceManager.GetString("Operations_ProductPriceValidationError", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This product has a minimum sale price of {0} (Without VAT).
        ///Final sale price for this product is {1} (Without VAT)..
        /// </summary>
        public static string Operations_ProductPriceValidationWarning {
            get {
                return ResourceManager.GetString("Operations_ProductPriceValidationWarning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This product promotion applies at minimum {0} quantity units. Quantity {1} units not multiple of {0} (coefficient {2}). 
        ///(Promotion Validation).
        /// </summary>
        public static string Operations_PromotionQuantityValidation {
            get {
                return ResourceManager.GetString("Operations_PromotionQuantityValidation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity:.
        /// </summary>
        public static string Operations_Quantity {
            get {
                return ResourceManager.GetString("Operations_Quantity", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Requested quantity {0} but available stock quantity is {1} (coefficient {2} OUT = {3} IN).
        ///(Stock Quantity Validation).
        /// </summary>
        public static string Operations_QuantityStockValidation {
            get {
                return ResourceManager.GetString("Operations_QuantityStockValidation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}&apos;s data is not available.
        /// </summary>
        public static string Operations_RealSalesUnavailable {
            get {
                return ResourceManager.GetString("Operations_RealSalesUnavailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rebate Qty:.
        /// </summary>
        public static string Operations_RebateQuantity {
            get {
                return ResourceManager.GetString("Operations_RebateQuantity", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add order commentary:.
        /// </summary>
        public static string Operations_RetailComment {
            get {
                return ResourceManager.GetString("Operations_RetailComment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Free Order.
        /// </summary>
        public static string Operations_RetailOrder {
            get {
                return ResourceManager.GetString("Operations_RetailOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum discount percentage {0}% (Without VAT{1})exceeded for customer!.
        /// </summary>
        public static string Operations_RetailOrderMaxDiscountExceeded {
            get {
                return ResourceManager.GetString("Operations_RetailOrderMaxDiscountExceeded", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value of order without VAT must be minimum {0} for customer to validate this order. 
        ///
        ///The value of the order will increase after processing discounts..
        /// </summary>
        public static string Operations_RetailOrderMinValueRestriction {
            get {
                return ResourceManager.GetString("Operations_RetailOrderMinValueRestriction", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Free Qty:.
        /// </summary>
        public static string Operations_RetailQuantity {
            get {
                return ResourceManager.GetString("Operations_RetailQuantity", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Return value with discount {0} (Without VAT{1}) exceeds maximum discount for customer!.
        /// </summary>
        public static string Operations_ReturnMaxDiscountExceeded {
            get {
                return ResourceManager.GetString("Operations_ReturnMaxDiscountExceeded", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Return Preview.
        /// </summary>
        public static string Operations_ReturnPreview {
            get {
                return ResourceManager.GetString("Operations_ReturnPreview", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Return Type:.
        /// </summary>
        public static string Operations_ReturnType {
            get {
                return ResourceManager.GetString("Operations_ReturnType", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Return Proposal.
        /// </summary>
        public static string Operations_ReturnWithoutDetails {
            get {
                return ResourceManager.GetString("Operations_ReturnWithoutDetails", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum discount percentage {0}% (Without VAT{1}) exceeded for customer!.
        /// </summary>
        public static string Operations_SaleMaxDiscountExceeded {
            get {
                return ResourceManager.GetString("Operations_SaleMaxDiscountExceeded", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value of the sale without VAT must be minimum {0} for customer to validate this sale.
        ///The value of the sale will increase after processing discounts..
        /// </summary>
        public static string Operations_SaleMinValueRestriction {
            get {
                return ResourceManager.GetString("Operations_SaleMinValueRestriction", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sale Preview.
        /// </summary>
        public static string Operations_SalePreview {
            get {
                return ResourceManager.GetString("Operations_SalePreview", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sale Proposal.
        /// </summary>
        public static string Operations_SaleProposal {
            get {
                return ResourceManager.GetString("Operations_SaleProposal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sale without qty details cannot be modified. Please select a sale!.
        /// </summary>
        public static string Operations_SaleProposalConfirmation {
            get {
                return ResourceManager.GetString("Operations_SaleProposalConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This customer has {0} for sale proposal.
        ///Do you want to use this {0}?.
        /// </summary>
        public static string Operations_SaleProposalConfirmation2 {
            get {
                return ResourceManager.GetString("Operations_SaleProposalConfirmation2", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This customer does not have {0} for sale proposal.
        ///Do you want to use the last sale actions?
        ///
        ///Replace ==&gt; Replaces current sale with last sale
        ///Add ==&gt; Adds products into the sale from last sale
        ///Cancel ==&gt; Cancels all operations, the sale will remain the same.
        /// </summary>
        public static string Operations_SaleProposalConfirmation3 {
            get {
                return ResourceManager.GetString("Operations_SaleProposalConfirmation3", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace current sale lines with sale proposal lines?.
        /// </summary>
        public static string Operations_SaleProposalReplaceConfirmation {
            get {
                return ResourceManager.GetString("Operations_SaleProposalReplaceConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard Model&apos;s Formula.
        /// </summary>
        public static string Operations_SaleProposalType_AverageSales {
            get {
                return ResourceManager.GetString("Operations_SaleProposalType_AverageSales", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Sale.
        /// </summary>
        public static string Operations_SaleProposalType_LastSale {
            get {
                return ResourceManager.GetString("Operations_SaleProposalType_LastSale", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Week Sale.
        /// </summary>
        public static string Operations_SaleProposalType_LastWeekSale {
            get {
                return ResourceManager.GetString("Operations_SaleProposalType_LastWeekSale", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Counter Sales.
        /// </summary>
        public static string Operations_SaleProposalType_ProductCounter {
            get {
                return ResourceManager.GetString("Operations_SaleProposalType_ProductCounter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}&apos;s data is not available.
        /// </summary>
        public static string Operations_SaleProposalUnavailable {
            get {
                return ResourceManager.GetString("Operations_SaleProposalUnavailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales Potential&apos;s Formula.
        /// </summary>
        public static string Operations_SalesPotentialUnavailable {
            get {
                return ResourceManager.GetString("Operations_SalesPotentialUnavailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sale value repartition.
        /// </summary>
        public static string Operations_SaleType {
            get {
                return ResourceManager.GetString("Operations_SaleType", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a sale!.
        /// </summary>
        public static string Operations_SaleWithoutDetails {
            get {
                return ResourceManager.GetString("Operations_SaleWithoutDetails", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (See the next line).
        /// </summary>
        public static string Operations_SeeNextLine {
            get {
                return ResourceManager.GetString("Operations_SeeNextLine", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Breakdown Proposal.
        /// </summary>
        public static string Operations_UndeliveredProposal {
            get {
                return ResourceManager.GetString("Operations_UndeliveredProposal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace with navette proposal lines?.
        /// </summary>
        public static string Operations_UndeliveredProposalReplaceConfirmation {
            get {
                return ResourceManager.GetString("Operations_UndeliveredProposalReplaceConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This customer does not have navette for undelivered products.
        /// </summary>
        public static string Operations_UndeliveredProposalUnavailable {
            get {
                return ResourceManager.GetString("Operations_UndeliveredProposalUnavailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not finalized.
        /// </summary>
        public static string Operations_Unfinished {
            get {
                return ResourceManager.GetString("Operations_Unfinished", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updated quantities for convertion.
        /// </summary>
        public static string Operations_UpdatedQuantitiesForConversion {
            get {
                return ResourceManager.GetString("Operations_UpdatedQuantitiesForConversion", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Van Stock.
        /// </summary>
        public static string Operations_VanStock {
            get {
                return ResourceManager.GetString("Operations_VanStock", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot delete first order.
        /// </summary>
        public static string Orders_CannotDeleteFirstOrder {
            get {
                return ResourceManager.GetString("Orders_CannotDeleteFirstOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order customer is missing or empty.
        ///Order cannot be finalized, please check.
        /// </summary>
        public static string Orders_CannotFinalizeUnknownOrder {
            get {
                return ResourceManager.GetString("Orders_CannotFinalizeUnknownOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order customer is missing or empty.
        ///Order cannot be modified, please check.
        /// </summary>
        public static string Orders_CannotModifyUnknownOrder {
            get {
                return ResourceManager.GetString("Orders_CannotModifyUnknownOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking order derogation requirements....
        /// </summary>
        public static string Orders_CheckingDerogation {
            get {
                return ResourceManager.GetString("Orders_CheckingDerogation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you shure you want to delete this Order?.
        /// </summary>
        public static string Orders_ConfirmDeleteOrder {
            get {
                return ResourceManager.GetString("Orders_ConfirmDeleteOrder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivered:.
        /// </summary>
        public static string Orders_DeliveredInfo {
            get {
                return ResourceManager.GetString("Orders_DeliveredInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Derogation Requests.
        /// </summary>
        public static string Orders_DerogationRequests {
            get {
                return ResourceManager.GetString("Orders_DerogationRequests", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stock cannot be retrieved!.
        /// </summary>
        public static string Orders_OnlineStockError {
            get {
                return ResourceManager.GetString("Orders_OnlineStockError", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exactly same as the database.
        /// </summary>
        public static string Orders_OnlineStockNoChanges {
            get {
                return ResourceManager.GetString("Orders_OnlineStockNoChanges", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking compatibility, this may take a while....
        /// </summary>
        public static string Orders_OnlineStockProductChanges {
            get {
                return ResourceManager.GetString("Orders_OnlineStockProductChanges", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Service Timeout!.
        /// </summary>
        public static string Orders_OnlineStockTimout {
            get {
                return ResourceManager.GetString("Orders_OnlineStockTimout", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This customer does not have an updated stock snapshot on fenrovo database!.
        /// </summary>
        public static string Orders_OnlineStockUpdating {
            get {
                return ResourceManager.GetString("Orders_OnlineStockUpdating", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order max quantity  exceeded!.
        /// </summary>
        public static string Orders_OrderMaxQuantityExceeded {
            get {
                return ResourceManager.GetString("Orders_OrderMaxQuantityExceeded", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order max weight exceeded!.
        /// </summary>
        public static string Orders_OrderMaxWeightExceeded {
            get {
                return ResourceManager.GetString("Orders_OrderMaxWeightExceeded", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order can be delivered no sooner than {0}..
        /// </summary>
        public static string Orders_OrderMinDeliveryDate {
            get {
                return ResourceManager.GetString("Orders_OrderMinDeliveryDate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot synchronize! There are {0} unconfirmed orders on online database.
        ///
        ///Do you want to synchronize anyway?.
        /// </summary>
        public static string Orders_UnconfirmedOrders {
            get {
                return ResourceManager.GetString("Orders_UnconfirmedOrders", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirma?.
        /// </summary>
        public static string Orders_UnconfirmedOrdersQuestion {
            get {
                return ResourceManager.GetString("Orders_UnconfirmedOrdersQuestion", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request ID {0} from {1}.
        /// </summary>
        public static string Orders_ViewDerogation {
            get {
                return ResourceManager.GetString("Orders_ViewDerogation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Packaging List.
        /// </summary>
        public static string PackagingsView_Title {
            get {
                return ResourceManager.GetString("PackagingsView_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronization Service Configuration.
        /// </summary>
        public static string PasswordView_Title {
            get {
                return ResourceManager.GetString("PasswordView_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment:.
        /// </summary>
        public static string PictureInfoCategory_Comment {
            get {
                return ResourceManager.GetString("PictureInfoCategory_Comment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tag(s):.
        /// </summary>
        public static string PictureInfoCategory_Tags {
            get {
                return ResourceManager.GetString("PictureInfoCategory_Tags", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to remove this picture?.
        /// </summary>
        public static string Pictures_DeletePictureConfirmation {
            get {
                return ResourceManager.GetString("Pictures_DeletePictureConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading image...Please wait.
        /// </summary>
        public static string Pictures_DownloadingImage {
            get {
                return ResourceManager.GetString("Pictures_DownloadingImage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment:.
        /// </summary>
        public static string Pictures_EnterPictureComment {
            get {
                return ResourceManager.GetString("Pictures_EnterPictureComment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum mandatory pictures required: {0}.
        /// </summary>
        public static string Pictures_MinimumMandatoryPictures {
            get {
                return ResourceManager.GetString("Pictures_MinimumMandatoryPictures", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture taken: {0}.
        /// </summary>
        public static string Pictures_PictureInfo {
            get {
                return ResourceManager.GetString("Pictures_PictureInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture Info.
        /// </summary>
        public static string Pictures_PictureInfoTitle {
            get {
                return ResourceManager.GetString("Pictures_PictureInfoTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to in pending.
        /// </summary>
        public static string Pictures_PictureInPending {
            get {
                return ResourceManager.GetString("Pictures_PictureInPending", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture synchronized at {0}.
        /// </summary>
        public static string Pictures_PictureSynchronized {
            get {
                return ResourceManager.GetString("Pictures_PictureSynchronized", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture Unavailable.
        /// </summary>
        public static string Pictures_PictureUnavailable {
            get {
                return ResourceManager.GetString("Pictures_PictureUnavailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retake Picture.
        /// </summary>
        public static string Pictures_RetakePicture {
            get {
                return ResourceManager.GetString("Pictures_RetakePicture", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total taken:.
        /// </summary>
        public static string Pictures_TotalTaken {
            get {
                return ResourceManager.GetString("Pictures_TotalTaken", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload Picture.
        /// </summary>
        public static string Pictures_UploadPicture {
            get {
                return ResourceManager.GetString("Pictures_UploadPicture", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter Exchange Rates.
        /// </summary>
        public static string Prices_ExchangeRates {
            get {
                return ResourceManager.GetString("Prices_ExchangeRates", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter today&apos;s configured exchange rates to be used with document.
        /// </summary>
        public static string Prices_MissingTodayExchangeRates {
            get {
                return ResourceManager.GetString("Prices_MissingTodayExchangeRates", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bluetooth printing is unavailable on this device!.
        /// </summary>
        public static string Printing_BluetoothUnavailable {
            get {
                return ResourceManager.GetString("Printing_BluetoothUnavailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose bluetooth printer.
        /// </summary>
        public static string Printing_ChooseBluetoothPrinter {
            get {
                return ResourceManager.GetString("Printing_ChooseBluetoothPrinter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter data for printing.
        /// </summary>
        public static string Printing_ConfigurationCaption {
            get {
                return ResourceManager.GetString("Printing_ConfigurationCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consumed Document Series.
        /// </summary>
        public static string Printing_ConsumedDocumentSeries {
            get {
                return ResourceManager.GetString("Printing_ConsumedDocumentSeries", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print options.
        /// </summary>
        public static string Printing_Contact {
            get {
                return ResourceManager.GetString("Printing_Contact", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue printing.
        /// </summary>
        public static string Printing_ContinuePrinting {
            get {
                return ResourceManager.GetString("Printing_ContinuePrinting", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of copies:.
        /// </summary>
        public static string Printing_CopiesNumber {
            get {
                return ResourceManager.GetString("Printing_CopiesNumber", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delegate.
        /// </summary>
        public static string Printing_Delegate {
            get {
                return ResourceManager.GetString("Printing_Delegate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documents for printing.
        /// </summary>
        public static string Printing_DocumentsCaption {
            get {
                return ResourceManager.GetString("Printing_DocumentsCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select print document to generate!.
        /// </summary>
        public static string Printing_EmptyTemplateSelection {
            get {
                return ResourceManager.GetString("Printing_EmptyTemplateSelection", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Issued by:.
        /// </summary>
        public static string Printing_ICIssuedBy {
            get {
                return ResourceManager.GetString("Printing_ICIssuedBy", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ID Certificate:.
        /// </summary>
        public static string Printing_ICNumber {
            get {
                return ResourceManager.GetString("Printing_ICNumber", _resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
