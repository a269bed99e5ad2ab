/*
 * Holds the conditions of one promotion, either loaded by promotion ID or wrapped from a list
 * already in memory.
 */
using System.Collections.Generic;

using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
	public class PromotionConditionCollection : BusinessObjectCollection<PromotionConditionInfo>
	{
		#region Constructors

		public PromotionConditionCollection(int promotionID)
			: base(PromotionConditionInfo.GetByPromotionID(promotionID))
		{
		}

		internal PromotionConditionCollection(IList<PromotionConditionInfo> conditions)
			: base(conditions)
		{
		}

		#endregion Constructors
	}
}
