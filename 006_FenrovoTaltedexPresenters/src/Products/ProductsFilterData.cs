/*
 * Holds the product list's filter state: a depot, up to three configurable category IDs, a measure
 * unit and two boolean flags, with the depot, measure unit and both flags each gated by a Use
 * switch. Setters raise a change notification only when the value actually changes and, for gated
 * values, only while their switch is on. GetFilterKey folds the active, non-default values into
 * one hash, and OnResetFilters restores the defaults. ConfigureTargetView adds combo box
 * descriptors to a filters view, bound through the property-name constants. It reads the Use
 * switches to pick which combo boxes to add, so they must be set before it is called.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Properties;
using Utils = Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.Products
{
	class ProductsFilterData : FilterDataObject<ProductsFilterData>
	{
		public ProductsFilterData ()
		{}

		/// <summary>
		/// Used by CreateClone; copies every value and all four Use switches, so the clone filters
		/// exactly as this instance does.
		/// </summary>
		protected ProductsFilterData (ProductsFilterData instance)
			: base (instance)
		{
			_depotID = instance._depotID;
			_filter1ID = instance._filter1ID;
			_filter2ID = instance._filter2ID;
			_filter3ID = instance._filter3ID;
			_measureUnitID = instance._measureUnitID;
			_onlyInStock = instance._onlyInStock;
            _onlyOnDocument = instance._onlyOnDocument;
            UseDepotFilter = instance.UseDepotFilter;
            UseMeasureUnitFilter = instance.UseMeasureUnitFilter;
            UseOnlyInStockFilter = instance.UseOnlyInStockFilter;
            UseOnlyOnDocumentFilter = instance.UseOnlyOnDocumentFilter;
        }

		protected override ProductsFilterData CreateClone ()
		{
			return new ProductsFilterData (this); 
		}


		/// <summary>
		/// Starts at 0 and folds in only the values that are active: nonzero IDs, and flags that
		/// are true with their switch on. Unset values are skipped, so with nothing active the key
		/// stays 0. Example: only Filter2ID = 5 gives GetHashCode(0, 5).
		/// </summary>
		public override int GetFilterKey ()
		{
			int result = 0;

			if (UseDepotFilter && DepotID != 0) {
				// Depot comes first, so result is still 0 here and the depot ID alone seeds the
				// chain.
				result = Utils.HashHelper.GetHashCode (DepotID);
			}
			if (Filter1ID != 0) {
				result = Utils.HashHelper.GetHashCode (result, Filter1ID);
			}
			if (Filter2ID != 0) {
				result = Utils.HashHelper.GetHashCode (result, Filter2ID);
			}
			if (Filter3ID != 0) {
				result = Utils.HashHelper.GetHashCode (result, Filter3ID);
			}
			if (UseMeasureUnitFilter && MeasureUnitID != 0) {
				result = Utils.HashHelper.GetHashCode (result, MeasureUnitID);
			}
			if (UseOnlyInStockFilter && OnlyInStock) {
				result = Utils.HashHelper.GetHashCode (result, OnlyInStock);
			}
			if (UseOnlyOnDocumentFilter && OnlyOnDocument) {
				result = Utils.HashHelper.GetHashCode (result, OnlyOnDocument);
			}
			return result;
		}

		/// <summary>
		/// Gated values are reset only while their switch is on. OnlyInStock goes back to true,
		/// matching its field default, and OnlyOnDocument goes back to false. Each setter raises
		/// its own notification for any value that changes.
		/// </summary>
		protected override void OnResetFilters ()
		{
			if (UseDepotFilter) {
				DepotID = 0;
			}
			Filter1ID = 0;
			Filter2ID = 0;
			Filter3ID = 0;
			if (UseMeasureUnitFilter) {
				MeasureUnitID = 0;
			}
			if (UseOnlyInStockFilter) {
				OnlyInStock = true;
			}
            if (UseOnlyOnDocumentFilter)
            {
                OnlyOnDocument = false;
            }
		}

		#region Exposed properties

		public int DepotID {
			get { 
				return _depotID; 
			}
			set {
				// The value is stored even while UseDepotFilter is off, but no notification is
				// raised; GetFilterKey also ignores it then.
				if (_depotID != value) {
					_depotID = value; 
					if (UseDepotFilter) {
						OnPropertyChanged (DepotIDProperty); 
					}
				}
			}
		}

		public int Filter1ID {
			get { 
				return _filter1ID; 
			}
			set {
				if (_filter1ID != value) {
					_filter1ID = value; 
					OnPropertyChanged (Filter1IDProperty); 
				}
			}
		}

		public int Filter2ID {
			get { 
				return _filter2ID; 
			}
			set {
				if (_filter2ID != value) {
					_filter2ID = value; 
					OnPropertyChanged (Filter2IDProperty); 
				}
			}
		}

		public int Filter3ID {
			get { 
				return _filter3ID; 
			}
			set {
				if (_filter3ID != value) {
					_filter3ID = value; 
					OnPropertyChanged (Filter3IDProperty); 
				}
			}
		}

		public int MeasureUnitID {
			get { 
				return _measureUnitID; 
			}
			// Same gating as DepotID: stored always, announced only while UseMeasureUnitFilter is
			// on.
			set {
				if (_measureUnitID != value) {
					_measureUnitID = value; 
					if (UseMeasureUnitFilter) {
						OnPropertyChanged (MeasureUnitIDProperty); 
					}
				}
			}
		}

		public bool OnlyInStock {
			get { 
				return _onlyInStock; 
			}
			set {
				if (_onlyInStock != value) {
					_onlyInStock = value; 
					if (UseOnlyInStockFilter) {
						OnPropertyChanged (OnlyInStockProperty); 
					}
				}
			}
		}

        public bool OnlyOnDocument
        {
            get
            {
                return _onlyOnDocument;
            }
            set
            {
                if (_onlyOnDocument != value)
                {
                    _onlyOnDocument = value;
                    if (UseOnlyOnDocumentFilter)
                    {
                        OnPropertyChanged(OnlyOnDocumentProperty);
                    }
                }
            }
        }

        /// <summary>
        /// The switches are plain auto-properties; turning one on or off raises no notification and
        /// leaves its value untouched.
        /// </summary>
        public bool UseDepotFilter {
			get;
			set;
		}

		public bool UseMeasureUnitFilter {
			get;
			set;
		}

		public bool UseOnlyInStockFilter {
			get;
			set;
		}

        public bool UseOnlyOnDocumentFilter { get; set; }
        #endregion

        public void ConfigureTargetView (IFiltersView filtersView)
		{
			if (UseDepotFilter) {
				DetailComboBoxItemDescriptor depotsComboBox = new DetailComboBoxItemDescriptor (Resources.CommonTexts_Depot, DepotIDProperty, "ID", "Name", null);
				filtersView.AddFilter (depotsComboBox);
			}

			// Filter 1 is added whatever the setting holds; filters 2 and 3 are nested, so 3 needs
			// a count of at least 2 as well. Example: a count of 0 or 1 shows only filter 1, and a
			// count of 3 shows all three.
			int filterCount = ApplicationContext.Current.GetSetting<int> ("ProductFilters", false);
			string filter1Name = ApplicationContext.Current.GetSetting<string> ("ProductFilter1", false);
			DetailComboBoxItemDescriptor filter1ComboBox = new DetailComboBoxItemDescriptor (filter1Name, Filter1IDProperty, "ID", "Name", null);
			filtersView.AddFilter (filter1ComboBox);

			if (filterCount >= 2) {
				string filter2Name = ApplicationContext.Current.GetSetting<string> ("ProductFilter2", false);
				DetailComboBoxItemDescriptor filter2ComboBox = new DetailComboBoxItemDescriptor (filter2Name, Filter2IDProperty, "ID", "Name", null);
				filtersView.AddFilter (filter2ComboBox);

				if (filterCount >= 3) {
					string filter3Name = ApplicationContext.Current.GetSetting<string> ("ProductFilter3", false);
					DetailComboBoxItemDescriptor filter3ComboBox = new DetailComboBoxItemDescriptor (filter3Name, Filter3IDProperty, "ID", "Name", null);
					filtersView.AddFilter (filter3ComboBox);
				}
			}

			if (UseMeasureUnitFilter) {
				DetailComboBoxItemDescriptor measureUnitComboBox = new DetailComboBoxItemDescriptor (Resources.CommonTexts_MeasureUnit, MeasureUnitIDProperty, "ID", "Name", null);
				filtersView.AddFilter (measureUnitComboBox);
			}
		}

		#region Fields

		int _depotID;
		int _filter1ID;
		int _filter2ID;
		int _filter3ID;
		int _measureUnitID;
		/// <summary>
		/// Defaults to true, the same value OnResetFilters restores, so a new instance and a reset
		/// one agree.
		/// </summary>
		bool _onlyInStock = true;
	    bool _onlyOnDocument = false;

		/// <summary>
		/// These strings are passed to OnPropertyChanged and bind the combo descriptors, so each
		/// must match its property's name exactly.
		/// </summary>
		public const string DepotIDProperty = "DepotID";
		public const string Filter1IDProperty = "Filter1ID";
		public const string Filter2IDProperty = "Filter2ID";
		public const string Filter3IDProperty = "Filter3ID";
		public const string MeasureUnitIDProperty = "MeasureUnitID";
		public const string OnlyInStockProperty = "OnlyInStock";
        public const string OnlyOnDocumentProperty = "OnlyOnDocument";
		#endregion
	}
}
