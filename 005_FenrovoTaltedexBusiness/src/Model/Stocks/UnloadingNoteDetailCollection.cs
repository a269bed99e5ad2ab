using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    /// <summary>
    /// Represents details of an <see cref="UnloadingNote"/>.
    /// </summary>
    public class UnloadingNoteDetailCollection
        : TaltedexBusinessObjectCollection<UnloadingNote, UnloadingNoteDetail>, IDeepCloneable<UnloadingNoteDetailCollection>
    {
        #region Constructor -------------------------------------------

        public UnloadingNoteDetailCollection(UnloadingNote unloadingNote)
            : base(unloadingNote)
        {
        }

        public UnloadingNoteDetailCollection(UnloadingNote unloadingNote, BindingList<UnloadingNoteDetail> details)
            : base(unloadingNote, details)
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
        protected override UnloadingNoteDetail SaveItem(UnloadingNoteDetail item)
        {
            // Each line is saved together with its batches, and the returned object replaces the
            // one passed in.
            return UnloadingNoteDetail.SaveComplete(item);
        }

        public UnloadingNoteDetail GetByProductID(int productID)
        {
            // Returns the first line for the product, in list order; any later lines for the same
            // product are not found.
            return this.FirstOrDefault(d => d.ProductID == productID);
        }

        #endregion // Database Access Methods ------------------------------
        #region IDeepCloneable Members -------------------------------------

        public UnloadingNoteDetailCollection DeepClone()
        {
            // The details are deep-cloned, and each one clones its own batches through the copy
            // constructor.
            return new UnloadingNoteDetailCollection(_parent,
                base.InnerList.DeepClone() as BindingList<UnloadingNoteDetail>);
        }

        #endregion
    }
}
