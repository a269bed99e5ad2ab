using System.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    /// <summary>
    /// Represents batches of an <see cref="UnloadingNoteDetail"/>.
    /// </summary>
    public class UnloadingNoteDetailBatchCollection
        : TaltedexBusinessObjectCollection<UnloadingNoteDetail, UnloadingNoteDetailBatch>, IDeepCloneable<UnloadingNoteDetailBatchCollection>
    {
        #region Constructor -------------------------------------------

        public UnloadingNoteDetailBatchCollection(UnloadingNoteDetail unloadingNoteDetail)
            : base(unloadingNoteDetail)
        {
        }

        public UnloadingNoteDetailBatchCollection(UnloadingNoteDetail unloadingNoteDetail, System.ComponentModel.BindingList<UnloadingNoteDetailBatch> batches)
            : base(unloadingNoteDetail, batches)
        {
        }

        #endregion // Constructor -------------------------------------------
        #region Database Access Methods ----------------------------------

        /// <summary>
        /// Saves the specified <see cref="item"/>.
        /// </summary>
        /// <param name="item">The item to save.</param>
        /// <returns>An instance of the saved object.</returns>
        /// <remarks>
        /// The result object may not be the same object as the input object.
        /// Because of some methods on saving handling problem.
        /// </remarks>
        protected override UnloadingNoteDetailBatch SaveItem(UnloadingNoteDetailBatch item)
        {
            // Deleted items give null, while other items give the same instance.
            return UnloadingNoteDetailBatch.Save(item);
        }
        
        public UnloadingNoteDetailBatch GetByName(string batch)
        {
            // An exact, case-sensitive match; if names repeat, the first one in list order is
            // returned.
            return this.FirstOrDefault(d => d.Batch == batch);
        }

        #endregion // Database Access Methods ------------------------------
        #region IDeepCloneable Members -------------------------------------

        public UnloadingNoteDetailBatchCollection DeepClone()
        {
            // The clone keeps the same parent; the detail copy constructor then re-parents it to
            // the new line.
            return new UnloadingNoteDetailBatchCollection(_parent,
                base.InnerList.DeepClone() as System.ComponentModel.BindingList<UnloadingNoteDetailBatch>);
        }

        #endregion
    }
}
