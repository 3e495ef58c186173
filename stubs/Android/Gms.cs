// Stand-in for Google Play services (Android.Gms.Common, .Location, .Maps, .Maps.Model) and Firebase.Messaging.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using static Android.Host.Sys;

namespace Android.Gms.Common
{
    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        /// <summary>
        /// Always reports Success whatever the device or context, whereas Play services reports
        /// whether it is actually installed and up to date.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
        public bool IsUserResolvableError(int errorCode) => false;
        public string GetErrorString(int errorCode) => "error " + errorCode;
    }

    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }
}

namespace Android.Gms.Location
{
    public class LocationServices : Java.Lang.Object
    {
        public static FusedLocationProviderClient GetFusedLocationProviderClient(Context context) => new FusedLocationProviderClient();
    }

    public class FusedLocationProviderClient : Java.Lang.Object
    {
        internal FusedLocationProviderClient() { }

        /// <summary>The phone's current position, or null without a fix.</summary>
        public Task<global::Android.Locations.Location> GetLastLocationAsync()
        {
            if (!D.PermissionsGranted) return Task.FromException<global::Android.Locations.Location>(new Java.Lang.Exception("SecurityException: no location permission"));
            return Task.FromResult(D.Position is { } p ? new global::Android.Locations.Location(p) : null);
        }
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    [Register("com/google/android/gms/maps/SupportMapFragment")]
    public class SupportMapFragment : global::AndroidX.Fragment.App.Fragment
    {
        readonly GoogleMap map = new GoogleMap();
        /// <summary>Nothing is drawn here, so the map is ready at once.</summary>
        public void GetMapAsync(IOnMapReadyCallback callback) => callback.OnMapReady(map);
        internal override string Summary => "map: " + map;
    }

    /// <summary>Keeps markers, polylines and the camera.</summary>
    public class GoogleMap : Java.Lang.Object
    {
        internal readonly List<Model.MarkerOptions> Markers = new List<Model.MarkerOptions>();
        internal readonly List<Model.PolylineOptions> Lines = new List<Model.PolylineOptions>();
        internal CameraUpdate Camera;
        internal GoogleMap() { }

        public void MoveCamera(CameraUpdate update) => Camera = update;

        public Model.Marker AddMarker(Model.MarkerOptions options)
        {
            Markers.Add(options);
            return new Model.Marker();
        }

        public Model.Polyline AddPolyline(Model.PolylineOptions options)
        {
            Lines.Add(options);
            return new Model.Polyline();
        }

        public override string ToString() => Markers.Count + " markers, " + Lines.Count + " lines ("
            + string.Join(", ", Lines.Select(l => l.Points.Count + " points")) + ")"
            + (Camera == null ? "" : ", camera " + Camera.At + " z" + Camera.Zoom);
    }

    public class CameraUpdateFactory : Java.Lang.Object
    {
        public static CameraUpdate NewLatLngZoom(Model.LatLng latLng, float zoom) => new CameraUpdate { At = latLng, Zoom = zoom };
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal Model.LatLng At;
        internal float Zoom;
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public readonly double Latitude, Longitude;
        public override string ToString() => Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position;
        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
        /// <summary>
        /// The icon is ignored, so every marker in this stub looks the same.
        /// </summary>
        public MarkerOptions SetIcon(BitmapDescriptor icon) => this;
    }

    public sealed class BitmapDescriptorFactory : Java.Lang.Object
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor();
    }

    public sealed class BitmapDescriptor : Java.Lang.Object { }
    public sealed class Marker : Java.Lang.Object { }
    public sealed class Polyline : Java.Lang.Object { }

    public sealed class PolylineOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> Points = new List<LatLng>();
        /// <summary>
        /// Colour, width and geodesic are ignored, and only the added points are kept.
        /// </summary>
        public PolylineOptions InvokeColor(int color) => this;
        public PolylineOptions InvokeWidth(float width) => this;
        public PolylineOptions Geodesic(bool geodesic) => this;
        public PolylineOptions Add(params LatLng[] points) { Points.AddRange(points); return this; }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : global::Android.App.Service
    {
        public virtual void OnNewToken(string token) { }
        public virtual void OnMessageReceived(RemoteMessage message) { }

        /// <summary>Reads the FCM message out of the intent's extras (gcm.notification.* for the notification).</summary>
        public virtual void HandleIntent(Intent intent)
        {
            var m = new RemoteMessage();
            var b = intent.Extras;
            foreach (var k in b?.KeySet() ?? new List<string>())
            {
                var v = b.Get(k)?.ToString();
                // Only the notification body becomes a Notification. Title and the other
                // gcm.notification keys are dropped, unlike the real RemoteMessage, which also
                // exposes the title.
                if (k == "gcm.notification.body") m.notification = new RemoteMessage.Notification(v);
                else if (!k.StartsWith("gcm.") && !k.StartsWith("google.") && k != "from") m.data[k] = v;
            }
            OnMessageReceived(m);
        }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        internal Notification notification;
        internal readonly Dictionary<string, string> data = new Dictionary<string, string>();

        public IDictionary<string, string> Data => data;
        public Notification GetNotification() => notification;

        public class Notification : Java.Lang.Object
        {
            internal Notification(string body) { Body = body; }
            public string Body { get; }
        }

        /// <summary>A message built from data alone has no notification.</summary>
        public class Builder : Java.Lang.Object
        {
            readonly RemoteMessage m = new RemoteMessage();
            /// <summary>
            /// The recipient is ignored in this stub, while the real builder keeps it as the
            /// message's destination.
            /// </summary>
            public Builder(string to) { }
            public Builder AddData(string key, string value) { m.data[key] = value; return this; }
            public RemoteMessage Build() => m;
        }
    }
}
