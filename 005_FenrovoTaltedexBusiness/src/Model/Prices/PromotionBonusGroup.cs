/*
 * Wraps the bonuses of one promotion that share a bonus group number and answers questions about
 * them: whether all are percent bonuses, which products they cover, and whether a given bonus ID
 * or product is among them. Identity is the pair of promotion ID and group number, used by both
 * Equals and GetHashCode, so two groups with the same pair compare equal even if their bonuses
 * differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
	/// <summary>
	/// Defines an immutable group of <see cref="PromotionBonusInfo"/>s having the same number.
	/// </summary>
	public class PromotionBonusGroup : BusinessObjectCollection<PromotionBonusInfo>, IEquatable<PromotionBonusGroup>
	{
		#region Constructors

		/// <summary>
		/// Loads the members from the database by filtering on promotion ID and group number, in
		/// the BonusNo ascending order that GetByFilter applies.
		/// </summary>
		public PromotionBonusGroup(int promotionID, byte number)
			: base(PromotionBonusInfo.GetByFilter(PromotionBonusInfo.BelongsTo(promotionID, number)))
		{
			PromotionID = promotionID;
			Number = number;
		}

		/// <summary>
		/// Takes its identity from the first element, so the list must be non-empty and should hold
		/// bonuses of a single promotion and group; an empty list throws on bonuses[0].
		/// </summary>
		internal PromotionBonusGroup(IList<PromotionBonusInfo> bonuses)
			: base(bonuses)
		{
			PromotionID = bonuses[0].PromotionID;
			Number = bonuses[0].BonusGroup;
		}

		#endregion Constructors


		#region Properties

		public int PromotionID { get; }
		public byte Number { get; }

		public bool HasOnlyPercentBonus
		{
			// All returns true for an empty group.
			get { return InnerList.All(bonusInfo => bonusInfo.BonusType == PromotionBonusType.Percent); }
		}

		#endregion Properties


		#region Methods

		/// <summary>
		/// Merges each bonus's lazily loaded Products through AddRangeUnique and skips bonuses that
		/// have no products.
		/// </summary>
		public IList<Products.ProductInfo> GetProducts()
		{
			IList<Products.ProductInfo> products = new List<Products.ProductInfo>();
			foreach (PromotionBonusInfo bonusInfo in this)
			{
				if (!bonusInfo.Products.IsNullOrEmpty())
					products.AddRangeUnique(bonusInfo.Products);
			}

			return products;
		}

		public bool Contains(int promotionBonusID)
		{
			return InnerList.Any(bonusInfo => bonusInfo.ID == promotionBonusID);
		}

		public bool ContainsProduct(int productID)
		{
			foreach (PromotionBonusInfo bonusInfo in this)
			{
				if (bonusInfo.ContainsProduct(productID))
					return true;
			}

			return false;
		}

		#endregion Methods


		#region Object overrides and operator implementations

		public override int GetHashCode()
		{
			return HashHelper.GetHashCode(PromotionID, Number);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (ReferenceEquals(this, obj))
				return true;

			return obj.GetType() == typeof(PromotionBonusGroup) && Equals((PromotionBonusGroup)obj);
		}

		public bool Equals(PromotionBonusGroup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			return other.PromotionID == PromotionID && other.Number == Number;
		}

		#endregion Object overrides and operator implementations
	}
}
