using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Products
{
    /// <summary>
    /// History of one product for one customer.
    /// </summary>
    public interface IProductHistoryView : IListView
    {
        #region Proprietati

        /// <summary>
        /// Clientul cu care se lucreaza pentru a-i face selectia din baza de date.
        /// </summary>
        int CustomerID { get; set; }

        /// <summary>
        /// Productul caruia urmeaza sa ii fie afisata istoria.
        /// </summary>
        int ProductID { get; set; }
        #endregion
    }
}
