/*
 * Holds the detail lines of one UHeader. Each line is saved through UDetail.SaveComplete,
 * GetByProductID returns the first line for a product or null, and DeepClone clones the lines onto
 * the same parent.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class UDetailCollection : TaltedexBusinessObjectCollection<UHeader, UDetail>, IDeepCloneable<UDetailCollection>
    {
        public UDetailCollection(UHeader uHeader)
            : base(uHeader)
        {
        }

        public UDetailCollection(UHeader uHeader, BindingList<UDetail> details)
            : base(uHeader, details)
        {
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted)
            {
                for (Int32 i = 0; i < Count; i++)
                {
                    if (this[i].LineNo != i + 1)
                        this[i].LineNo = i + 1;
                }
            }

            base.OnListChanged(e);
        }

        protected override UDetail SaveItem(UDetail item)
        {
            return UDetail.SaveComplete(item);
        }


        public UDetail GetByProductID(Int32 productID)
        {
            return this.FirstOrDefault(d => d.ProductID == productID);
        }

        #region IDeepCloneable<UDetailCollection> Members

        public UDetailCollection DeepClone()
        {
            return new UDetailCollection(_parent, InnerList.DeepClone() as BindingList<UDetail>);
        }

        #endregion
    }
}
