using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    /// <summary>
    /// List of the product info results.
    /// </summary>
    public interface IProductsInfoResultView : IDocumentsView
    {
    }
}
