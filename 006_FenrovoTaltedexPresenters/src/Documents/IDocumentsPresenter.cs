/*
 * List presenter that shows a document asynchronously and builds a NavigationGroup of actions,
 * with each document item passed as object.
 */
using Fenrovo.CompactFramework.Presentation;
using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    public interface IDocumentsPresenter: IListPresenter
    {
        Task ShowDocumentAsync(object documentItem);
        NavigationGroup ProvideDocumentActions(object documentItem);
    }
}
