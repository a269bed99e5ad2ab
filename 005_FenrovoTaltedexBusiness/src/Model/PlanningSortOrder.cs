/*
 * Sort orders for the visit planning list; values start at 1, so 0 has no name.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum PlanningSortOrder {
        ByAddress = 1,
        ByCustomerName = 2,
        ByCustomerPositionPerEmployee = 3,
        ByPreferredHour = 4,
        ByCustomerPositionPerVisitDay = 5
    }
}
