// Stand-in for the Android host: Play Services maps (Android.Gms.Maps) — a map that keeps its markers and camera; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Hosting;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    /// <summary>The map: markers, camera and settings are kept; the host lists the markers.</summary>
    public sealed class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNone = 0;
        public const int MapTypeNormal = 1;
        public const int MapTypeSatellite = 2;
        public const int MapTypeTerrain = 3;
        public const int MapTypeHybrid = 4;

        private readonly List<Marker> _markers = new List<Marker>();

        internal GoogleMap()
        {
        }

        public IReadOnlyList<Marker> Markers => _markers;

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2, 0, 0);

        public int MapType { get; set; } = MapTypeNormal;

        public bool MyLocationEnabled { get; set; }

        public bool TrafficEnabled { get; set; }

        public bool BuildingsEnabled { get; set; }

        public UiSettings UiSettings { get; } = new UiSettings();

        public float MaxZoomLevel => 21f;

        public float MinZoomLevel => 2f;

        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

        public event EventHandler<MapClickEventArgs> MapClick;

        public event EventHandler CameraIdle;

        public Marker AddMarker(MarkerOptions options)
        {
            var m = new Marker(this, options);
            _markers.Add(m);
            return m;
        }

        internal void Remove(Marker m) => _markers.Remove(m);

        public void Clear() => _markers.Clear();

        public void MoveCamera(CameraUpdate update)
        {
            CameraPosition = update.Apply(CameraPosition);
            // The camera-idle event fires at once and synchronously on every move, whereas Google
            // Maps raises it later, once the camera has come to rest.
            CameraIdle?.Invoke(this, EventArgs.Empty);
        }

        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        /// <summary>
        /// The move is applied at once with no animation, the duration is ignored, and OnFinish is
        /// called right away; OnCancel is never called.
        /// </summary>
        public void AnimateCamera(CameraUpdate update, int durationMs, ICancelableCallback callback)
        {
            MoveCamera(update);
            callback?.OnFinish();
        }

        /// <summary>
        /// Padding is ignored here, whereas Google Maps shifts the camera centre and controls by
        /// it.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) => _markerListener = listener;

        private IOnMarkerClickListener _markerListener;

        public void SetOnInfoWindowClickListener(IOnInfoWindowClickListener listener) => _infoListener = listener;

        private IOnInfoWindowClickListener _infoListener;

        /// <summary>
        /// The listener is dropped and never called, unlike Google Maps, which reports taps on the
        /// map to it.
        /// </summary>
        public void SetOnMapClickListener(IOnMapClickListener listener)
        {
        }

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter)
        {
        }

        /// <summary>The user taps a marker.</summary>
        public bool PerformMarkerClick(Marker marker)
        {
            var handled = _markerListener?.OnMarkerClick(marker) ?? false;
            if (MarkerClick != null)
            {
                var e = new MarkerClickEventArgs(true, marker);
                MarkerClick(this, e);
                handled |= e.Handled;
            }
            return handled;
        }

        public void PerformInfoWindowClick(Marker marker)
        {
            _infoListener?.OnInfoWindowClick(marker);
            InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));
        }

        public interface ICancelableCallback : IJavaObject
        {
            void OnCancel();
            void OnFinish();
        }

        public interface IOnMarkerClickListener : IJavaObject
        {
            bool OnMarkerClick(Marker marker);
        }

        public interface IOnInfoWindowClickListener : IJavaObject
        {
            void OnInfoWindowClick(Marker marker);
        }

        public interface IOnMapClickListener : IJavaObject
        {
            void OnMapClick(LatLng point);
        }

        public interface IInfoWindowAdapter : IJavaObject
        {
            View GetInfoContents(Marker marker);
            View GetInfoWindow(Marker marker);
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker)
            {
                Handled = handled;
                Marker = marker;
            }

            public bool Handled { get; set; }

            public Marker Marker { get; }
        }

        public class InfoWindowClickEventArgs : EventArgs
        {
            public InfoWindowClickEventArgs(Marker marker)
            {
                Marker = marker;
            }

            public Marker Marker { get; }
        }

        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng point)
            {
                Point = point;
            }

            public LatLng Point { get; }
        }
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        public bool ZoomControlsEnabled { get; set; }

        public bool CompassEnabled { get; set; } = true;

        public bool MyLocationButtonEnabled { get; set; } = true;

        public bool ScrollGesturesEnabled { get; set; } = true;

        public bool ZoomGesturesEnabled { get; set; } = true;

        public bool RotateGesturesEnabled { get; set; } = true;

        public bool TiltGesturesEnabled { get; set; } = true;

        public bool MapToolbarEnabled { get; set; } = true;

        public void SetAllGesturesEnabled(bool enabled)
        {
            ScrollGesturesEnabled = ZoomGesturesEnabled = RotateGesturesEnabled = TiltGesturesEnabled = enabled;
        }
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        private readonly Func<CameraPosition, CameraPosition> _apply;

        internal CameraUpdate(Func<CameraPosition, CameraPosition> apply)
        {
            _apply = apply;
        }

        internal CameraPosition Apply(CameraPosition current) => _apply(current);
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate(c => new CameraPosition(latLng, c.Zoom, c.Tilt, c.Bearing));

        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(c => new CameraPosition(latLng, zoom, c.Tilt, c.Bearing));

        /// <summary>
        /// Only the centre of the bounds is used: zoom stays unchanged and the padding is ignored,
        /// whereas Google Maps picks a zoom that fits the bounds.
        /// </summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(c => new CameraPosition(bounds.Center, c.Zoom, c.Tilt, c.Bearing));

        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int width, int height, int padding) => NewLatLngBounds(bounds, padding);

        public static CameraUpdate NewCameraPosition(CameraPosition position) => new CameraUpdate(c => position);

        public static CameraUpdate ZoomTo(float zoom) => new CameraUpdate(c => new CameraPosition(c.Target, zoom, c.Tilt, c.Bearing));

        public static CameraUpdate ZoomIn() => new CameraUpdate(c => new CameraPosition(c.Target, c.Zoom + 1, c.Tilt, c.Bearing));

        public static CameraUpdate ZoomOut() => new CameraUpdate(c => new CameraPosition(c.Target, c.Zoom - 1, c.Tilt, c.Bearing));
    }

    public static class MapsInitializer
    {
        public static int Initialize(Context context) => 0;
    }

    /// <summary>A map view: the map is ready at once (OnCreate/OnResume … are kept as calls only).</summary>
    public class MapView : Android.Widget.FrameLayout
    {
        private readonly GoogleMap _map = new GoogleMap();

        public MapView(Context context) : base(context) { }
        public MapView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MapView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        public MapView(Context context, GoogleMapOptions options) : base(context) { }
        protected MapView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public GoogleMap Map => _map;

        public void GetMapAsync(IOnMapReadyCallback callback) => Device.Queue.Post(() => callback.OnMapReady(_map));

        public void OnCreate(Bundle savedInstanceState)
        {
        }

        public void OnStart()
        {
        }

        public void OnResume()
        {
        }

        public void OnPause()
        {
        }

        public void OnStop()
        {
        }

        public void OnDestroy()
        {
        }

        public void OnLowMemory()
        {
        }

        public void OnSaveInstanceState(Bundle outState)
        {
        }
    }

    public class GoogleMapOptions : Java.Lang.Object
    {
        /// <summary>
        /// These option setters ignore their arguments.
        /// </summary>
        public GoogleMapOptions InvokeLiteMode(bool enabled) => this;

        public GoogleMapOptions InvokeMapType(int mapType) => this;

        public GoogleMapOptions InvokeCamera(CameraPosition camera) => this;
    }

    public class SupportMapFragment : Android.Support.V4.App.Fragment
    {
        private MapView _view;

        public static SupportMapFragment NewInstance() => new SupportMapFragment();

        public static SupportMapFragment NewInstance(GoogleMapOptions options) => new SupportMapFragment();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _view = new MapView(Activity);
            return _view;
        }

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            if (_view == null)
            {
                _view = new MapView(Activity ?? Android.App.Application.Context);
            }
            _view.GetMapAsync(callback);
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Neither coordinate is clamped or wrapped here, unlike Google Maps, which clamps latitude
        /// to -90..90 and wraps longitude into -180..180.
        /// </summary>
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override bool Equals(object obj) => obj is LatLng l && l.Latitude.Equals(Latitude) && l.Longitude.Equals(Longitude);

        public override int GetHashCode() => Latitude.GetHashCode() * 31 + Longitude.GetHashCode();

        public override string ToString() => FormattableString.Invariant($"lat/lng: ({Latitude},{Longitude})");
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }

        public LatLng Northeast { get; }

        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);

        /// <summary>
        /// Simple range checks are used, so bounds that cross the 180th meridian are not handled as
        /// Google Maps handles them.
        /// </summary>
        public bool Contains(LatLng point) => point.Latitude >= Southwest.Latitude && point.Latitude <= Northeast.Latitude && point.Longitude >= Southwest.Longitude && point.Longitude <= Northeast.Longitude;

        public static Builder InvokeBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            private readonly List<LatLng> _points = new List<LatLng>();

            public Builder Include(LatLng point)
            {
                _points.Add(point);
                return this;
            }

            public LatLngBounds Build()
            {
                if (_points.Count == 0)
                {
                    throw new Java.Lang.IllegalStateException("no included points");
                }
                // Plain minimum and maximum are used, so points on both sides of the 180th
                // meridian give the wide span rather than the narrow one Google Maps picks.
                return new LatLngBounds(new LatLng(_points.Min(p => p.Latitude), _points.Min(p => p.Longitude)), new LatLng(_points.Max(p => p.Latitude), _points.Max(p => p.Longitude)));
            }
        }
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public LatLng Target { get; }

        public float Zoom { get; }

        public float Tilt { get; }

        public float Bearing { get; }

        public static CameraPosition FromLatLngZoom(LatLng target, float zoom) => new CameraPosition(target, zoom, 0, 0);
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }

        public string Title { get; private set; }

        public string Snippet { get; private set; }

        public BitmapDescriptor Icon { get; private set; }

        public bool Draggable { get; private set; }

        public bool Visible { get; private set; } = true;

        public float Alpha { get; private set; } = 1f;

        public MarkerOptions SetPosition(LatLng latlng)
        {
            Position = latlng;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public MarkerOptions SetSnippet(string snippet)
        {
            Snippet = snippet;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }

        public MarkerOptions InvokeIcon(BitmapDescriptor icon) => SetIcon(icon);

        public MarkerOptions InvokePosition(LatLng latlng) => SetPosition(latlng);

        public MarkerOptions InvokeTitle(string title) => SetTitle(title);

        public MarkerOptions InvokeSnippet(string snippet) => SetSnippet(snippet);

        public MarkerOptions Draggable_(bool draggable)
        {
            Draggable = draggable;
            return this;
        }

        public MarkerOptions InvokeAlpha(float alpha)
        {
            Alpha = alpha;
            return this;
        }

        public MarkerOptions Anchor(float u, float v) => this;
    }

    public sealed class Marker : Java.Lang.Object
    {
        private readonly GoogleMap _map;

        /// <summary>
        /// The options' icon and draggable flag are not copied.
        /// </summary>
        internal Marker(GoogleMap map, MarkerOptions options)
        {
            _map = map;
            Position = options.Position;
            Title = options.Title;
            Snippet = options.Snippet;
            Visible = options.Visible;
            Alpha = options.Alpha;
        }

        public string Id { get; } = Guid.NewGuid().ToString("N");

        public LatLng Position { get; set; }

        public string Title { get; set; }

        public string Snippet { get; set; }

        public bool Visible { get; set; }

        public bool Draggable { get; set; }

        public float Alpha { get; set; }

        public float Rotation { get; set; }

        public float ZIndex { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public bool IsInfoWindowShown { get; private set; }

        /// <summary>
        /// The icon is ignored.
        /// </summary>
        public void SetIcon(BitmapDescriptor icon)
        {
        }

        public void ShowInfoWindow() => IsInfoWindowShown = true;

        public void HideInfoWindow() => IsInfoWindowShown = false;

        public void Remove() => _map.Remove(this);
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public const float HueRed = 0f;
        public const float HueOrange = 30f;
        public const float HueYellow = 60f;
        public const float HueGreen = 120f;
        public const float HueCyan = 180f;
        public const float HueAzure = 210f;
        public const float HueBlue = 240f;
        public const float HueViolet = 270f;
        public const float HueMagenta = 300f;
        public const float HueRose = 330f;

        public static BitmapDescriptor DefaultMarker() => new BitmapDescriptor("default");

        public static BitmapDescriptor DefaultMarker(float hue) => new BitmapDescriptor("default:" + hue);

        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor("resource:" + resourceId);

        /// <summary>
        /// Descriptors only carry a text label; the bitmap is ignored, and no image is ever loaded.
        /// </summary>
        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) => new BitmapDescriptor("bitmap");

        public static BitmapDescriptor FromAsset(string assetName) => new BitmapDescriptor("asset:" + assetName);
    }
}
