/*
 * Target measures: sales per agent, sales per customer, or customer count.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum TargetType {
        SalesPerAgent = 1,
        SalesPerCustomer = 2,
        CustomerNumberPerEmployee = 3
    }
}
