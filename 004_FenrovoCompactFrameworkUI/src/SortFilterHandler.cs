/*
 * Coordinates the filter and sort features of a list fragment: it tracks which of the two are
 * enabled, keeps a navigation action's visibility and icon in step with them, and opens a
 * FiltersDialogFragment under the tag "filtersdialog" with its settings packed into a Bundle. The
 * owner's filter data object and an internal EmptyFilterDataObject, created only while sorting is
 * on, both report changes to OnFiltersChanged. That handler turns SortPropertyID or
 * SortDirectionID changes into a current sort descriptor and asks the ISortFilterApplier to
 * re-sort; any other change only refreshes the filter icon. While the dialog is open, filter
 * descriptor lookups and updates also go to it. SaveState and RestoreState carry the descriptors,
 * sort properties, flags and title across fragment recreation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.OS;
using Android.Support.V4.App;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI.Properties;

namespace Fenrovo.CompactFramework.UI
{
    public class SortFilterHandler : IDisposable
    {
        #region Fields

        private readonly Fragment _ownerFragment;
        private readonly NavigationAction _navigationAction;
        /// <summary>
        /// Its ApplySortAsync is awaited after every sort ID change, once the new current
        /// descriptor has been built.
        /// </summary>
        private readonly ISortFilterApplier _sortFilterApplier;

        private bool _allowFilter;
        /// <summary>
        /// Filter data object supplied by the owner; OnFiltersChanged is subscribed to it only
        /// while it is assigned here.
        /// </summary>
        private IFilterDataObject _filtersDataSource;

        private bool _allowSort;
        private IList<PropertyNameInfo> _sortProperties;
        private PropertySortDescriptor _defaultSortDescriptor;
        /// <summary>
        /// Rebuilt from the data source's sort IDs; while it is null, SortDescriptor falls back to
        /// _defaultSortDescriptor.
        /// </summary>
        private PropertySortDescriptor _currentSortDescriptor;
        /// <summary>
        /// Exists only while AllowSort is true, so GetFiltersDataSource has an object to hold the
        /// sort IDs even when no filter source was set.
        /// </summary>
        private EmptyFilterDataObject _sortingDataSource;

        /// <summary>
        /// Stored filter descriptors in order; UpdateFilterProperties replaces entries in place,
        /// keeping their positions.
        /// </summary>
        private IList<DetailItemDescriptor> _filterDescriptors = new List<DetailItemDescriptor>();

        #endregion

        #region Ctor

        public SortFilterHandler(Fragment ownerFragment, NavigationAction navigationAction, ISortFilterApplier sortFilterApplier)
        {
            _ownerFragment = ownerFragment;
            _navigationAction = navigationAction;
            _sortFilterApplier = sortFilterApplier;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Detaches OnFiltersChanged from both data sources so they stop calling into this handler;
        /// neither object is disposed, only dropped.
        /// </summary>
        public void Dispose()
        {
            if (_filtersDataSource != null)
            {
                _filtersDataSource.FilterChanged -= OnFiltersChanged;
                _filtersDataSource = null;
            }

            if (_sortingDataSource != null)
            {
                _sortingDataSource.FilterChanged -= OnFiltersChanged;
                _sortingDataSource = null;
            }
        }

        #endregion

        #region Properties

        public bool AllowFilter
        {
            get => _allowFilter;
            set
            {
                // Setting the same value does nothing; a change recomputes the navigation action's
                // visibility and icon.
                if (_allowFilter != value)
                {
                    _allowFilter = value;
                    UpdateNavigationAction();
                }
            }
        }

        public IFilterDataObject FiltersDataSource
        {
            get => _filtersDataSource;
            set
            {
                // The old source is unsubscribed before switching, so only the current source
                // raises into OnFiltersChanged. An open dialog receives the new source, even null,
                // before the new subscription is made.
                if (_filtersDataSource != value)
                {
                    if (_filtersDataSource != null)
                    {
                        _filtersDataSource.FilterChanged -= OnFiltersChanged;
                    }

                    _filtersDataSource = value;
                    // Uses the same tag under which ShowFiltersDialog shows the dialog.
                    if (_ownerFragment.FragmentManager.FindFragmentByTag("filtersdialog") is FiltersDialogFragment fragment)
                    {
                        fragment.UpdateDataSource(_filtersDataSource);
                    }

                    if (_filtersDataSource != null)
                    {
                        _filtersDataSource.FilterChanged += OnFiltersChanged;
                    }
                }
            }
        }

        public string FiltersTitle { get; set; }

        public bool AllowSort
        {
            get => _allowSort;
            set
            {
                if (_allowSort != value)
                {
                    _allowSort = value;
                    // Turning sorting on creates the internal object only if none exists, so
                    // repeated changes never subscribe twice. Turning it off unsubscribes and
                    // drops that object.
                    if (_allowSort)
                    {
                        if (_sortingDataSource == null)
                        {
                            _sortingDataSource = new EmptyFilterDataObject();
                            _sortingDataSource.FilterChanged += OnFiltersChanged;
                        }
                    }
                    else if (_sortingDataSource != null)
                    {
                        _sortingDataSource.FilterChanged -= OnFiltersChanged;
                        _sortingDataSource = null;
                    }

                    UpdateNavigationAction();
                }
            }
        }

        /// <summary>
        /// Example: with a default of Name ascending and no choice made yet, this returns the
        /// default; after a choice of sort index 2, it returns the descriptor built by
        /// UpdateCurrentSortDescriptor.
        /// </summary>
        public PropertySortDescriptor SortDescriptor => _currentSortDescriptor ?? _defaultSortDescriptor;

        #endregion

        #region Methods

        public void AddFilter(DetailItemDescriptor filterDescriptor)
        {
            // No duplicate check; lookups by name or data member return the first match.
            _filterDescriptors.Add(filterDescriptor);
        }

        public T GetFilterProperties<T>(string key) where T : DetailItemDescriptor
        {
            // Prefers the open dialog's copy, which it asks by key directly. Otherwise the key is
            // matched against a stored descriptor's Name or DataMember; the result is null when
            // nothing matches or the match is not a T.
            if (_ownerFragment.FragmentManager.FindFragmentByTag("filtersdialog") is FiltersDialogFragment filterDialog)
            {
                return filterDialog.GetFilterProperties<T>(key);
            }

            return _filterDescriptors.FirstOrDefault(x => x.Name == key || x.DataMember == key) as T;
        }

        public void UpdateFilterProperties(DetailItemDescriptor descriptor)
        {
            // Matches by Name when the new descriptor has one, or by DataMember when it has one;
            // empty keys never take part, so two unnamed descriptors do not match each other.
            DetailItemDescriptor oldDescriptor = _filterDescriptors?.FirstOrDefault(x => 
                !string.IsNullOrEmpty(descriptor.Name) && x.Name == descriptor.Name ||
                !string.IsNullOrEmpty(descriptor.DataMember) && x.DataMember == descriptor.DataMember);
            // When nothing matches, the stored list is left unchanged and only an open dialog
            // receives the update.
            if (oldDescriptor != null)
            {
                int index = _filterDescriptors.IndexOf(oldDescriptor);
                // Inserting before removing keeps the old position. Example: with [A, B, C] and B
                // replaced by B2, the insert at 1 gives [A, B2, B, C] and the removal leaves [A,
                // B2, C].
                _filterDescriptors.Insert(index, descriptor);
                _filterDescriptors.Remove(oldDescriptor);
            }

            (_ownerFragment.FragmentManager.FindFragmentByTag("filtersdialog") as FiltersDialogFragment)?.UpdateFilterProperties(descriptor);
        }

        public void SetSortingProperties(IList<PropertyNameInfo> sortProperties, PropertySortDescriptor defaultSortDescriptor = null)
        {
            // The caller's list is sorted in place by friendly name, and only when it is a
            // List<T>; other IList types keep their order. SortPropertyID values are indexes into
            // this list, so they must be assigned after this sort.
            _sortProperties = sortProperties;
            (_sortProperties as List<PropertyNameInfo>)?.Sort(new PropertyNameInfo.FriendlyNameComparer());
            _defaultSortDescriptor = defaultSortDescriptor;
        }

        /// <summary>
        /// Builds the dialog arguments from the current state; SortProperties is left out when null
        /// or empty, and DefaultSortDescriptor is left out when null.
        /// </summary>
        public void ShowFiltersDialog()
        {
            var bundle = new Bundle();
            bundle.PutString("Title", GetFiltersTitle());
            bundle.PutString("FilterDescriptors", _filterDescriptors.SerializeCustomObjectsList());
            bundle.PutBoolean("AllowSort", AllowSort);
            if (!_sortProperties.IsNullOrEmpty())
            {
                bundle.PutString("SortProperties", _sortProperties.SerializeList());
            }

            if (_defaultSortDescriptor != null)
            {
                bundle.PutString("DefaultSortDescriptor", _defaultSortDescriptor.SerializeObject());
            }

            FragmentTransaction transaction = _ownerFragment.FragmentManager.BeginTransaction()
                .SetCustomAnimations(Resource.Animation.slide_in_from_right, Resource.Animation.slide_out_to_right);
            var filtersDialog = new FiltersDialogFragment
            {
                Arguments = bundle
            };
            // Registers the owner as the dialog's target fragment with request code 0.
            filtersDialog.SetTargetFragment(_ownerFragment, 0);
            filtersDialog.Show(transaction, "filtersdialog");
        }

        public IFilterDataObject GetFiltersDataSource()
        {
            // Prefers the owner's filter source and falls back to the internal sort-only object.
            IFilterDataObject dataSource = FiltersDataSource ?? _sortingDataSource;
            // The sort IDs are seeded only when sorting is allowed and the object supports dynamic
            // properties. They are added only if missing, so repeated calls keep the user's
            // current choice.
            if (dataSource is IDynamicObject bo && AllowSort)
            {
                if (!bo.HasProperty("SortPropertyID"))
                {
                    // Int32.MinValue stands for "no sort property"; UpdateCurrentSortDescriptor
                    // treats any negative ID that way.
                    int sortPropertyID = Int32.MinValue;
                    if (!_sortProperties.IsNullOrEmpty() && _defaultSortDescriptor != null)
                    {
                        // Example: with sort properties [Date, Name] and a default of Name, the ID
                        // is 1. A default name that is not in the list gives a null match, and
                        // IndexOf returns -1, which is also negative.
                        PropertyNameInfo defaultSortProperty = _sortProperties.FirstOrDefault(x => x.Name == _defaultSortDescriptor.PropertyName);
                        sortPropertyID = _sortProperties.IndexOf(defaultSortProperty);
                    }

                    bo.AddDynamicProperty("SortPropertyID", sortPropertyID, sortPropertyID);
                }

                if (!bo.HasProperty("SortDirectionID"))
                {
                    // The direction is stored as its integer value; without a default descriptor
                    // it is Ascending.
                    int sortDirectionID = Convert.ToInt32(_defaultSortDescriptor?.Direction ?? SortDirection.Ascending);
                    bo.AddDynamicProperty("SortDirectionID", sortDirectionID, sortDirectionID);
                }
            }

            return dataSource;
        }

        #endregion

        #region State persistence

        public void SaveState(Bundle outState)
        {
            // Values that are null are left out, so RestoreState's null defaults stand for
            // "absent".
            if (_filterDescriptors != null)
            {
                outState.PutString("_filterDescriptors", _filterDescriptors.SerializeCustomObjectsList());
            }

            if (_sortProperties != null)
            {
                outState.PutString("_sortProperties", _sortProperties.SerializeCustomObjectsList());
            }

            outState.PutBoolean("_allowSort", _allowSort);
            outState.PutBoolean("_allowFilter", _allowFilter);
            if (FiltersTitle != null)
            {
                outState.PutString("FiltersTitle", FiltersTitle);
            }
        }

        public void RestoreState(Bundle savedState)
        {
            // Fields are assigned directly rather than through the AllowSort and AllowFilter
            // setters, so the navigation action is not updated here. A missing descriptor list
            // keeps the current one.
            _filterDescriptors = savedState.GetString("_filterDescriptors", null).DeserializeCustomObjectsList<DetailItemDescriptor>() ?? _filterDescriptors;
            _sortProperties = savedState.GetString("_sortProperties", null).DeserializeCustomObjectsList<PropertyNameInfo>();
            _allowSort = savedState.GetBoolean("_allowSort", false);
            // Recreates and subscribes the sort-only object the same way the AllowSort setter
            // does.
            if (_allowSort && _sortingDataSource == null)
            {
                _sortingDataSource = new EmptyFilterDataObject();
                _sortingDataSource.FilterChanged += OnFiltersChanged;
            }

            _allowFilter = savedState.GetBoolean("_allowFilter", false);
            FiltersTitle = savedState.GetString("FiltersTitle", null);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// A negative SortPropertyID, such as the Int32.MinValue seed, clears the current sort so
        /// that SortDescriptor returns the default. Otherwise the ID indexes _sortProperties and
        /// the stored integer is cast back to SortDirection. Example: ID 1 over [Date, Name] yields
        /// Name. A source that is not an IBusinessObject also clears it.
        /// </summary>
        private void UpdateCurrentSortDescriptor(IFilterDataObject dataSource)
        {
            if (dataSource is IBusinessObject bo)
            {
                int sortPropertyID = bo.GetPropertyValue<int>("SortPropertyID");
                if (sortPropertyID < 0)
                {
                    _currentSortDescriptor = null;
                    return;
                }

                var sortDirection = (SortDirection)bo.GetPropertyValue<int>("SortDirectionID");
                _currentSortDescriptor = new PropertySortDescriptor(_sortProperties[sortPropertyID].Name, sortDirection);
            }
            else
            {
                _currentSortDescriptor = null;
            }
        }

        private string GetFiltersTitle()
        {
            // An explicit FiltersTitle wins. Otherwise the localized filtering and sorting texts
            // are joined with " / " when both features are on, one of them is used when only one
            // is on, and the title is empty when neither is.
            string title = FiltersTitle;
            if (string.IsNullOrEmpty(title))
            {
                title = string.Empty;
                if (AllowFilter)
                {
                    title = Resources.CommonTexts_Filtering;
                }

                if (AllowSort)
                {
                    if (title.Length > 0)
                    {
                        title += " / ";
                    }

                    title += Resources.CommonTexts_Sorting;
                }
            }

            return title;
        }

        public void RefreshFilterAction()
        {
            if (_navigationAction != null)
            {
                // Filled icon when the filter source reports a nonzero filter key, plain
                // otherwise; unlike UpdateNavigationAction, this sets the icon even when filtering
                // is off.
                _navigationAction.ImageName = _filtersDataSource != null && _filtersDataSource.GetFilterKey() != 0 ? "ActionFilterFilled" : "ActionFilter";
            }
        }

        private void UpdateNavigationAction()
        {
            if (_navigationAction != null)
            {
                // The action is shown when either feature is on; when filtering is allowed, the
                // filter icons take precedence over the sort icon.
                _navigationAction.Visible = AllowSort || AllowFilter;
                if (AllowFilter)
                {
                    _navigationAction.ImageName = _filtersDataSource != null && _filtersDataSource.GetFilterKey() != 0 ? "ActionFilterFilled" : "ActionFilter";
                }
                else
                {
                    _navigationAction.ImageName = "ActionSort";
                }
            }
        }

        private async void OnFiltersChanged(object sender, PropertyChangedEventArgs e)
        {
            // A sort ID change from either source rebuilds the descriptor first, so the applier
            // reads the new SortDescriptor; any other property change only refreshes the filter
            // icon.
            if (e.PropertyName == "SortPropertyID" ||
                e.PropertyName == "SortDirectionID")
            {
                UpdateCurrentSortDescriptor(sender as IFilterDataObject);
                await _sortFilterApplier.ApplySortAsync();
            }
            else
            {
                RefreshFilterAction();
            }
        }

        #endregion
    }
}
