/*
 * Keeps the batch entries of one SaleDetail. When the base collection saves, each item goes
 * through SaleDetailBatchInfo.Save, and DeepClone builds a new collection bound to the same
 * parent.
 */
using System.ComponentModel;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
    /// <summary>
    /// Rappresenta una collezione di lotti. Implementa <see cref="TaltedexBusinessObjectCollection{S,T}" />.
    /// </summary>
    public class SaleDetailBatchInfoCollection : TaltedexBusinessObjectCollection<SaleDetail, SaleDetailBatchInfo>, IDeepCloneable<SaleDetailBatchInfoCollection>
    {
        #region Costruzione

        /// <inheritdoc/>
        public SaleDetailBatchInfoCollection(SaleDetail saleDetail)
            : base(saleDetail)
        {
        }

        /// <inheritdoc/>
        public SaleDetailBatchInfoCollection(SaleDetail saleDetail, BindingList<SaleDetailBatchInfo> items)
            : base(saleDetail, items)
        {
        }

        #endregion

        #region Sovrascritture protected

        /// <inheritdoc />
        protected override SaleDetailBatchInfo SaveItem(SaleDetailBatchInfo item)
        {
            // Save returns the instance untouched when its state is Unchanged, and returns null
            // after a Deleted item has been removed.
            return SaleDetailBatchInfo.Save(item);
        }

        #endregion

        #region IDeepCloneable<SaleDetailBatchInfoCollection> Members

        /// <inheritdoc/>
        public SaleDetailBatchInfoCollection DeepClone()
        {
            // Only the items are cloned; the parent SaleDetail reference is shared, so the copy
            // still belongs to the same detail.
            return new SaleDetailBatchInfoCollection(_parent, InnerList.DeepClone() as BindingList<SaleDetailBatchInfo>);
        }

        #endregion
    }
}
