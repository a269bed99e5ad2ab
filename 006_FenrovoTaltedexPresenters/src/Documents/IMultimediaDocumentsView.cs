/*
 * List view contract for a selected customer's multimedia documents: it returns the row item at an
 * index and opens one asynchronously, with a wait-mode flag.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Customers;
using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    public interface IMultimediaDocumentsView : IListView
    {
        CustomerRowItem SelectedCustomer  { get; set; }

        Task OpenDocumentAsync(MultimediaDocumentRowItem documentItem, Boolean waitMode);
        MultimediaDocumentRowItem GetRowItem(Int32 index);
    }
}
