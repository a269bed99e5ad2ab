/*
 * Unit of a report value: default currency or kilogram weight.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum ReportValueInfo {
        DefaultCurrency = 1,
        KgWeight = 2
    }
}
