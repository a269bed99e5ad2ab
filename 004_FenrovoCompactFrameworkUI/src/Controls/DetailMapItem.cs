/*
 * Holds the model side of a map row: height, title, region perimeter, marker locations and current
 * position. Each property raises a change only when its value changes, and each is copied to and
 * from a DetailMapItemDescriptor. The map itself lives in DetailMapItemView, which calls UpdateMap
 * once its GoogleMap is ready. UpdateMap binds the value and then has the view place the value
 * marker and the location markers.
 */
using System.Drawing;

using Android.Gms.Maps.Model;

using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Bindings;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public class DetailMapItem : DetailItem
	{
		#region Ctors
		public DetailMapItem() : base()
		{
			ColumnSpan = 0;
		}

		public DetailMapItem(DetailMapItemDescriptor descriptor) : base(descriptor)
		{
			ColumnSpan = 0;

			Height = descriptor.Height;
			Title = descriptor.Title;
			RegionPerimeter = descriptor.RegionPerimeter;
			Locations = descriptor.Locations;
			CurrentPosition = descriptor.CurrentPosition;
		}

		#endregion
		#region Properties
		public const string HeightProperty = "Height";

		private int _height;

		/// <summary>
		/// Read by DetailMapItemView.PreferredHeight: 0 selects the default of 300, a negative
		/// value fills the list from this row's offset down to its bottom, and a positive value is
		/// used as is.
		/// </summary>
		public int Height
		{
			get { return _height; }
			set
			{
				if (_height != value)
				{
					_height = value;
					OnPropertyChanged(HeightProperty);
				}
			}
		}

		public const string TitleProperty = "Title";

		private string _title;

		public string Title
		{
			get { return _title; }
			set
			{
				if (_title != value)
				{
					_title = value;
					OnPropertyChanged(TitleProperty);
				}
			}
		}

		public const string RegionPerimeterProperty = "RegionPerimeter";

		private SizeF _regionPerimeter;

		public SizeF RegionPerimeter
		{
			get { return _regionPerimeter; }
			set
			{
				if (_regionPerimeter != value)
				{
					_regionPerimeter = value;
					OnPropertyChanged(RegionPerimeterProperty);
				}
			}
		}

		public const string LocationsProperty = "Locations";

		private MapLocation[] _locations;

		/// <summary>
		/// Compared with TypeHelper.AreEqual rather than with the != operator. A change makes the
		/// view redraw the location markers once the map exists.
		/// </summary>
		public MapLocation[] Locations
		{
			get { return _locations; }
			set
			{
				if (!TypeHelper.AreEqual(_locations, value))
				{
					_locations = value;
					OnPropertyChanged(LocationsProperty);
				}
			}
		}

		public const string CurrentPositionProperty = "CurrentPosition";

		private GpsPoint _currentPosition;

		public GpsPoint CurrentPosition
		{
			get { return _currentPosition; }
			set
			{
				if (_currentPosition != value)
				{
					_currentPosition = value;
					OnPropertyChanged(CurrentPositionProperty);
				}
			}
		}
		#endregion
		#region Overriden properties/methods

		public override int ItemLayoutId
		{
			get { return Resource.Layout.DetailMapItem; }
		}

		protected override DetailItemDescriptor CreateDescriptorInstance()
		{
			return new DetailMapItemDescriptor();
		}

		protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
		{
			base.UpdateDescriptorProperties(descriptor);
			var mapDescriptor = descriptor as DetailMapItemDescriptor;
			if (mapDescriptor != null)
			{
				mapDescriptor.Height = Height;
				mapDescriptor.Title = Title;
				mapDescriptor.RegionPerimeter = RegionPerimeter;
				mapDescriptor.Locations = Locations;
				mapDescriptor.CurrentPosition = CurrentPosition;
			}
		}

		/// <summary>
		/// Assigning through the setters means that only values which actually differ raise change
		/// notifications.
		/// </summary>
		protected internal override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
		{
			base.UpdateFromDescriptor(descriptor);
			var gpsPointDescriptor = descriptor as DetailMapItemDescriptor;
			if (gpsPointDescriptor != null)
			{
				Height = gpsPointDescriptor.Height;
				Title = gpsPointDescriptor.Title;
				RegionPerimeter = gpsPointDescriptor.RegionPerimeter;
				Locations = gpsPointDescriptor.Locations;
				CurrentPosition = gpsPointDescriptor.CurrentPosition;
			}
		}

		/// <summary>
		/// No binding can exist until the view's map has arrived through OnMapReady; until then
		/// this returns null.
		/// </summary>
		protected override ITargetBinding CreateBindingInstance()
		{
			var view = ItemView as DetailMapItemView;
			if ((view != null) && (view.GoogleMap != null))
			{
				return new UI.Bindings.GoogleMapBinding(view.GoogleMap);
			}
			return null;
		}
		#endregion
		#region Internal methods

		/// <summary>
		/// The binding is created on the first call only, because the map is not available any
		/// earlier. A GoogleMapBinding's marker is handed to the view for reuse; with any other
		/// binding the view gets null and adds its own marker.
		/// </summary>
		internal void UpdateMap()
		{
			if (Binding == null)
				InitializeBinding();
			
			BindData();

			var mapView = ItemView as DetailMapItemView;
			if (mapView != null)
			{
				var gmBinding = Binding as GoogleMapBinding;
				mapView.UpdateMarker(gmBinding?.Marker);
				mapView.UpdateLocations();
			}
		}
		#endregion
	}
}
