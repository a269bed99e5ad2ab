/*
 * Whether a promotion condition counts value or quantity; starts at 1.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum PromotionConditionType {
        Value = 1,
        Quantity = 2
    }
}
