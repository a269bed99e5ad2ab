/*
 * Holds the discount links of one UDetail parent. SaveItem forwards to
 * UDetailDiscountDetailLink.Save, which returns null for a deleted link and the same instance
 * otherwise.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class UDetailDiscountDetailLinkCollection : TaltedexBusinessObjectCollection<UDetail, UDetailDiscountDetailLink>, IDeepCloneable<UDetailDiscountDetailLinkCollection>
    {
        public UDetailDiscountDetailLinkCollection(UDetail uDetail)
            : base(uDetail)
        {
        }

        public UDetailDiscountDetailLinkCollection(UDetail uDetail, BindingList<UDetailDiscountDetailLink> links)
            : base(uDetail, links)
        {
        }

        protected override UDetailDiscountDetailLink SaveItem(UDetailDiscountDetailLink item)
        {
            return UDetailDiscountDetailLink.Save(item);
        }

        public UDetailDiscountDetailLink GetByDiscountDetailID(Int32 discountDetailID)
        {
            // Returns the first link with that DiscountDetailID, or null when none matches.
            return this.FirstOrDefault(link => link.DiscountDetailID == discountDetailID);
        }

        #region IDeepCloneable<UDetailDiscountDetailLinkCollection> Members

        public UDetailDiscountDetailLinkCollection DeepClone()
        {
            // Clones the items deeply; the copy keeps the same parent UDetail.
            return new UDetailDiscountDetailLinkCollection(_parent, InnerList.DeepClone() as BindingList<UDetailDiscountDetailLink>);
        }

        #endregion
    }
}
