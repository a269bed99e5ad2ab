/*
 * Shows a dialog of filter and sort controls built from the fragment's Bundle arguments.
 * OnViewCreated turns the JSON descriptors into DetailView items: one per filter, then a reset
 * button, then sort-by and direction combos when sorting is allowed. OnStart then binds that view
 * to the filter data object supplied by the target fragment. Commands that the detail items
 * request go first to the reset command and then to the data object. Presentation views are passed
 * on to the target fragment as popovers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Support.V7.Widget;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.UI.Properties;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI
{
	public class FiltersDialogFragment : Android.Support.V4.App.DialogFragment, ICommandProvider, IPresentationViewInvoker
	{
		#region Constants

		/// <summary>
		/// Keys read from Arguments in OnViewCreated. The two ...Property names are the data
		/// properties that the sort combos bind to.
		/// </summary>
		public const string TitleKey = "Title";
		public const string FilterDescriptorsKey = "FilterDescriptors";
		public const string AllowSortKey = "AllowSort";
		public const string SortPropertiesKey = "SortProperties";
		public const string DefaultSortDescriptorKey = "DefaultSortDescriptor";
		public const string SortPropertyIDProperty = "SortPropertyID";
		public const string SortDirectionIDProperty = "SortDirectionID";
		public const int DefaultSortPropertyID = -1;

		#endregion

		#region Fields

		private Toolbar _toolbar;
		private DetailView _detailView;
		/// <summary>
		/// Deserialized from FilterDescriptorsKey. Its count decides whether the filter section,
		/// reset button and section separators appear.
		/// </summary>
		private IList<DetailItemDescriptor> _filterDescriptors;
		private IFilterDataObject _filterData;
		private RelayCommand _resetFiltersCommand;
		private bool _allowSort;
		private IList<PropertyNameInfo> _sortProperties;
		private PropertySortDescriptor _defaultSortDescriptor;

		#endregion

		#region Methods

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            // With main soft buttons the dialog uses a full light theme. Otherwise DialogWhenLarge
            // can make it float, which OnStart then sizes.
            if (AndroidDevice.HasMainSoftButtons())
            {
                SetStyle(StyleNoFrame, Resource.Style.Theme_AppCompat_Light);
            }
            else
            {
                SetStyle(StyleNoFrame, Resource.Style.Theme_AppCompat_DialogWhenLarge);
            }
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Dialog dialog = base.OnCreateDialog(savedInstanceState);
			// The toolbar supplies the title. Android requires features to be requested before the
			// window content is added.
			dialog.Window.RequestFeature(WindowFeatures.NoTitle);
			UIHelper.SetStatusBarColor(dialog.Window);
			return dialog;
		}
	
		public override void OnStart()
		{
			base.OnStart();

			// A floating window is sized to 85% of the display. For example, a 1080x1920 display
			// gives 918x1632, truncated by the int cast.
			if (Dialog.Window.IsFloating)
			{
				WindowManagerLayoutParams param = new WindowManagerLayoutParams();
				param.CopyFrom(Dialog.Window.Attributes);
				const decimal percentage = 0.85m;
				using (Android.Graphics.Point display = new Point())
				{
					Dialog.Window.WindowManager.DefaultDisplay.GetSize(display);
					param.Width = (int)(display.X * percentage);
					param.Height = (int)(display.Y * percentage);
				}
				param.Gravity = GravityFlags.NoGravity;
				Dialog.Window.Attributes = param;
			}

			// The target fragment must implement IFiltersDialogHolder, or the direct cast fails.
			// Because OnStart runs after OnViewCreated, _detailView is already set here.
			_filterData = ((IFiltersDialogHolder)TargetFragment).GetFiltersDataSource();
			_detailView.DataSource = _filterData;
		}

		/// <summary>
		/// Lets the holder swap data sources while the dialog is open. Before the view exists it
		/// only stores the value, and the next OnStart replaces it from the target fragment.
		/// </summary>
		internal void UpdateDataSource(IFilterDataObject filtersDataSource)
		{
			_filterData = filtersDataSource;
			if (_detailView != null)
			{
				_detailView.DataSource = _filterData;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return Activity.LayoutInflater.Inflate(Resource.Layout.FiltersDialog, container);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
			_detailView = view.FindViewById<DetailView>(Resource.Id.filtersView);
			_detailView.CommandProvider = this;
			_detailView.PresentationInvoker = this;

			_toolbar.Title = Arguments.GetString(TitleKey);
			_toolbar.SetNavigationIcon(Resource.Drawable.ActionBack);
			_toolbar.NavigationClick += _toolbar_NavigationClick;

			string filterDescriptors = Arguments.GetString(FilterDescriptorsKey);
			// Filters are added to the view in this list's order.
			_filterDescriptors = JsonHelper.DeserializeCustomObjectsList<DetailItemDescriptor>(filterDescriptors);

			_allowSort = Arguments.GetBoolean(AllowSortKey);

			string sortProperties = Arguments.GetString(SortPropertiesKey);
			// Sorting options are optional. Without them the sort-by combo is built with an empty
			// option list.
			if (!string.IsNullOrEmpty(sortProperties))
			{
				_sortProperties = JsonHelper.DeserializeList<PropertyNameInfo>(sortProperties);
			}

			string defaultSortDescriptorProperty = Arguments.GetString(DefaultSortDescriptorKey);
			if (!string.IsNullOrEmpty(defaultSortDescriptorProperty))
			{
				_defaultSortDescriptor = JsonHelper.DeserializeObject<PropertySortDescriptor>(defaultSortDescriptorProperty);
			}

            if (_filterDescriptors.Count > 0)
            {
				if (_allowSort)
				{
					// The filter heading is shown only when a sort section follows. It uses the
					// singular text for exactly one filter (Count < 2 once Count > 0) and the
					// plural text otherwise.
					_detailView.Items.Add(new DetailSeparatorItem(new DetailSeparatorItemDescriptor(_filterDescriptors.Count < 2 ? Properties.Resources.CommonTexts_Filter : Properties.Resources.CommonTexts_FilterPlural, null)
					{
						Collapsible = true
					}));
				}

				// The first matching descriptor type wins, in the order combo, date, link,
				// checkbox, period. Descriptors of any other type add no item.
				foreach (DetailItemDescriptor descriptor in _filterDescriptors)
                {
					DetailComboBoxItemDescriptor combo = descriptor as DetailComboBoxItemDescriptor;
					if (combo != null)
					{
						_detailView.Items.Add(new DetailComboBoxItem(combo));
					}
					else
					{
						DetailDateTimeItemDescriptor date = descriptor as DetailDateTimeItemDescriptor;
						if (date != null)
						{
							_detailView.Items.Add(new DetailDateTimeItem(date));
						}
						else
						{
							DetailLinkItemDescriptor link = descriptor as DetailLinkItemDescriptor;
							if (link != null)
							{
								_detailView.Items.Add(new DetailLinkItem(link));
							}
							else
							{
								DetailCheckBoxItemDescriptor check = descriptor as DetailCheckBoxItemDescriptor;
								if (check != null)
								{
									_detailView.Items.Add(new DetailCheckBoxItem(check));
								}
								else
								{
									DetailPeriodItemDescriptor period = descriptor as DetailPeriodItemDescriptor;
									if (period != null)
									{
										_detailView.Items.Add(new DetailPeriodItem(period));
									}
								}
							}
						}
					}
				}

                // CommandName equals nameof(ResetFiltersCommand), which is the name GetCommand
                // checks first, so this button resolves to the reset command.
                var resetFiltersCommandItem = new DetailButtonItemDescriptor("Reset", Properties.Resources.Filtering_ResetFilters)
                {
                    ImageName = "FiltersClear",
                    CommandName = "ResetFiltersCommand"
                };
                _detailView.Items.Add(new DetailButtonItem(resetFiltersCommandItem));
            }

			if (_allowSort)
            {
				// The sorting heading appears only alongside filters. With no filters, the sort
				// combos are shown without a separator.
				if (_filterDescriptors.Count > 0)
				{
					_detailView.Items.Add(new DetailSeparatorItem(new DetailSeparatorItemDescriptor(Properties.Resources.CommonTexts_Sorting, null)
					{
						Collapsible = true
					}));
				}

				List<NamedObject> sortOptions = new List<NamedObject>();

				if (!_sortProperties.IsNullOrEmpty())
				{
					// Each option's ID is its index in _sortProperties; for example, the third
					// property gets ID 2.
					sortOptions.AddRange(_sortProperties.Select((t, i) => new NamedObject(i, t.FriendlyName)));
				}
				DetailComboBoxItemDescriptor sortBy = new DetailComboBoxItemDescriptor(Properties.Resources.Sorting_SortBy, SortPropertyIDProperty, "ID", "Name", sortOptions)
				{
					AllowEmptySelection = _defaultSortDescriptor == null
				};

				_detailView.Items.Add(new DetailComboBoxItem(sortBy));

				List<NamedObject> directionProperties = new List<NamedObject>
				{
					new NamedObject(Convert.ToInt32(SortDirection.Ascending), Properties.Resources.SortDirection_Ascending),
					new NamedObject(Convert.ToInt32(SortDirection.Descending), Properties.Resources.SortDirection_Descending)
				};

				DetailComboBoxItemDescriptor sortDirection = new DetailComboBoxItemDescriptor(Properties.Resources.Sorting_Direction, SortDirectionIDProperty, "ID", "Name", directionProperties);
				_detailView.Items.Add(new DetailComboBoxItem(sortDirection));
			}
		}

		public override void OnDestroyView()
		{
			if (_toolbar != null)
			{
				// The handler is detached before the toolbar is disposed, so no click reaches a
				// disposed view.
				_toolbar.NavigationClick -= _toolbar_NavigationClick;
				DisposeHelper.DisposeAndNullify(ref _toolbar);
			}
			DisposeHelper.DisposeAndNullify(ref _detailView);
			base.OnDestroyView();
		}

		public IStandardCommand GetCommand(string name)
		{
			// This dialog's own command is matched first. Other names go to the data object when
			// it implements ICommandProvider, and the method yields null otherwise.
			if (name == nameof(ResetFiltersCommand))
			{
				return ResetFiltersCommand;
			}
			return (_filterData as ICommandProvider)?.GetCommand(name);
		}

		public async Task<ViewResult> DisplayPresentationViewAsync(IPresentationView view)
		{
			return await DisplayPresentationViewAsync(view, PredefinedButtons.None);
		}

		/// <summary>
		/// The mode argument is ignored, and the view is always shown as a popover by the target
		/// fragment. Without an invoker target, the result is Cancel.
		/// </summary>
		public async Task<ViewResult> DisplayPresentationViewAsync(IPresentationView view, PredefinedButtons buttons, PresentationMode mode = PresentationMode.Normal, NavigationAction popoverAction = null)
		{
			if (TargetFragment is IPresentationViewInvoker invoker)
			{
				return await invoker.DisplayPresentationViewAsync(view, buttons, PresentationMode.Popover, popoverAction);
			}
			return ViewResult.Cancel;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Created lazily once and reused for every later request.
		/// </summary>
		protected RelayCommand ResetFiltersCommand => _resetFiltersCommand ?? (_resetFiltersCommand = new RelayCommand(() =>
		{
			_filterData.ResetFilters();
		}));

		/// <summary>
		/// Both accessors use _detailView, so they only work between OnViewCreated and
		/// OnDestroyView.
		/// </summary>
		public T GetFilterProperties<T>(string key) where T : DetailItemDescriptor
		{
			return _detailView.GetItemProperties<T>(key);
		}

		public void UpdateFilterProperties(DetailItemDescriptor descriptor)
		{
			_detailView.UpdateItemProperties(descriptor);
		}

		#endregion

		#region EventHandlers
		
		private void _toolbar_NavigationClick(object sender, Toolbar.NavigationClickEventArgs e)
		{
			// Editing is ended before Dismiss, while the detail view still exists. Dismissal leads
			// to OnDestroyView, which disposes it.
			_detailView.EndEditing();
			Dismiss();
		}

		#endregion
	}
}
