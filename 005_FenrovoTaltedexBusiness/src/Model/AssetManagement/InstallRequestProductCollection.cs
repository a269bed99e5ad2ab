using System;
using Fenrovo.CompactFramework.Collections;
using System.ComponentModel;
using System.Linq;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Products of an install request, saved through the link table.
    /// </summary>
    public class InstallRequestProductCollection : TaltedexBusinessObjectCollection<InstallRequestDetail, InstallRequestProduct>, IDeepCloneable<InstallRequestProductCollection>
    {
        public InstallRequestProductCollection(InstallRequestDetail installRequestDetail) : base(installRequestDetail) { }

        public InstallRequestProductCollection(InstallRequestDetail installRequestDetail, BindingList<InstallRequestProduct> details)
            : base(installRequestDetail, details)
        {
        }

        /// <summary>
        /// Saving a deleted item returns null.
        /// </summary>
        protected override InstallRequestProduct SaveItem(InstallRequestProduct item)
        {
            return InstallRequestProduct.Save(item);
        }

        /// <summary>
        /// Returns the first match, or null when the product is not in the collection.
        /// </summary>
        public InstallRequestProduct GetByProductID(Int32 productID)
        {
            return this.FirstOrDefault(d => d.ProductID == productID);
        }

        public new InstallRequestProductCollection DeepClone()
        {
            return new InstallRequestProductCollection(_parent, InnerList.DeepClone() as BindingList<InstallRequestProduct>);
        }
    }
}
