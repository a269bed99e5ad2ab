using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    /// <summary>
    /// List of the customer's fridges.
    /// </summary>
    public interface IFridgesView : IDocumentsView
    {
    }
}
