using System.Threading.Tasks;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
    /// <summary>
    /// Proxy used to open SalesActivity; the activity copies the three sales filters into the
    /// fragment arguments, where SalesFragment reads them back.
    /// </summary>
    internal class SalesViewProxy : DocumentsViewProxy, ISalesView
    {
        public bool DisplayReturns { get; set; }
        public bool ShowOnlyPendingSales { get; set; }
        public bool ShowOnlyUnconfirmedSales { get; set; }

        public SalesViewProxy() : base(typeof(SalesActivity))
        {
        }

        /// <summary>
        /// No-op members, because a proxy has no view to update or document to open.
        /// </summary>
        void ISalesView.UpdateTotals(int selectedCount, int count, string formattedCount, string formattedTotalValue, string formattedTotalWeight) { }
        Task ISalesView.ShowQRCode(string qrCode) => Task.CompletedTask;
        Task ISalesView.OpenDocumentAsync(string documentFullName) => Task.CompletedTask;
    }
}
