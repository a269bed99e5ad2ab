/*
 * Holds the discount entries of one UDetail. SaveItem routes each item to
 * UDetailDiscountInfo.Save, and the collection also offers a lookup by DiscountDetailID and a deep
 * clone tied to the same parent.
 */
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class UDetailDiscountInfoCollection :
        TaltedexBusinessObjectCollection<UDetail, UDetailDiscountInfo>,
        IDeepCloneable<UDetailDiscountInfoCollection>
    {
        public UDetailDiscountInfoCollection(UDetail uDetail)
            : base(uDetail)
        {
        }

        public UDetailDiscountInfoCollection(UDetail uDetail, BindingList<UDetailDiscountInfo> links)
            : base(uDetail, links)
        {
        }

        protected override UDetailDiscountInfo SaveItem(UDetailDiscountInfo item)
        {
            return UDetailDiscountInfo.Save(item);
        }

        public UDetailDiscountInfo GetByDiscountDetailID(int discountDetailID)
        {
            // Linear search that returns the first match, or null when no entry has that
            // DiscountDetailID.
            return this.FirstOrDefault(link => link.DiscountDetailID == discountDetailID);
        }

        public new UDetailDiscountInfoCollection DeepClone()
        {
            // The inner list is deep-cloned, but the clone shares the parent reference with the
            // original.
            return new UDetailDiscountInfoCollection(_parent, InnerList.DeepClone() as BindingList<UDetailDiscountInfo>);
        }
    }
}
