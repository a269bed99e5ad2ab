/*
 * Holds up to five ID filters for a document list, each shown as a combo box only when its
 * DocumentFilter1 to DocumentFilter5 setting is non-empty; the setting text becomes the combo
 * caption. Every ID setter raises a change notification only on a real change. GetFilterKey
 * reduces the current IDs to one key, and OnResetFilters sets them all back to 0. CreateClone
 * copies the five IDs through the protected copy constructor. CountFilters reports how many combos
 * the last ConfigureTargetView call added.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    internal class MultimediaDocumentsFilterData : FilterDataObject<MultimediaDocumentsFilterData>
    {
        /// <summary>
        /// One field per slot; 0 means the slot does not filter, and GetFilterKey skips it.
        /// </summary>
        private int _filter1ID;
        private int _filter2ID;
        private int _filter3ID;
        private int _filter4ID;
        private int _filter5ID;
        private int _countFilters;

        public MultimediaDocumentsFilterData()
        {
        }

        /// <summary>
        /// The base constructor copies its own state first; then the five slot IDs are copied.
        /// </summary>
        protected MultimediaDocumentsFilterData(MultimediaDocumentsFilterData instance) : base(instance)
        {
            _filter1ID = instance._filter1ID;
            _filter2ID = instance._filter2ID;
            _filter3ID = instance._filter3ID;
            _filter4ID = instance._filter4ID;
            _filter5ID = instance._filter5ID;
        }

        protected override MultimediaDocumentsFilterData CreateClone()
        {
            return new MultimediaDocumentsFilterData(this);
        }

        /// <summary>
        /// Filters left at 0 are skipped, so with everything at 0 the key is 0. Each non-zero
        /// value is mixed in together with its slot number, so the same ID in different slots gives different keys.
        /// </summary>
        public override int GetFilterKey()
        {
            int hash = 0;

            if (Filter1ID != 0)
            {
                // Worked case: with only Filter2ID set to 7, the key is GetHashCode(GetHashCode(0,
                // 2), 7), and slots 1, 3, 4 and 5 add nothing.
                hash = HashHelper.GetHashCode(HashHelper.GetHashCode(hash, 1), Filter1ID);
            }

            if (Filter2ID != 0)
            {
                hash = HashHelper.GetHashCode(HashHelper.GetHashCode(hash, 2), Filter2ID);
            }

            if (Filter3ID != 0)
            {
                hash = HashHelper.GetHashCode(HashHelper.GetHashCode(hash, 3), Filter3ID);
            }

            if (Filter4ID != 0)
            {
                hash = HashHelper.GetHashCode(HashHelper.GetHashCode(hash, 4), Filter4ID);
            }

            if (Filter5ID != 0)
            {
                hash = HashHelper.GetHashCode(HashHelper.GetHashCode(hash, 5), Filter5ID);
            }

            return hash;
        }

        /// <summary>
        /// Resetting goes through the properties, so each slot that was not 0 raises its change
        /// notification.
        /// </summary>
        protected override void OnResetFilters()
        {
            Filter1ID = 0;
            Filter2ID = 0;
            Filter3ID = 0;
            Filter4ID = 0;
            Filter5ID = 0;
        }

        public const string Filter1IDProperty = "Filter1ID";
        public const string Filter2IDProperty = "Filter2ID";
        public const string Filter3IDProperty = "Filter3ID";
        public const string Filter4IDProperty = "Filter4ID";
        public const string Filter5IDProperty = "Filter5ID";
        public const string OnlyOnDocumentProperty = "OnlyOnDocument";

        public int Filter1ID
        {
            get
            {
                return _filter1ID;
            }
            set
            {
                // The equality check keeps repeated assignment of the same ID from raising a
                // notification.
                if (_filter1ID != value)
                {
                    _filter1ID = value;
                    OnPropertyChanged(Filter1IDProperty);
                }
            }
        }

        public int Filter2ID
        {
            get
            {
                return _filter2ID;
            }
            set
            {
                if (_filter2ID != value)
                {
                    _filter2ID = value;
                    OnPropertyChanged(Filter2IDProperty);
                }
            }
        }

        public int Filter3ID
        {
            get
            {
                return _filter3ID;
            }
            set
            {
                if (_filter3ID != value)
                {
                    _filter3ID = value;
                    OnPropertyChanged(Filter3IDProperty);
                }
            }
        }

        public int Filter4ID
        {
            get
            {
                return _filter4ID;
            }
            set
            {
                if (_filter4ID != value)
                {
                    _filter4ID = value;
                    OnPropertyChanged(Filter4IDProperty);
                }
            }
        }

        public int Filter5ID
        {
            get
            {
                return _filter5ID;
            }
            set
            {
                if (_filter5ID != value)
                {
                    _filter5ID = value;
                    OnPropertyChanged(Filter5IDProperty);
                }
            }
        }

        /// <summary>
        /// 0 until ConfigureTargetView runs; afterwards the number of settings found non-empty.
        /// </summary>
        public int CountFilters
        {
            get { return _countFilters; }
        }

        public void ConfigureTargetView(IFiltersView filtersView)
        {
            // Reset first so the count reflects only this call.
            _countFilters = 0;

            const string setting1key = "DocumentFilter1";
            string setting1 = ApplicationContext.Current.GetSetting<string>(setting1key, false);

            // The setting acts both as the switch for the slot and as its caption. Slots are
            // independent: with settings 1 and 3 set and 2 empty, two combos bound to Filter1ID
            // and Filter3ID are added and CountFilters is 2.
            if (!string.IsNullOrEmpty(setting1))
            {
                // The combo binds to Filter1ID and uses the items' ID as value and Name as display
                // text.
                DetailComboBoxItemDescriptor filter1 = new DetailComboBoxItemDescriptor(setting1, Filter1IDProperty, "ID", "Name", null);
                filtersView.AddFilter(filter1);
                _countFilters++;
            }

            const string setting2key = "DocumentFilter2";
            string setting2 = ApplicationContext.Current.GetSetting<string>(setting2key, false);

            if (!string.IsNullOrEmpty(setting2))
            {
                DetailComboBoxItemDescriptor filter2 = new DetailComboBoxItemDescriptor(setting2, Filter2IDProperty, "ID", "Name", null);
                filtersView.AddFilter(filter2);
                _countFilters++;
            }

            const string setting3key = "DocumentFilter3";
            string setting3 = ApplicationContext.Current.GetSetting<string>(setting3key, false);

            if (!string.IsNullOrEmpty(setting3))
            {
                DetailComboBoxItemDescriptor filter3 = new DetailComboBoxItemDescriptor(setting3, Filter3IDProperty, "ID", "Name", null);
                filtersView.AddFilter(filter3);
                _countFilters++;
            }

            const string setting4key = "DocumentFilter4";
            string setting4 = ApplicationContext.Current.GetSetting<string>(setting4key, false);

            if (!string.IsNullOrEmpty(setting4))
            {
                DetailComboBoxItemDescriptor filter4 = new DetailComboBoxItemDescriptor(setting4, Filter4IDProperty, "ID", "Name", null);
                filtersView.AddFilter(filter4);
                _countFilters++;
            }

            const string setting5key = "DocumentFilter5";
            string setting5 = ApplicationContext.Current.GetSetting<string>(setting5key, false);

            if (!string.IsNullOrEmpty(setting5))
            {
                DetailComboBoxItemDescriptor filter5 = new DetailComboBoxItemDescriptor(setting5, Filter5IDProperty, "ID", "Name", null);
                filtersView.AddFilter(filter5);
                _countFilters++;
            }
        }
    }
}
