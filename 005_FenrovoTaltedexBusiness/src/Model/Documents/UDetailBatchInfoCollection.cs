/*
 * Holds the batch rows of one UDetail parent. Saving a row goes through UDetailBatchInfo.Save,
 * which returns the same instance when it is clean, a re-read instance after a save, or null.
 * GetByName returns the first row whose Batch is exactly equal, compared case-sensitively, or
 * null. DeepClone clones the items and keeps the same parent.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class UDetailBatchInfoCollection : TaltedexBusinessObjectCollection<UDetail, UDetailBatchInfo>, IDeepCloneable<UDetailBatchInfoCollection>
    {
        public UDetailBatchInfoCollection(UDetail uDetail)
            : base(uDetail)
        {
        }

        public UDetailBatchInfoCollection(UDetail uDetail, BindingList<UDetailBatchInfo> items)
            : base(uDetail, items)
        {
        }

        protected override UDetailBatchInfo SaveItem(UDetailBatchInfo item)
        {
            return UDetailBatchInfo.Save(item);
        }

        public UDetailBatchInfo GetByName(String batch)
        {
            return this.FirstOrDefault(d => d.Batch == batch);
        }

        #region IDeepCloneable<UDetailBatchInfoCollection> Members

        public UDetailBatchInfoCollection DeepClone()
        {
            return new UDetailBatchInfoCollection(_parent, InnerList.DeepClone() as BindingList<UDetailBatchInfo>);
        }

        #endregion
    }
}
