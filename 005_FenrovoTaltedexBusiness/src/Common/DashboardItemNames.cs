/*
 * Dashboard item names, each spelled as its member; the text "Messages" also appears in
 * PermissionNames.
 */
namespace Fenrovo.Taltedex.Business.Common {

    public static class DashboardItemNames {

        public const string ActivityReport = "ActivityReport";
        public const string VisitsReport = "VisitsReport";
        public const string Messages = "Messages";
        public const string SalesReport = "SalesReport";

    }

}
