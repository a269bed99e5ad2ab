/*
 * Binds a GpsPoint value to a Google map by keeping a single marker at that point. The first valid
 * point centres the camera at zoom 15 and adds the marker. Later points that differ animate the
 * camera to the new point at the current zoom and move the marker. A null or invalid value clears
 * the map and drops the marker. The binding is one-way: it hooks no events, so map changes are
 * never reported back.
 */
using System;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;

using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Bindings
{
    public class GoogleMapBinding : TargetBinding
    {
        private Marker _marker;

        public GoogleMapBinding(GoogleMap target)
            : base(target)
        {
        }

        public override Type TargetType => typeof(GpsPoint);
        protected GoogleMap View => Target as GoogleMap;

        public Marker Marker => _marker;

        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                // The marker is disposed and its reference set to null when the binding is
                // disposed.
                DisposeHelper.DisposeAndNullify(ref _marker);
            }
            base.OnDispose(disposing);
        }

        protected override void OnUpdateTarget(object value)
        {
            GpsPoint gpsPoint = value as GpsPoint;
            if (gpsPoint != null && gpsPoint.IsValid)
            {
                LatLng latLng = new LatLng(gpsPoint.Latitude, gpsPoint.Longitude);
                if (_marker == null)
                {
                    CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(latLng, 15);
                    View.MoveCamera(cameraUpdate);
                    MarkerOptions markerOptions = new MarkerOptions();
                    markerOptions.SetPosition(latLng);
                    _marker = View.AddMarker(markerOptions);
                }
                else if (_marker.Position != latLng)
                {
                    // The current zoom is kept, so a zoom the user chose survives position
                    // updates.
                    CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(latLng, View.CameraPosition.Zoom);
                    View.AnimateCamera(cameraUpdate);
                    _marker.Position = latLng;
                }
            }
            else
            {
                // Clear removes everything drawn on the map, not only this binding's marker.
                View.Clear();
                // With the marker set to null, the next valid point takes the first-placement path
                // and zooms to 15 again.
                DisposeHelper.DisposeAndNullify(ref _marker);
            }
        }

        public override void RegisterEvents()
        {
        }

        public override void UnregisterEvents()
        {
        }
    }
}
