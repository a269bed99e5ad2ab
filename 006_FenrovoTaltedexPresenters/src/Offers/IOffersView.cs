using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Offers
{
    /// <summary>
    /// List of the offers.
    /// </summary>
    public interface IOffersView : IDocumentsView
    {
    }
}
