using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    /// <summary>
    /// List of the report categories with their totals.
    /// </summary>
    public interface ITotalsView : IDocumentsView
    {
    }
}
