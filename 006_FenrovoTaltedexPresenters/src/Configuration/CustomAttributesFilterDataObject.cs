/*
 * Keeps the filter selection for each custom attribute of an entity and turns it into a hash key,
 * a filter specification and a map of chosen IDs. Each selection is stored in _filterValues as a
 * list whose first element is the chosen value, where 0 means all, followed by the IDs that "all"
 * covers. List attributes are changed through their dynamic int properties, which are handled in
 * OnPropertyChanged. Hierarchy attributes are changed through the command returned by GetCommand,
 * which opens a picker dialog and writes the result back through UpdateDynamicFilterValue.
 * SetTargetView must be called before ConfigureTargetView or any view text update can reach a
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;

using Fenrovo.CompactFramework.Collections;
using System.Collections;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.ComponentModel.IoC;

namespace Fenrovo.Taltedex.Presenters.Configuration
{
    public class CustomAttributesFilterDataObject<T> : FilterDataObject<T>,  ICommandProvider
       where T : CustomAttributesFilterDataObject<T>
    {
        /// <summary>
        /// Maps an attribute name to its stored list: element 0 is the chosen value (0 means all),
        /// and any later elements are the IDs that "all" covers, e.g. [5] or [0, 4, 7].
        /// </summary>
        private Dictionary<string, IList<int>> _filterValues = new Dictionary<string, IList<int>>();
        /// <summary>
        /// Holds the parent IDs of the last hierarchy selection for each attribute; GetParentValues
        /// returns them to the picker as SelectionParentIDs when it is opened again.
        /// </summary>
        private Dictionary<string, IList<int>> _parentValues = new Dictionary<string, IList<int>>();
        /// <summary>
        /// Held weakly so this object does not keep the view alive; the target can be collected, so
        /// GetTargetView may return null at any time.
        /// </summary>
        private WeakReference<IFiltersView> _filtersViewRef;
        private readonly List<CustomAttributeInfo> _filterAttributes;
        private readonly CustomAttributeEntity _attributeEntity;

        /// <summary>
        /// Registers one int dynamic property per filter attribute, named after it; _filterValues
        /// gets an entry for an attribute only once UpdateDynamicFilterValue runs for it.
        /// </summary>
        protected CustomAttributesFilterDataObject(CustomAttributeEntity attributeEntity)
            : base()
        {
            _attributeEntity = attributeEntity;
            _filterAttributes = CustomAttributeInfo.GetFiltersAttributes(attributeEntity);
            if (_filterAttributes.IsNullOrEmpty() == false)
            {
                foreach (var item in _filterAttributes)
                    AddDynamicProperty<int>(item.Name);
            }
        }

        /// <summary>
        /// Combines the hashes of the value lists, skipping empty lists and lists that are exactly
        /// [0]. A plain "all" therefore adds nothing, and the key is 0 when no filter is set.
        /// </summary>
        public override int GetFilterKey()
        {
            int result = 0;
            foreach (var item in _filterValues)
            {
                if (item.Value.IsNullOrEmpty())
                    continue;
                if (item.Value[0] == 0 && item.Value.Count == 1)
                    continue;
                int code = HashHelper.GetHashCode(item.Value);
                result = HashHelper.GetHashCode(result, code);
            }
            return result;
        }

        /// <summary>
        /// Sets every attribute back to 0 with no extra IDs. For hierarchy attributes this also
        /// raises OnFilterChanged outside edit mode, and resets the link text to "All" when a view
        /// is attached.
        /// </summary>
        protected override void OnResetFilters()
        {
            IFiltersView filtersView = GetTargetView();
            foreach (var attributeInfo in _filterAttributes)
            {
                UpdateDynamicFilterValue(attributeInfo, 0);
                if (attributeInfo.Type == CustomAttributeType.Hierarchy)
                {
                    if (filtersView != null)
                    {
                        var itemDescriptor = filtersView.GetFilterProperties<DetailLinkItemDescriptor>(attributeInfo.Name);
                        itemDescriptor.Text = Presenters.Properties.Resources.CommonTexts_All;
                        filtersView.UpdateFilterProperties(itemDescriptor);
                    }
                }
            }
        }

        /// <summary>
        /// Handles only list attributes, and only outside edit mode. Choosing 0 stores 0 followed
        /// by every positive ID in the combo's data source, e.g. IDs 0, 3, 8 give [0, 3, 8]. If no
        /// view is attached or the data source is not an IList&lt;CustomAttributeListItem&gt;,
        /// nothing is stored. A nonzero choice stores [value].
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            if (!String.IsNullOrEmpty(propertyName) && !IsEdit)
            {
                var attribute = CustomAttributeInfo.GetByPropertyName(propertyName);
                if (attribute != null && attribute.Type == CustomAttributeType.List)
                {
                    var value = GetPropertyValue<int>(propertyName);
                    if (value == 0)
                    {
                        var presenter = GetTargetView();
                        if (presenter != null)
                        {
                            var listItems = presenter.GetFilterProperties<DetailComboBoxItemDescriptor>(propertyName).DataSource as IList<CustomAttributeListItem>;
                            if (listItems != null)
                            {
                                UpdateDynamicFilterValue(
                                    attribute,
                                    value,
                                     listItems.Where(x => x.ID > 0).Select(x => x.ID).ToArray(),
                                    null);
                            }
                        }
                    }
                    else
                    {
                        UpdateDynamicFilterValue(attribute, value);
                    }
                }
            }
            // The base handler runs for every change, including in edit mode and for names that
            // match no attribute.
            base.OnPropertyChanged(propertyName);
        }

        public bool HasDynamicFilters { get { return _filterAttributes.IsNullOrEmpty() == false; } }

        /// <summary>
        /// The first call creates the weak reference, and later calls point the same reference at
        /// the new view.
        /// </summary>
        public void SetTargetView(IFiltersView filtersView)
        {
            if (_filtersViewRef == null)
                _filtersViewRef = new System.WeakReference<IFiltersView>(filtersView);
            else
                _filtersViewRef.SetTarget(filtersView);
        }

        /// <summary>
        /// Adds one filter control per hierarchy or list attribute; other types yield no descriptor
        /// and are skipped. It does nothing while no view is attached.
        /// </summary>
        public void ConfigureTargetView()
        {
            IFiltersView filtersView = GetTargetView();
            if (filtersView != null)
            {
                foreach (var item in _filterAttributes)
                {
                    var filterDescriptor = GetDynamicFilterDescriptor(item);
                    if (filterDescriptor != null)
                        filtersView.AddFilter(filterDescriptor);
                }
            }
        }

        /// <summary>
        /// Traces each stored list: [v] with v ≠ 0 gives property == v, [0, id] gives property ==
        /// id, [0, a, b, …] gives PropertyIn, and [0] alone gives nothing. The parts are ANDed
        /// together, so {Color:[5], Size:[0,2,9]} gives Color == 5 AND Size in (2, 9). Null is
        /// returned when no attribute adds a part.
        /// </summary>
        public IFilterSpecification<TItem> BuildFilterSpecification<TItem>()
            where TItem : BusinessObject<TItem>
        {
            IFilterSpecification<TItem> result = null;

            foreach (var item in _filterValues)
            {
                if (item.Value.IsNullOrEmpty())
                    continue;
                IFilterSpecification<TItem> filterSpecification = null;

                int value = item.Value[0];
                if (value == 0)    // All
                {
                    if (item.Value.Count > 1)
                    {
                        if (item.Value.Count == 2)
                            filterSpecification = BusinessObjectBase<TItem>.PropertyEquals(item.Key, item.Value[1]);
                        else
                            filterSpecification = BusinessObjectBase<TItem>.PropertyIn(item.Key, item.Value.Skip(1).ToArray());
                    }
                }
                else
                {
                    filterSpecification = BusinessObjectBase<TItem>.PropertyEquals(item.Key, value);
                }
                if (filterSpecification != null)
                    result = result == null ? filterSpecification : result.And(filterSpecification);
            }
            return result;
        }

        /// <summary>
        /// Keeps only the positive IDs of each attribute, which drops the leading 0 used for "all".
        /// Attributes left with no IDs are omitted, e.g. [0, 2, 9] gives [2, 9] and [0] gives no
        /// entry.
        /// </summary>
        public Dictionary<string, int[]> GetDynamicFilterValues()
        {
            Dictionary<string, int[]> result = new Dictionary<string, int[]>();
            foreach (var item in _filterValues)
            {
                var values = item.Value.Where(x => x > 0).ToArray();
                if (values.Length > 0)
                    result.Add(item.Key, values);
            }
            return result;
        }

        /// <summary>
        /// Returns null when SetTargetView has not been called yet, because _filtersViewRef is null until then.
        /// </summary>
        protected IFiltersView GetTargetView()
        {
            IFiltersView filtersView;
            if (_filtersViewRef != null && _filtersViewRef.TryGetTarget(out filtersView))
                return filtersView;
            return null;
        }

        /// <summary>
        /// A hierarchy becomes a link showing "All" whose CommandName matches the one GetCommand
        /// resolves. A list becomes an inline combo bound on ID and Name over the attribute's used
        /// items. Any other type returns null.
        /// </summary>
        private DetailItemDescriptor GetDynamicFilterDescriptor(CustomAttributeInfo attributeInfo)
        {
            switch (attributeInfo.Type)
            {
                case CustomAttributeType.Hierarchy:
                    return new DetailLinkItemDescriptor(attributeInfo.FilterText, attributeInfo.Name)
                    {
                        TextDetached = true,
                        Text = Presenters.Properties.Resources.CommonTexts_All,
                        CommandName = "ShowCustomHierarchyCommand"
                    };

                case CustomAttributeType.List:
                    return new DetailComboBoxItemDescriptor(attributeInfo.FilterText, attributeInfo.Name, "ID", "Name", null)
                    {
                        EditorStyle = ComboBoxEditorStyle.Inline,
                        DataSource = CustomAttributeListItem.GetUsedItems(attributeInfo.ID, _attributeEntity, true)
                    };
            }
            return null;
        }

        /// <summary>
        /// Stores [value, otherValues…] under the attribute name. A hierarchy also stores its
        /// parent IDs, sets the property with the extra true argument and raises OnFilterChanged
        /// outside edit mode. A list only sets the property.
        /// </summary>
        private void UpdateDynamicFilterValue(CustomAttributeInfo attributeInfo, int value, int[] otherValues = null, int[] parentValues = null)
        {
            // For example, value 0 with otherValues {4, 7} gives a length of 3 and the array [0,
            // 4, 7].
            var values = new int[1 + (otherValues != null ? otherValues.Length : 0)];
            values[0] = value;
            if (otherValues != null)
                for (int i = 0; i <= otherValues.Length - 1; i++)
                    values[i + 1] = otherValues[i];

            UpdateCache(ref _filterValues, attributeInfo.Name, values);
            if (attributeInfo.Type == CustomAttributeType.Hierarchy)
            {
                UpdateCache(ref _parentValues, attributeInfo.Name, parentValues);
                SetPropertyValue(attributeInfo.Name, value, true);
                if (!IsEdit)
                    OnFilterChanged(attributeInfo.Name);
            }
            else
            {
                SetPropertyValue(attributeInfo.Name, value);
            }
        }

        /// <summary>
        /// Returns null for a non-hierarchy attribute, for an attribute with no cached entry, or
        /// for an empty cached list.
        /// </summary>
        private int[] GetParentValues(CustomAttributeInfo attributeInfo)
        {
            if (attributeInfo.Type != CustomAttributeType.Hierarchy || _parentValues.ContainsKey(attributeInfo.Name) != true)
                return null;
            IList<int> values = _parentValues[attributeInfo.Name];
            return values.IsNullOrEmpty() ? null : values.ToArray();
        }

        /// <summary>
        /// Each read builds a new command that forwards its invoker and data member to
        /// ShowCustomHierarchyAsync.
        /// </summary>
        private PresentationCommand<string> ShowCustomHierarchyCommand { get { return new PresentationCommand<string>(async (presentationInvoker, dataMember) => await ShowCustomHierarchyAsync(presentationInvoker, dataMember)); } }

        private async Task ShowCustomHierarchyAsync(IPresentationViewInvoker presentationInvoker, string dataMember)
        {
            // If the lock on this object is already held, for example while a picker is open, the
            // call returns at once. The finally block releases the lock even on early return or
            // failure.
            if (!ExecutionHelper.AquireLock(this))
                return;

            try
            {
                var attributeInfo = CustomAttributeInfo.GetByPropertyName(dataMember);
                if (attributeInfo == null || attributeInfo.Type != CustomAttributeType.Hierarchy)
                    return;

                using (ICustomAttributeHierarchyView hierarchyView = DependencyProvider.GetDependency<ICustomAttributeHierarchyView>())
                {
                    hierarchyView.AttributeID = attributeInfo.ID;
                    hierarchyView.OnlyUsed = true;
                    // Opens the picker on the current selection, with "All" as an entry and only
                    // used entries listed.
                    hierarchyView.SelectedEntryID = GetPropertyValue<int>(dataMember);
                    hierarchyView.SelectionParentIDs = GetParentValues(attributeInfo);
                    hierarchyView.IncludeAllItem = true;
                    var presentationMode = PresentationMode.Normal;
                    if (await presentationInvoker.DisplayPresentationViewAsync(hierarchyView, PredefinedButtons.OK | PredefinedButtons.Cancel, presentationMode) == ViewResult.OK)
                    {
                        // A null SelectedEntryID becomes 0 (all), and AllSelectionEntryIDs become
                        // the extra IDs stored after it.
                        UpdateDynamicFilterValue(attributeInfo, hierarchyView.SelectedEntryID ?? 0, hierarchyView.AllSelectionEntryIDs, hierarchyView.SelectionParentIDs);

                        IFiltersView filtersView = GetTargetView();
                        if (filtersView != null)
                        {
                            var itemDescriptor = filtersView.GetFilterProperties<DetailLinkItemDescriptor>(dataMember);
                            itemDescriptor.Text = hierarchyView.SelectionText;
                            filtersView.UpdateFilterProperties(itemDescriptor);
                        }
                    }
                }
            }
            finally
            {
                ExecutionHelper.ReleaseLock(this);
            }
        }

        /// <summary>
        /// An existing list is cleared and refilled in place, so empty or null new values leave an
        /// empty list under the key rather than removing it. A missing key with no new values adds
        /// nothing.
        /// </summary>
        private static void UpdateCache(ref Dictionary<string, IList<int>> cache, string propertyName, int[] newValues)
        {
            if (cache.ContainsKey(propertyName))
            {
                var values = cache[propertyName];
                values.Clear();
                if (!newValues.IsNullOrEmpty())
                    values.AddRange(newValues);
                cache[propertyName] = values;
            }
            else
            {
                if (!newValues.IsNullOrEmpty())
                    cache.Add(propertyName, new List<int>(newValues));
            }
        }


        #region ICommandProvider members

        /// <summary>
        /// Only "ShowCustomHierarchyCommand" resolves, the name set on hierarchy descriptors; any
        /// other name gives null.
        /// </summary>
        public IStandardCommand GetCommand(string name)
        {
            switch (name)
            {
                case "ShowCustomHierarchyCommand":
                    return ShowCustomHierarchyCommand;
            }
            return null;
        }

        #endregion
    }
}
