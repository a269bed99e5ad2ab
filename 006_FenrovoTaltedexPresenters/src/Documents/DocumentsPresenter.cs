/*
 * Base for document list presenters. It adds the Today, All and optional History tabs, and turns
 * untyped row objects coming from the view into the typed row R. Subclasses then supply the
 * show-document behaviour and, optionally, per-row action groups.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    public abstract class DocumentsPresenter<T, R, V> : ListPresenter<T, R, V>, IDocumentsPresenter
        where T : BusinessObject<T>
        where R : RowItem<R, T>, new()
        where V : class, IDocumentsView
    {
        protected void AddDocumentsCategories()
        {
            // Each tab is keyed by the category name, and its Tag carries the DocumentsCategory
            // value itself.
            View.AddTab(new TabInfo(DocumentsCategory.Today.ToString(),
                Resources.DocumentsCategory_Today, "DocumentsToday", -1) { Tag = DocumentsCategory.Today });
            View.AddTab(new TabInfo(DocumentsCategory.All.ToString(),
                Resources.DocumentsCategory_All, "DocumentsAll", -1) { Tag = DocumentsCategory.All });

            if (HasHistoryCategory)
            {
                View.AddTab(new TabInfo(DocumentsCategory.History.ToString(),
                    Resources.DocumentsCategory_History, "DocumentsHistory", -1) { Tag = DocumentsCategory.History });
            }
        }

        protected abstract Task OnShowDocumentAsync(R documentItem);

        public async Task ShowDocumentAsync(object documentItem)
        {
            // Objects that are not an R row are ignored without error.
            if (documentItem is R row)
            {
                await OnShowDocumentAsync(row);
            }
        }

        public NavigationGroup ProvideDocumentActions(object documentItem)
        {
            // Null means there are no actions for the row; GetDocumentActions also returns null
            // unless a subclass overrides it.
            if (!(documentItem is R row))
            {
                return null;
            }

            return GetDocumentActions(row);
        }

        /// <summary>
        /// Subclasses override this to leave out the History tab.
        /// </summary>
        protected virtual bool HasHistoryCategory => true;

        protected virtual NavigationGroup GetDocumentActions(R documentItem)
        {
            return null;
        }
    }
}
