using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Organization
{
    /// <summary>
    /// List of the distributor's customers with selection. The view shows how many are selected.
    /// </summary>
    public interface IDistributorCustomersView : IListView
    {
        #region Metode

        /// <summary>
        /// Metoda de actualizare a textului cu numarul de clienti selectati.
        /// </summary>
        void UpdateCustomersSelectionText(int count);

        #endregion
    }
}
