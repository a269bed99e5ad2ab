/*
 * Permission names as thirty string constants, each value spelled exactly as its member name.
 * Being const, each value is compiled into the code that uses it.
 */
namespace Fenrovo.Taltedex.Business.Common {

    public static class PermissionNames {

        public const string CashRegister = "CashRegister";
        public const string CloseWorkingDay = "CloseWorkingDay";
        public const string CustomerPermissions = "CustomerPermissions";
        public const string Delivery = "Delivery";
        public const string ExitVisitConfirmation = "ExitVisitConfirmation";
        /// <summary>
        /// Same text as ApplicationStateParameters.HideProductsWithoutStock, so any lookup keyed by
        /// plain string treats the two as one key.
        /// </summary>
        public const string HideProductsWithoutStock = "HideProductsWithoutStock";
        public const string Messages = "Messages";
        /// <summary>
        /// ODiscountMarkOut, RDiscountMarkOut and SDiscountMarkOut differ only in their first
        /// letter.
        /// </summary>
        public const string ODiscountMarkOut = "ODiscountMarkOut";
        public const string Orders = "Orders";
        public const string PaymentTermChange = "PaymentTermChange";
        public const string PriceChange = "PriceChange";
        public const string PrintReceipts = "PrintReceipts";
        public const string Products = "Products";
        public const string RecommendedProducts = "RecommendedProducts";
        public const string Questionnaires = "Questionnaires";
        public const string RDiscountMarkOut = "RDiscountMarkOut";
        public const string Receipts = "Receipts";
        public const string Reports = "Reports";
        public const string Returns = "Returns";
        public const string Sales = "Sales";
        public const string SDiscountMarkOut = "SDiscountMarkOut";
        public const string SelectCustomerForVisit = "SelectCustomerForVisit";
        public const string StockAdjustment = "StockAdjustment";
        public const string StockTransfer = "StockTransfer";
        public const string StockRequests = "StockRequests";
        public const string Surveys = "Surveys";
        /// <summary>
        /// Spelled with a capital L, unlike "UseSyncOnline" in ApplicationStateParameters; an
        /// ordinal comparison treats "SyncOnLine" and "SyncOnline" as different strings.
        /// </summary>
        public const string SyncOnLine = "SyncOnLine";
        public const string UnplannedVisit = "UnplannedVisit";
        public const string AssetInventory = "AssetInventory";
        public const string FridgeManagement = "FridgeManagement";
    }

}
