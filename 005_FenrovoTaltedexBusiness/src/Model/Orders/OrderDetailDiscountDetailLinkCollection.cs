/*
 * Holds the discount links of one order detail, with the detail passed to the base collection as
 * owner and an existing BindingList optionally used as the starting items. Each link is saved
 * through OrderDetailDiscountDetailLink.Save, which returns null for a deleted link.
 */
using System.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
    public class OrderDetailDiscountDetailLinkCollection : TaltedexBusinessObjectCollection<OrderDetail, OrderDetailDiscountDetailLink>
    {
        #region Constructors

        public OrderDetailDiscountDetailLinkCollection(OrderDetail orderDetail)
            : base(orderDetail)
        {
        }

        public OrderDetailDiscountDetailLinkCollection(OrderDetail orderDetail, BindingList<OrderDetailDiscountDetailLink> links)
            : base(orderDetail, links)
        {
        }

        #endregion

        protected override OrderDetailDiscountDetailLink SaveItem(OrderDetailDiscountDetailLink item)
        {
            return OrderDetailDiscountDetailLink.Save(item);
        }
    }
}
