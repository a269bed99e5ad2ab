using System;
using Fenrovo.CompactFramework.Collections;
using System.ComponentModel;
using System.Linq;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Decorations of an install request; the first one is saved by the detail itself, the rest through the link table.
    /// </summary>
    public class InstallRequestDecorationCollection : TaltedexBusinessObjectCollection<InstallRequestDetail, InstallRequestDecoration>, IDeepCloneable<InstallRequestDecorationCollection>
    {
        public InstallRequestDecorationCollection(InstallRequestDetail installRequestDetail) : base(installRequestDetail) { }

        public InstallRequestDecorationCollection(InstallRequestDetail installRequestDetail, BindingList<InstallRequestDecoration> details)
            : base(installRequestDetail, details)
        {
        }

        /// <summary>
        /// Saving a deleted item returns null.
        /// </summary>
        protected override InstallRequestDecoration SaveItem(InstallRequestDecoration item)
        {
            return InstallRequestDecoration.Save(item);
        }

        /// <summary>
        /// Returns the first match, or null when the decoration is not in the collection.
        /// </summary>
        public InstallRequestDecoration GetByDecorationID(Int32 decorationID)
        {
            return this.FirstOrDefault(d => d.DecorationID == decorationID);
        }

        public new InstallRequestDecorationCollection DeepClone()
        {
            return new InstallRequestDecorationCollection(_parent, InnerList.DeepClone() as BindingList<InstallRequestDecoration>);
        }
    }
}
