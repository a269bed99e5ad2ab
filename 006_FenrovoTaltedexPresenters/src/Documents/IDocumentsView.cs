/*
 * Declares the document categories and a tabbed list view that reports the selected category,
 * holds the selected customer row, and toggles whether categories are shown.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    public enum DocumentsCategory
    {
        /// <summary>
        /// First member, so it is zero and the default value of a DocumentsCategory.
        /// </summary>
        None,
        Today,
        All,
        History
    }

    public interface IDocumentsView: IListView, ITabView
    {
        CustomerRowItem SelectedCustomer { get; set; }
        DocumentsCategory SelectedCategory { get; }
        Boolean ShowDocumentsCategories { get; set; }
    }
}
