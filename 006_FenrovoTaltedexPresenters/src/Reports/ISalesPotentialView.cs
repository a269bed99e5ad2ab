using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    /// <summary>
    /// List of the sales potentials by month or quarter.
    /// </summary>
    public interface ISalesPotentialView : IDocumentsView
    {
    }
}
