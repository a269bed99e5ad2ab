using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    /// <summary>
    /// List of the receipts.
    /// </summary>
    public interface IReceiptsView : IDocumentsView
    {
    }
}
