/*
 * Holds the details of one Sale and keeps their LineNo values numbered from 1 in list order
 * whenever an item is added or removed. Saving passes each item to SaleDetail.SaveComplete, and
 * DeepClone copies the items under the same parent Sale.
 */
using System;
using System.ComponentModel;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
    /// <summary>
    /// Rappresenta una collezione di dettagli. Implementa <see cref="TaltedexBusinessObjectCollection{S,T}" />.
    /// </summary>
    public class SaleDetailCollection : TaltedexBusinessObjectCollection<Sale, SaleDetail>, IDeepCloneable<SaleDetailCollection>
    {
        #region Costruzione

        /// <inheritdoc/>
        public SaleDetailCollection(Sale sale)
            : base(sale)
        {
        }

        /// <inheritdoc/>
        public SaleDetailCollection(Sale sale, BindingList<SaleDetail> details)
            : base(sale, details)
        {
        }

        #endregion

        #region Sovrascritture protected

        /// <summary>
		/// Gestisce l'evento ListChanged.
        /// </summary>
        /// <param name="e"><see cref="ListChangedEventArgs"/> che contiene i dati relativi all'evento.</param>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // Only additions and removals shift positions, so other change types leave the
            // numbering alone.
            if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted)
            {
                for (int i = 0; i < Count; i++)
                {
                    // Positions are renumbered from 1 in list order: after the second of three
                    // details is deleted, the remaining two get 1 and 2. Convert.ToByte throws an
                    // OverflowException once i + 1 exceeds 255.
                    byte lineno = Convert.ToByte(i + 1);
                    this[i].LineNo = lineno;
                }
            }
            // The base notification runs after renumbering, so listeners already see the updated
            // LineNo values.
            base.OnListChanged(e);
        }

        #endregion

        #region Metodi protetti

        /// <inheritdoc/>
        protected override SaleDetail SaveItem(SaleDetail item)
        {
            return SaleDetail.SaveComplete(item);
        }

        #endregion

        #region IDeepCloneable<SaleDetailCollection> Members

        /// <inheritdoc/>
        public SaleDetailCollection DeepClone()
        {
            // The cloned details keep the same parent Sale as this collection.
            return new SaleDetailCollection(_parent, InnerList.DeepClone() as BindingList<SaleDetail>);
        }

        #endregion
    }
}
