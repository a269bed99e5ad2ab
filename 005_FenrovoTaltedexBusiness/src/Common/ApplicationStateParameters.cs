/*
 * String keys for application state values, each spelled exactly as its member name. Being const,
 * the values are copied into calling assemblies at compile time, so changing one needs those
 * callers rebuilt.
 */
namespace Fenrovo.Taltedex.Business.Common {

    public static class ApplicationStateParameters {

        public const string DbCounter = "DbCounter";
        public const string Password = "Password";
        public const string IndexesCreated = "IndexesCreated";
        public const string CustomersLastMoveDate = "CustomersLastMoveDate";
        public const string VisitLUID ="VisitLUID";
        public const string CustomerLUID ="CustomerLUID";
        public const string UseSyncOnline = "UseSyncOnline";
        public const string UseRecommendedProducts = "UseRecommendedProducts";
        public const string HideProductsWithoutStock = "HideProductsWithoutStock";
        public const string BackupDataFolder = "BackupDataFolder";
        public const string UseExitVisitConfirmation = "UseExitVisitConfirmation";
    }

}
