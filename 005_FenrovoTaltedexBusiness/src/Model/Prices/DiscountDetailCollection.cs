/*
 * Holds the DiscountDetailInfo items of one discount, storing that discount's ID next to the
 * BindingList that the base collection wraps.
 */
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
    public class DiscountDetailCollection : BusinessObjectCollection<DiscountDetailInfo>
    {
        private int _discountID;

        /// <summary>
        /// Starts with a new, empty BindingList.
        /// </summary>
        public DiscountDetailCollection(int discountID)
            : this(discountID, new BindingList<DiscountDetailInfo>())
        {
        }

        public DiscountDetailCollection(int discountID, BindingList<DiscountDetailInfo> discountDetails)
            : base(discountDetails)
        {
            _discountID = discountID;
        }
    }
}
