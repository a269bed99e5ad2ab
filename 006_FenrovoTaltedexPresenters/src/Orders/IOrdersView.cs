using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    /// <summary>
    /// Orders list, with switches for synchronized, unconfirmed, main, retail and derogation
    /// orders.
    /// </summary>
    public interface IOrdersView : IDocumentsView
    {
        #region Proprietati

        /// <summary>
        /// Un flag ce va oferi optiunea utilizatorului de a vizualiza si comenzile ce vor
        /// fi sincronizate cu ERP-ul.
        /// </summary>
        bool ShowSynchronizedOrders { get; set; }

        /// <summary>
        /// Un flag ce va oferi optiunea utilizatorului de a viziona comenzile ce au ramas de tipul in curs
        /// de lucru. Avand in vedere ca GrandTotalul acestor comenzi va fi 0 si ca nu vor
        /// avea PriceColumn-uri, GenericNameul va fi schimbat cu cel de DocumentDate.
        /// </summary>
        bool ShowOnlyUnconfirmedOrders { get; set; }

        /// <summary>
        /// Afiseaza comenzile propri-zise.
        /// </summary>
        bool ShowMainOrders { get; set; }

        /// <summary>
        /// Afiseaza comenzile retail
        /// </summary>
        bool ShowRetailOrders { get; set; }

        /// <summary>
        /// Flag pentru a putea exclude orderii cu derogari, aceste ordii 
        /// vor fi disponibile pentru modificarea dedrogarilor tocmai datorita 
        /// modificarii referintei.
        /// </summary>
        bool ExcludeDerogationRelatedOrders { get; set; }
        #endregion

        #region Metode
        /// <summary>
        /// selectedCount and count are shown together with totals that are already formatted, so
        /// the view does no number formatting.
        /// </summary>
        void UpdateTotals(int selectedCount, int count, string formattedCount, string formattedTotalValue,
           string formattedTotalWeight);

        /// <summary>
        /// Opens the document file at the given full path.
        /// </summary>
        Task OpenDocumentAsync(string documentFullName);
        #endregion
    }
}
