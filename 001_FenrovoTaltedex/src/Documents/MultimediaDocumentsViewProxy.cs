/*
 * View proxy naming MultimediaDocumentsActivity as the screen to open and holding its
 * SelectedCustomer. Its row lookup returns null and its document open returns an already completed
 * task.
 */
using System.Threading.Tasks;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Documents
{
    public class MultimediaDocumentsViewProxy : ListViewProxy, IMultimediaDocumentsView
    {
        public MultimediaDocumentsViewProxy()
            :base(typeof(MultimediaDocumentsActivity))
        {
        }

        public CustomerRowItem SelectedCustomer { get; set; }

        public MultimediaDocumentRowItem GetRowItem(int index)
        {
            return null;
        }

        Task IMultimediaDocumentsView.OpenDocumentAsync(MultimediaDocumentRowItem documentItem, bool waitMode)
        {
            return Task.CompletedTask;
        }
	}
}
