using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    /// <summary>
    /// List of the derogations.
    /// </summary>
    public interface IDerogationsView : IDocumentsView
    {
    }
}
