using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    /// <summary>
    /// Sales list, with optional returns and filters for pending or unconfirmed sales.
    /// </summary>
    public interface ISalesView : IDocumentsView, ITabView
    {
        /// <summary>
        /// Indica si se van a mostrar devoluciones (en la misma lista que las ventas)
        /// </summary>
        bool DisplayReturns { get; set; }

        /// <summary>
        /// Indica si se muestran sólo pendientes de servir
        /// </summary>
        bool ShowOnlyPendingSales { get; set; }

        /// <summary>
        /// Indica si se muestran sólo no-confirmadas
        /// </summary>
        bool ShowOnlyUnconfirmedSales { get; set; }

        /// <summary>
        /// Totals arrive pre-formatted, so the view does not format numbers itself.
        /// </summary>
        void UpdateTotals(int selectedCount, int count, string formattedCount, string formattedTotalValue, string formattedTotalWeight);

        System.Threading.Tasks.Task ShowQRCode(string qrCode);

        /// <summary>
        /// Opens a document by full file name; awaiting it lets the caller wait until it is shown.
        /// </summary>
        System.Threading.Tasks.Task OpenDocumentAsync(string documentFullName);
    }
}
