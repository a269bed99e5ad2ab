/*
 * Implements IListView without any Android view. It holds the values a list presentation keeps:
 * the delay-load flag, the selection mode, the filter and sort properties, and the selected items
 * passed in by ListFragment.UpdateViewProxy. Members that would act on a live list throw
 * NotSupportedException, while the stored values are plain properties. Of these values, this class
 * adds only DelayLoad and SelectionMode to the base JSON state; the selected items, filter values
 * and sort values stay in memory.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.UI
{
    public class ListViewProxy : PresentationViewProxy, IListView
    {
        #region Data members

        /// <summary>
        /// Set through SetSelectedItems and returned by ISelectionView.GetSelectedItems; it is not
        /// written to JSON.
        /// </summary>
        private object[] _selectedItems;

        #endregion

        #region Constructor

        public ListViewProxy(System.Type viewType) : base(viewType)
        {
        }

        #endregion

        #region Public properties

        #region IFragmentProxy interface

        public bool DelayLoad { get; set; }

        #endregion

        #region IListView interface

        #region Data binding control

        void IListView.SetDataBinding(IBindingListView dataSource)
        {
            // Binding needs a real list control, so the proxy rejects it; ResetDataBinding does
            // the same.
            throw new System.NotSupportedException();
        }

        void IListView.ResetDataBinding()
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #region Loading item

        /// <summary>
        /// The loading, indicator and footer calls throw as well.
        /// </summary>
        void IListView.BeginLoadItems()
        {
            throw new System.NotSupportedException();
        }

        void IListView.EndLoadItems(long expectedCount)
        {
            throw new System.NotSupportedException();
        }

        void IListView.UpdateLoadingIndicator(bool visible)
        {
            throw new System.NotSupportedException();
        }

        void IListView.UpdateFooter(string text)
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #region Selection

        /// <summary>
        /// The active-item and scrolling calls have no list to act on and throw.
        /// </summary>
        object IListView.GetActiveItem()
        {
            throw new System.NotSupportedException();
        }

        void IListView.SetActiveItem(object item)
        {
            throw new System.NotSupportedException();
        }

        void IListView.EnsureVisible(object item)
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #region Search

        void IListView.SetSearchMode(SearchMode searchMode, string hint)
        {
            throw new System.NotSupportedException();
        }

        void IListView.SetSearchHint(string hint)
        {
            throw new System.NotSupportedException();
        }

        void IListView.SetSearchText(string text, bool applyFilter)
        {
            throw new System.NotSupportedException();
        }

        void IListView.SetSearchBarVisible(bool visible)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// There is no search bar, so the search text is always null; the other search members
        /// throw.
        /// </summary>
        string IListView.SearchBarText => null;

        #endregion

        #endregion

        #region ISelectionView interface

        /// <summary>
        /// The proxied selection mode.
        /// </summary>
        public SelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Returns whatever SetSelectedItems last stored, or null until it has been called.
        /// </summary>
        object[] ISelectionView.GetSelectedItems() => _selectedItems;

        ValidationResult ISelectionView.ValidateSelection()
        {
            // Validation throws here, unlike ListFragment's default, which accepts any selection.
            throw new System.NotSupportedException();
        }

        #endregion

        #region IFiltersView action

        public IFilterDataObject FiltersDataSource { get; set; }

        public string FiltersTitle { get; set; }

        /// <summary>
        /// Filter edits throw; only FiltersDataSource and FiltersTitle are stored.
        /// </summary>
        void IFiltersView.AddFilter(DetailItemDescriptor filterDescriptor)
        {
            throw new System.NotSupportedException();
        }

        T IFiltersView.GetFilterProperties<T>(string key)
        {
            throw new System.NotSupportedException();
        }

        void IFiltersView.UpdateFilterProperties(DetailItemDescriptor descriptor)
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #region ISortingView action

        public bool AllowSort { get; set; }

        public PropertySortDescriptor SortDescriptor { get; set; }

        void ISortingView.SetSortingProperties(IList<PropertyNameInfo> sortProperties,
            PropertySortDescriptor defaultSortDescriptor)
        {
            // Sorting setup throws; AllowSort and SortDescriptor are plain stored values.
            throw new System.NotSupportedException();
        }
        #endregion
        #endregion

        /// <summary>
        /// Sets the proxied selected items.
        /// </summary>
        /// <param name="items">The items to set.</param>
        internal void SetSelectedItems(object[] items) => _selectedItems = items;

        #region Member visibility and naming for JSON serialization

        /// <summary>
        /// The keys come from nameof, so renaming either property renames its JSON key, and state
        /// written before the rename would no longer match.
        /// </summary>
        public const string SelectionModeKey = nameof(SelectionMode);
        public const string DelayLoadKey = nameof(DelayLoad);


        #endregion

        #region State serialization

        /// <summary>
        /// Occurs when JSON serialization is required.
        /// </summary>
        /// <param name="writer">The JsonTextWriter instance to write JSON content.</param>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            // Each value is written with its default (false for DelayLoad, SelectionMode.None for
            // SelectionMode) passed alongside.
            writer.WritePropertyValue<bool>(DelayLoadKey, DelayLoad, false);
            writer.WritePropertyValue<SelectionMode>(SelectionModeKey, SelectionMode, SelectionMode.None);
        }

        /// <summary>
        /// Occurs when JSON deserialization is required.
        /// </summary>
        /// <param name="reader">The JsonTextReader instance to read JSON content.</param>
        /// <param name="currentProperty">The current property to read.</param>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case DelayLoadKey:
                    // If the value cannot be read, the current DelayLoad is kept; SelectionMode is
                    // handled the same way below.
                    if (reader.TryReadPropertyValue<bool>(out bool delayLoad))
                        DelayLoad = delayLoad;
                    break;
                case SelectionModeKey:
                    if (reader.TryReadPropertyValue<SelectionMode>(out SelectionMode selectionMode))
                        SelectionMode = selectionMode;
                    break;
                default:
                    // Keys this class does not own are passed to the base reader.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
        #endregion
    }
}
