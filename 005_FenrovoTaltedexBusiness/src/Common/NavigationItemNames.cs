/*
 * Holds string keys for navigation entries. Each key's value equals its identifier, so call sites
 * can compare against constants instead of literals. IsOperation marks a subset of the names as
 * operations. It uses ordinal string equality, so a null or differently cased name returns false.
 */
namespace Fenrovo.Taltedex.Business.Common
{
    public static class NavigationItemNames
    {
        /// <summary>
        /// These values act as matching keys. Renaming a value changes which items match it, even
        /// where the constant's identifier stays the same.
        /// </summary>
        public const string Customers = "Customers";
        public const string DistributorCustomers = "DistributorCustomers";
        public const string OtherActivities = "OtherActivities";
        public const string Products = "Products";
        public const string Messages = "Messages";
        public const string Settings = "Settings";
        public const string Security = "Security";
        public const string Questionnaires = "Questionnaires";
        public const string Surveys = "Surveys";
        public const string ProductInfo = "ProductInfo";
        public const string Presentations = "Presentations";
        public const string AssetRequests = "AssetRequests";
        public const string AssetInventories = "AssetInventories";
        public const string AssetSurveys = "AssetSurveys";
        public const string AllAssets = "AllAssets";
        public const string Offers = "Offers";
        public const string Orders = "Orders";
        public const string Sales = "Sales";
        public const string Returns = "Returns";
        public const string DocumentSeries = "DocumentSeries";
        public const string UnpaidInvoices = "UnpaidInvoices";
        public const string Receipts = "Receipts";
        public const string StockDocuments = "StockDocuments";
        public const string Stocks = "Stocks";
        public const string Supervisors = "Supervisors";
        public const string Promotions = "Promotions";
        public const string Targets = "Targets";
        public const string Totals = "Totals";
        public const string CreditInfo = "CreditInfo";
        public const string CustomerRanks = "CustomerRanks";
        public const string Packagings = "Packagings";
        public const string RealSales = "RealSales";
        public const string SalesPotential = "SalesPotential";
        public const string KPIs = "KPIs";
        public const string KPIsVisitSummary = "KPIsVisitSummary";
        public const string Campaigns = "Campaigns";
        public const string VisitAgenda = "VisitAgenda";
        public const string ExchangeRates = "ExchangeRates";
        public const string About = "About";

        /// <summary>
        /// This group does not line up exactly with IsOperation. TakeIRPictures is in this group
        /// but is not counted as an operation, while Presentations from the group above is counted.
        /// </summary>
        public const string FillQuestionnaires = "FillQuestionnaires";
        public const string FillSurveys = "FillSurveys";
        public const string FillProductInfo = "FillProductInfo";
        public const string TakeIRPictures = "TakeIRPictures";
        public const string TakePictures = "TakePictures";
        public const string MakeReceipt = "MakeReceipt";
        public const string TakeOrder = "TakeOrder";
        public const string TakeRetailOrder = "TakeRetailOrder";
        public const string MakeSale = "MakeSale";
        public const string MakeReturn = "MakeReturn";
        public const string Assets = "Assets";
        public const string AssetInventory = "AssetInventory";
        public const string AssetSurvey = "AssetSurvey";

        /// <summary>
        /// Each operation name has to be added here explicitly. A new constant is not treated as an
        /// operation until it is listed in this chain.
        /// </summary>
        public static bool IsOperation(string itemName)
        {
            return itemName == FillQuestionnaires || itemName == FillSurveys || itemName == FillProductInfo || itemName == TakePictures
                || itemName == MakeReceipt || itemName == TakeOrder || itemName == TakeRetailOrder || itemName == MakeSale || itemName == MakeReturn
                || itemName == Presentations || itemName == Assets || itemName == AssetInventory || itemName == AssetSurvey;
        }
    }
}
