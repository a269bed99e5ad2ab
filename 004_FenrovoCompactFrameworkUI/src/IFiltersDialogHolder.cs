using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.CompactFramework.UI
{
    /// <summary>
    /// The entity responsible to retrieve a FilterDataObject instance when open a FilterDialogFragment.
    /// </summary>
    public interface IFiltersDialogHolder
    {
        /// <summary>
        /// Called when a filter dialog opens to get the object it edits.
        /// </summary>
        IFilterDataObject GetFiltersDataSource();
    }
}
