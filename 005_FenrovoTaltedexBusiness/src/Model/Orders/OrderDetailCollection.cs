/*
 * Keeps an order's detail lines numbered and persists them. Whenever an item is added or deleted,
 * every line's LineNo is rewritten to its 1-based position before the base class raises the
 * change. Saving an item goes through OrderDetail.SaveComplete.
 */
using System;
using System.ComponentModel;
using Fenrovo.CompactFramework;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
    public class OrderDetailCollection : TaltedexBusinessObjectCollection<Order, OrderDetail>
    {
        #region Constructors

        public OrderDetailCollection(Order order)
            : base(order)
        {
        }

        public OrderDetailCollection(Order order, BindingList<OrderDetail> details)
            : base(order, details)
        {
        }

        #endregion

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted)
            {
                for (int i = 0; i < Count; i++)
                {
                    // Convert.ToByte throws OverflowException past 255 lines. For example, the
                    // 256th line gives i + 1 = 256, which does not fit in a byte.
                    byte lineNo = Convert.ToByte(i + 1);
                    this[i].LineNo = lineNo;
                }
            }

            base.OnListChanged(e);
        }

        protected override OrderDetail SaveItem(OrderDetail item)
        {
            return OrderDetail.SaveComplete(item);
        }
    }
}
