using System.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    /// <summary>
    /// Screen for marking discounts out of an operation. Binds the entities and the discount
    /// products as two separate lists.
    /// </summary>
    public interface IMarkOutDiscountsView : IPresentationView
    {
        #region Proprietati
        /// <summary>
        /// Avem nevoie de ea pentru ca vom deschide in acest context.
        /// Si acest fel ca viewul in cauza se va face update unicilor componente asociatei cu el.
        /// </summary>
        Operation Operation { get; set; }

        /// <summary>
        /// Maximum items allowed.
        /// </summary>
        int MaxAllowedItems { get; set; }
        #endregion

        #region Metode
        /// <summary>
        /// entities and discountProducts are bound side by side. MaxAllowedItems caps how many can
        /// be chosen.
        /// </summary>
        void SetDataBinding(IBindingListView entities, IBindingListView discountProducts);
        #endregion
    }
}
