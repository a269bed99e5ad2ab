/*
 * How a promotion bonus is given: percent, value or quantity.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum PromotionBonusType {
        Percent = 1,
        Value = 2,
        Quantity = 3
    }
}
