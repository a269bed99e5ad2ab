/*
 * Promotion threshold: an amount counted as value or quantity, with an optional measure unit ID.
 */
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Prices {
    public interface IPromotionConditionBO : IBusinessObject {
        PromotionConditionType ConditionType { get; }
        decimal Condition { get; }
        int? MeasureUnitID { get; }
    }
}
