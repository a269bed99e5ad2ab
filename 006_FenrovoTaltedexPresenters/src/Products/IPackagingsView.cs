using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Products
{
    /// <summary>
    /// Packaging list for one customer.
    /// </summary>
    public interface IPackagingsView : IListView
    {
        #region Proprietati

        /// <summary>
        /// ID-ul clientului cu care se lucreaza.
        /// </summary>
        int CustomerID { get; set; }

        #endregion
    }
}
