/*
 * Holds the extra conditions of one promotion condition, either queried by condition ID or wrapped
 * from an already loaded list; FindGlobalCondition returns the first entry without a ProductID, or
 * null when every entry names a product.
 */
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
    public class PromotionExtraConditionCollection : BusinessObjectCollection<PromotionExtraConditionInfo>
    {
        public PromotionExtraConditionCollection(int promotionConditionID)
            : base(PromotionExtraConditionInfo.GetByConditionID(promotionConditionID))
        {
        }

        internal PromotionExtraConditionCollection(IList<PromotionExtraConditionInfo> extraConditions)
            : base(extraConditions)
        {
        }

        public PromotionExtraConditionInfo FindGlobalCondition()
        {
            return this.FirstOrDefault(c => !c.ProductID.HasValue);
        }
    }
}
