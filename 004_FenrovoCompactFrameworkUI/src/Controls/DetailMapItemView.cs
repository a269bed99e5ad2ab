/*
 * Hosts a Google map inside a detail row. InitializeWidgets finds the MapView and requests the map
 * asynchronously; when OnMapReady delivers it, the owning DetailMapItem binds its value and this
 * view draws the markers. The host must forward activity lifecycle calls, which pass straight to
 * the MapView. Three kinds of marker are kept: one for an unbound value, one orange marker for the
 * current position, and an index-aligned list for the item's locations that is reused on later
 * updates and trimmed when the list shrinks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.UI.Properties;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public class DetailMapItemView : DetailItemView, IActivityLifecycleAwareView, IOnMapReadyCallback
	{
		#region IActivityLifecycleAwareView members

		/// <summary>
		/// These calls are forwarded unchanged because MapView needs the host's lifecycle events;
		/// they assume InitializeWidgets has already set MapViewWidget.
		/// </summary>
		public void OnCreate(Bundle savedInstanceState)
		{
			MapViewWidget.OnCreate(savedInstanceState);
		}

		public void OnResume()
		{
			MapViewWidget.OnResume();
		}

		public void OnPause()
		{
			MapViewWidget.OnPause();
		}

		public void OnDestroy()
		{
			MapViewWidget.OnDestroy();
		}

		#endregion
		#region IOnMapReadyCallback members

		/// <summary>
		/// The map is stored before UpdateMap runs, since the owner's binding creation and the
		/// marker methods all read GoogleMap.
		/// </summary>
		public void OnMapReady(GoogleMap googleMap)
		{
			GoogleMap = googleMap;
			((DetailMapItem)_owner).UpdateMap();
		}

		#endregion
		#region Fields

		/// <summary>
		/// Cached by PreferredHeight on the first read, so later changes to the owner's Height or
		/// to the list size are not picked up.
		/// </summary>
		private int? _preferredHeight;
		private Marker _unboundMarker;
		private Marker _currentPositionMarker;
		private IList<Marker> _locationsMarkers = new List<Marker>();

		const int DefaultMapHeight = 300;

		#endregion
		#region Ctors

		protected DetailMapItemView(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{

		}

		public DetailMapItemView(Context context) 
			: base(context) { }

		public DetailMapItemView(Context context, IAttributeSet attrs) 
			: base(context, attrs) { }

		public DetailMapItemView(Context context, IAttributeSet attrs, int defStyleAttr) 
			: base(context, attrs, defStyleAttr) { }

		public DetailMapItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) 
			: base(context, attrs, defStyleAttr, defStyleRes) { }

		#endregion
		#region Overriden properties/methods

		protected override void InitializeWidgets()
		{
			MapViewWidget = FindViewById<MapView>(Resource.Id.mapView);
			MapViewWidget.GetMapAsync(this);
		}

		protected override void DestroyWidgets()
		{
			if (CaptionWidget != null)
			{
				CaptionWidget.Dispose();
				CaptionWidget = null;
			}

			DisposeHelper.DisposeAndNullify(ref _unboundMarker);
			DisposeHelper.DisposeAndNullify(ref _currentPositionMarker);
			IEnumerable<Marker> locationsMarkers = _locationsMarkers;
			DisposeHelper.DisposeAndNullify<Marker>(ref locationsMarkers);

			_locationsMarkers.Clear();
			_locationsMarkers = null;

			if (MapViewWidget != null)
			{
				MapViewWidget.Dispose();
				MapViewWidget = null;
			}
		}

		/// <summary>
		/// Location changes that arrive before the map is ready are skipped here; OnMapReady draws
		/// them later through UpdateMap.
		/// </summary>
		public override void UpdateWidgets(string propertyName)
		{
			base.UpdateWidgets(propertyName);

			if (!(_owner is DetailMapItem))
				return;

			switch (propertyName)
			{
				case DetailMapItem.LocationsProperty:
					if (GoogleMap != null)
						UpdateLocations();
					break;
			}
		}

		/// <summary>
		/// On touch down this asks ancestors such as a scrolling list not to intercept, so drag
		/// gestures reach the map, and on touch up it releases that request. The event still goes
		/// on to the base handler.
		/// </summary>
		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			switch (ev.Action)
			{
				case MotionEventActions.Down:
					RequestDisallowInterceptTouchEvent(true);
					break;

				case MotionEventActions.Up:
					RequestDisallowInterceptTouchEvent(false);
					break;
			}
			return base.OnInterceptTouchEvent(ev);
		}

		public override int PreferredHeight
		{
			get
			{
				if (!_preferredHeight.HasValue)
				{
					var owner = (DetailMapItem)_owner;

					// Example: Height 0 gives 300. Height -1, with the list measured at 1200 and
					// this row at offset 400, gives 800, the space left below the row. Height 250
					// gives 250.
					if (owner.Height == 0)
					{
						_preferredHeight = DefaultMapHeight;
					}
					else if (owner.Height < 0)
					{
						var listHeight = owner.Parent.MeasuredHeight;

						var itemOffset = owner.Parent.GetItemViewOffset(owner);
						_preferredHeight = listHeight - itemOffset;
					}
					else
					{
						_preferredHeight = owner.Height;
					}
				}
				return _preferredHeight ?? DefaultMapHeight;
			}
		}

		protected override View EditorWidget
		{
			get { return MapViewWidget; }
		}
		#endregion
		#region Public methods

		public MapView MapViewWidget { get; protected set; }

		public GoogleMap GoogleMap { get; protected set; }

		#region Binding methods

		/// <summary>
		/// With a valid GpsPoint value, either the camera jumps to it at zoom 15 and a new marker
		/// is added, or the given bound marker is moved and relabelled. The title defaults to the
		/// current-location text when the item has none, and the snippet shows the formatted
		/// coordinates in parentheses. Without a valid value, the camera only centres on
		/// CurrentPosition and no marker is placed.
		/// </summary>
		internal void UpdateMarker(Marker marker)
		{
			var owner = (DetailMapItem)_owner;
			var value = owner.Value as GpsPoint;

			if (value != null && value.IsValid)
			{
				LatLng latLng = new LatLng(value.Latitude, value.Longitude);
				string title = String.IsNullOrEmpty(owner.Title)
					? Properties.Resources.Geolocation_CurrentLocation
					: owner.Title;

				string snippet = String.Concat(
					'(',
					FormattingHelper.FormatGpsCoordinate(value.Latitude, false),
					", ",
					FormattingHelper.FormatGpsCoordinate(value.Longitude, false),
					')');

				if (marker == null)
				{
					CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(latLng, 15);
					GoogleMap.MoveCamera(cameraUpdate);

					var markerOptions = new MarkerOptions();
					markerOptions.SetPosition(latLng)
						.SetTitle(title)
						.SetSnippet(snippet);

					_unboundMarker = GoogleMap.AddMarker(markerOptions);
				}
				else
				{
					marker.Position = latLng;
					marker.Title = title;
					marker.Snippet = snippet;
				}
			}
			else
			{
				UpdateCurrentPosition(owner.CurrentPosition);
			}
		}

		/// <summary>
		/// With markout, the previous current-position marker is replaced by a new one.
		/// </summary>
		internal void UpdateCurrentPosition(GpsPoint currentPosition, bool markout = false)
		{

			// A null or invalid position changes nothing. Without markout only the camera moves;
			// with it, the old orange marker is removed before a new one is added, so at most one
			// current-position marker is tracked.
			if (currentPosition != null && currentPosition.IsValid)
			{
				LatLng latLng = new LatLng(currentPosition.Latitude, currentPosition.Longitude);
				String title = Properties.Resources.Geolocation_CurrentLocation;

				CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(latLng, 15);
				GoogleMap.MoveCamera(cameraUpdate);

				if (markout)
				{
					if (_currentPositionMarker != null)
						_currentPositionMarker.Remove();

					var markerOptions = new MarkerOptions();
					markerOptions.SetPosition(latLng)
						.SetTitle(title);

					markerOptions.SetIcon(BitmapDescriptorFactory.DefaultMarker(BitmapDescriptorFactory.HueOrange));

					_currentPositionMarker = GoogleMap.AddMarker(markerOptions);
				}
			}
		}

		/// <summary>
		/// Does nothing when Locations is null or empty. Each location updates or creates the
		/// marker at its index, and then surplus markers are removed from the end; for example,
		/// five old markers and three locations leave three. The camera is then animated to a box
		/// around all locations and the current position, fitted to this view's size with a padding
		/// of 25.
		/// </summary>
		internal void UpdateLocations()
		{
			var owner = (DetailMapItem)_owner;
			var locations = owner.Locations;

			GpsPoint currentPosition = owner.CurrentPosition;

			if ((locations != null) && !locations.IsNullOrEmpty())
			{
				var boundsBuilder = new LatLngBounds.Builder();

				for (int i = 0; i < locations.Length; i++)
				{
					var location = locations[i];
					UpdateMarker(i, location);

					boundsBuilder.Include(
						new LatLng(location.Latitude, location.Longitude));
				}

				while (_locationsMarkers.Count > locations.Length)
				{
					_locationsMarkers[_locationsMarkers.Count - 1].Remove();
					_locationsMarkers.RemoveAt(_locationsMarkers.Count - 1);
				}

				// The current position is added after the location markers, with its own marker.
				if (currentPosition != null && currentPosition.IsValid)
				{
					UpdateCurrentPosition(currentPosition, true);
					boundsBuilder.Include(new LatLng(currentPosition.Latitude, currentPosition.Longitude));
				}

				var cameraUpdate = CameraUpdateFactory.NewLatLngBounds(boundsBuilder.Build(), Width, Height, 25);
				GoogleMap.AnimateCamera(cameraUpdate);
			}
		}

		/// <summary>
		/// Reuses the marker at this index when one exists and otherwise appends a new one; null or
		/// invalid locations get no marker.
		/// </summary>
		private void UpdateMarker(int index, MapLocation location)
		{
			if (location != null && location.IsValid)
			{
				LatLng latLng = new LatLng(location.Latitude, location.Longitude);
				var title = location.Title;
				var snippet = location.Description;

				Marker marker;
				if (_locationsMarkers.TryGetElement(index, out marker))
				{
					marker.Position = latLng;
					marker.Title = title;
					marker.Snippet = snippet;
				}
				else
				{
					var markerOptions = new MarkerOptions();
					markerOptions.SetPosition(latLng)
						.SetTitle(title)
						.SetSnippet(snippet);

					_locationsMarkers.Add(GoogleMap.AddMarker(markerOptions));
				}
			}
		}
		#endregion
		#endregion
	}
}
