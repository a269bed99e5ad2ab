/*
 * Holds all bonus groups of one promotion as a read-only list, built either from the database or
 * from bonuses already in memory. The public constructor runs one distinct-group query and then
 * one bonus query per group. The internal one groups in memory with no further queries. Add, Clear
 * and Remove are explicit implementations with no effect, and IsReadOnly reports true.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
	/// <summary>
	/// Defines an immutable group of <see cref="PromotionBonusInfo"/>s.
	/// </summary>
	public class PromotionBonusGroupCollection : ICollection<PromotionBonusGroup>
	{
		private readonly IList<PromotionBonusGroup> _list;

		#region Constructors

		public PromotionBonusGroupCollection(int promotionID)
		{
			IList<byte> groupNumbers = PromotionBonusInfo.GetBonusGroups(promotionID);
			_list = new List<PromotionBonusGroup>(groupNumbers.Count);
			foreach (byte groupNo in groupNumbers)
			{
				_list.Add(new PromotionBonusGroup(promotionID, groupNo));
			}
		}

		internal PromotionBonusGroupCollection(IList<PromotionBonusInfo> bonuses)
		{
			_list = new List<PromotionBonusGroup>();
			// Groups by BonusGroup only, so the input should come from one promotion. GroupBy
			// keeps first-appearance order and never yields an empty group, which the group
			// constructor requires.
			foreach (IGrouping<byte, PromotionBonusInfo> bonusGroup in bonuses.GroupBy(x => x.BonusGroup, x => x))
			{
				_list.Add(new PromotionBonusGroup(bonusGroup.ToList()));
			}
		}

		#endregion Constructors


		#region Properties

		public PromotionBonusGroup this[int index]
		{
			get
			{
				// Out-of-range indexes return null instead of throwing.
				return (index < 0 || index >= _list.Count) ?
					null :
					_list[index];
			}
		}

		#endregion Properties


		#region ICollection implementation

		void ICollection<PromotionBonusGroup>.Add(PromotionBonusGroup item) { }

		void ICollection<PromotionBonusGroup>.Clear() { }

		/// <summary>
		/// Matching uses PromotionBonusGroup.Equals, so a group with the same promotion ID and
		/// number matches even if its bonuses differ.
		/// </summary>
		public bool Contains(PromotionBonusGroup item)
		{
			return _list.Contains(item);
		}

		public int IndexOf(PromotionBonusGroup item)
		{
			return _list.IndexOf(item);
		}

		void ICollection<PromotionBonusGroup>.CopyTo(PromotionBonusGroup[] array, int arrayIndex) { }

		public int Count { get { return _list.Count; } }

		public bool IsReadOnly { get { return true; } }

		bool ICollection<PromotionBonusGroup>.Remove(PromotionBonusGroup item)
		{
			return false;
		}

		public IEnumerator<PromotionBonusGroup> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion ICollection implementation
	}
}
