// Stand-in for Mono.Android's app model: Android, Android.App, Android.Content(.PM/.Res), Android.OS, Android.Net,
// Android.Provider, Android.Locations, Android.Media, Android.Util and Android.Graphics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;
using Android.Views;
using static Android.Host.Sys;

namespace Android.Host
{
    internal static class Sys
    {
        internal static Device D => Device.Current;
    }
}

namespace Android
{
    public sealed class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessLocationExtraCommands = "android.permission.ACCESS_LOCATION_EXTRA_COMMANDS";
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public sealed class Resource
    {
        public sealed class Id { public const int Home = 16908332; }
        public sealed class String { public const int Ok = 17039370; }
    }
}

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ServiceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ApplicationAttribute : Attribute { }

    public class Activity : ContextWrapper
    {
        internal bool Resumed, Stopped = true, Finishing;
        internal Activity Caller;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal readonly List<(int, Result, Intent)> Results = new List<(int, Result, Intent)>();
        internal readonly List<object> Windows = new List<object>();
        internal View ContentView;

        internal IEnumerable<AndroidX.Fragment.App.Fragment> Fragments =>
            ((this as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager.Added ?? Enumerable.Empty<AndroidX.Fragment.App.Fragment>())
            .Concat(Windows.OfType<AndroidX.Fragment.App.DialogFragment>()).ToList();

        internal void Attach(Application app)
        {
            Application = app;
            AttachBaseContext(app);
        }

        public Intent Intent { get; set; }
        public Application Application { get; private set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState) => D.P.App.Each(c => c.OnActivityCreated(this, savedInstanceState));
        protected internal virtual void OnResume() => D.P.App.Each(c => c.OnActivityResumed(this));
        protected internal virtual void OnPause() => D.P.App.Each(c => c.OnActivityPaused(this));
        protected internal virtual void OnDestroy() => D.P.App.Each(c => c.OnActivityDestroyed(this));
        protected internal virtual void OnNewIntent(Intent intent) { }
        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnBackPressed() => Finish();

        public virtual void SetContentView(int layoutResID) { ContentView = D.R.Inflate(layoutResID, this); }
        public T FindViewById<T>(int id) where T : View => (T)ContentView?.Find(id);

        public void RunOnUiThread(Action action)
        {
            if (D.OnUi) action();
            else D.Post(action);
        }

        public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => D.Start(this, intent, requestCode);

        public virtual void Finish()
        {
            if (Finishing) return;
            Finishing = true;
            D.Post(() => D.Remove(this, true));
        }

        public virtual void FinishAffinity()
        {
            Finishing = true;
            D.FinishAffinity(this);
        }

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public void RequestPermissions(string[] permissions, int requestCode) => D.RequestPermissions(this, permissions, requestCode);
    }

    public class Application : ContextWrapper
    {
        readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        internal Application() { }
        protected Application(IntPtr javaReference, Runtime.JniHandleOwnership transfer) { }

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }

        /// <summary>The running process's application context.</summary>
        public static Android.Content.Context Context => D?.P?.App;

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);

        internal void Each(Action<IActivityLifecycleCallbacks> a)
        {
            foreach (var c in callbacks.ToArray()) a(c);
        }

        public interface IActivityLifecycleCallbacks : Runtime.IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }

    public class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
    }

    /// <summary>Started with StartService: OnHandleIntent runs on a worker thread.</summary>
    public abstract class IntentService : Service
    {
        protected IntentService(string name) { }
        protected internal abstract void OnHandleIntent(Intent intent);
    }

    /// <summary>Shown over its activity and held for the phone to answer (both AlertDialog families derive from it).</summary>
    public class Dialog : Java.Lang.Object
    {
        internal Activity Owner;
        internal string Title, Message, OkText, CancelText;
        internal EventHandler<DialogClickEventArgs> OkHandler, CancelHandler;
        internal bool Cancelable = true;

        public void Show()
        {
            if (Owner == null || Owner.Finishing || Owner.Windows.Contains(this)) return;
            Owner.Windows.Add(this);
        }

        public void Dismiss() => Owner?.Windows.Remove(this);

        internal void Press(bool ok)
        {
            var label = ok ? OkText : CancelText;
            if (label == null)
            {
                if (ok || !Cancelable) throw new HostException("the dialog has no " + (ok ? "positive" : "negative") + " button");
                Dismiss();
                return;
            }
            Dismiss();
            (ok ? OkHandler : CancelHandler)?.Invoke(this, new DialogClickEventArgs(ok ? -1 : -2));
        }

        internal Dialog Copy() => (Dialog)MemberwiseClone();
        public override string ToString() => Title + " / " + Message + (OkText != null ? " [" + OkText + "]" : "") + (CancelText != null ? " [" + CancelText + "]" : "");
    }

    public class AlertDialog : Dialog
    {
        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog d = new AlertDialog();
            public Builder(Context context) { d.Owner = context as Activity; }
            public Builder SetTitle(string title) { d.Title = title; return this; }
            public Builder SetMessage(string message) { d.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { d.Cancelable = cancelable; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                d.OkText = text;
                d.OkHandler = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                d.CancelText = text;
                d.CancelHandler = handler;
                return this;
            }

            public AlertDialog Create() => (AlertDialog)d.Copy();

            public AlertDialog Show()
            {
                var x = Create();
                x.Show();
                return x;
            }
        }
    }

    public class Notification : Java.Lang.Object { internal Note Note; }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { }
        public string Description { get; set; }
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }

    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel) { }
    }

    public class PendingIntent : Java.Lang.Object
    {
        internal Intent Intent;
        /// <summary>
        /// A new PendingIntent is built on every call here, and requestCode and flags are ignored,
        /// unlike Android, where a matching one can be reused and NoCreate can yield null.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
    }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 0x8000000, CancelCurrent = 0x10000000, NoCreate = 0x20000000, OneShot = 0x40000000 }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string ConnectivityService = "connectivity";

        public Java.Lang.Object GetSystemService(string name) => name switch
        {
            ConnectivityService => new Net.ConnectivityManager(),
            LocationService => new Locations.LocationManager(),
            NotificationService => new App.NotificationManager(),
            InputMethodService => new Views.InputMethods.InputMethodManager(),
            LayoutInflaterService => LayoutInflater.From(this),
            _ => null,
        };

        public string GetString(int resId) => D.R.String(resId);
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Proc.Store(System.IO.Path.Combine(D.DataDir, "shared_prefs", name + ".json"));
        /// <summary>
        /// Any id yields an empty Drawable here, unlike Android, where the resource is looked up
        /// and an unknown id throws Resources.NotFoundException.
        /// </summary>
        public Drawable GetDrawable(int id) => new Drawable();
        /// <summary>
        /// Black is returned for every id in this stub, unlike Android, where the color resource is
        /// looked up and an unknown id throws.
        /// </summary>
        public Color GetColor(int id) => Color.Black;
        /// <summary>
        /// The override configuration is ignored and the same context comes back, unlike Android,
        /// which returns a new context with the changed configuration.
        /// </summary>
        public Context CreateConfigurationContext(Configuration overrideConfiguration) => this;
        public Resources Resources { get; } = new Resources();
        public ContentResolver ContentResolver { get; } = new ContentResolver();
        public PackageManager PackageManager { get; } = new PackageManager();
        public string PackageName => D.PackageName;
        public Context ApplicationContext => D.P.App;
        public void StartActivity(Intent intent) => D.Start(this, intent, -1);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public ComponentName StartService(Intent service) => D.StartService(service);
        public Java.IO.File GetExternalFilesDir(string type) => Dir("files", type ?? "");
        public Java.IO.File CacheDir => Dir("cache", "");

        static Java.IO.File Dir(string a, string b)
        {
            var p = System.IO.Path.Combine(D.DataDir, a, b);
            Directory.CreateDirectory(p);
            return new Java.IO.File(p);
        }
    }

    public class ContextWrapper : Context
    {
        protected internal virtual void AttachBaseContext(Context @base) { }
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";

        internal System.Type Component;
        internal ActivityFlags Flags;
        Bundle extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, System.Type type) { Component = type; }

        public string Action { get; private set; }
        public string Type { get; private set; }
        public Net.Uri Data { get; private set; }
        /// <summary>Null when nothing was put, as on Android.</summary>
        public Bundle Extras => extras?.Map.Count > 0 ? extras : null;

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        internal Intent SetData(Net.Uri data) { Data = data; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        Intent Put(string name, object value)
        {
            (extras ??= new Bundle()).Map[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, double value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public Intent PutExtras(Bundle extras)
        {
            foreach (var kv in extras.Map) Put(kv.Key, kv.Value);
            return this;
        }

        T Get<T>(string name, T def) => extras != null && extras.Map.TryGetValue(name, out var v) && v is T t ? t : def;
        public int GetIntExtra(string name, int defaultValue) => Get(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => Get(name, defaultValue);
        public string GetStringExtra(string name) => Get<string>(name, null);
        public Java.Lang.Object GetParcelableExtra(string name) => Get<Java.Lang.Object>(name, null);

        public static Intent CreateChooser(Intent target, string title) => new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.INTENT", target);
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        ClearTask = 0x8000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        NoHistory = 0x40000000,
    }

    public interface ISharedPreferences : Runtime.IJavaObject
    {
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        void Apply();
        bool Commit();
    }

    public enum FileCreationMode { Private = 0 }

    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver() { }
        public Stream OpenInputStream(Net.Uri uri) => File.OpenRead(uri.Path ?? throw new Java.Lang.Exception("No content provider: " + uri));
    }

    public class ComponentName : Java.Lang.Object { }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        internal readonly string Action;
        public IntentFilter(string action) { Action = action; }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    public enum Permission { Denied = -1, Granted = 0 }
    [Flags] public enum PackageInfoFlags { MatchDefaultOnly = 0x10000 }

    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager() { }

        /// <summary>Another app (camera, gallery, settings) answers every action intent.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) =>
            intent.Action != null || intent.Component != null ? new List<ResolveInfo> { new ResolveInfo() } : new List<ResolveInfo>();

        /// <summary>
        /// The package name is ignored here, unlike Android, where an unknown package throws
        /// PackageManager.NameNotFoundException.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            new PackageInfo { VersionName = D.App.GetName().Version?.ToString(3) ?? "1.0" };
    }

    public class PackageInfo : Java.Lang.Object { public string VersionName { get; internal set; } }
    public class ResolveInfo : Java.Lang.Object { }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Configuration Configuration { get; } = new Configuration();
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();
        public void UpdateConfiguration(Configuration config, Util.DisplayMetrics metrics) { }
        /// <summary>
        /// Every dimension is 0 in this stub, unlike Android, where GetDimension returns the
        /// resource's size in pixels.
        /// </summary>
        public float GetDimension(int id) => 0f;

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public class Configuration : Java.Lang.Object { }
}

namespace Android.OS
{
    public interface IParcelable : Runtime.IJavaObject { }
    public interface IBinder : Runtime.IJavaObject { }

    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();

        T Get<T>(string key, T def) => Map.TryGetValue(key, out var v) && v is T t ? t : def;
        public string GetString(string key) => Get<string>(key, null);
        public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
        public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public void PutString(string key, string value) => Map[key] = value;
        public void PutBoolean(string key, bool value) => Map[key] = value;
        public void PutInt(string key, int value) => Map[key] = value;
        public ICollection<string> KeySet() => Map.Keys.ToList();
        public Java.Lang.Object Get(string key) => Java.Lang.Object.Wrap(Map.TryGetValue(key, out var v) ? v : null);
    }

    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, N = 24, O = 26, Q = 29 }

    public static class Build
    {
        /// <summary>
        /// The model is fixed in this stub, unlike Android, where Build.Model reports the running
        /// device's model name.
        /// </summary>
        public static string Model => "Phone";

        public static class VERSION
        {
            /// <summary>
            /// The API level is fixed at 29 here, unlike Android, where SdkInt reports the device's
            /// actual API level, so any version-gated branch always takes the Q path.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
            public static string Sdk => "29";
        }
    }

    public class Handler : Java.Lang.Object { }

    public static class Environment
    {
        public static string DirectoryDcim => "DCIM";
    }

    /// <summary>Send reaches OnReceiveResult on the UI thread (the Handler's).</summary>
    public class ResultReceiver : Java.Lang.Object, IParcelable
    {
        readonly Handler handler;
        public ResultReceiver(Handler handler) { this.handler = handler; }
        protected internal virtual void OnReceiveResult(int resultCode, Bundle resultData) { }

        public void Send(int resultCode, Bundle resultData)
        {
            if (handler == null) OnReceiveResult(resultCode, resultData);
            else D.Post(() => OnReceiveResult(resultCode, resultData));
        }
    }
}

namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>
        /// A fresh NetworkInfo is always returned in this stub, unlike Android, where
        /// ActiveNetworkInfo is null when no network is active.
        /// </summary>
        public NetworkInfo ActiveNetworkInfo => new NetworkInfo();
    }

    public class NetworkInfo : Java.Lang.Object
    {
        /// <summary>
        /// Connectivity is always reported as up here, unlike Android, where IsConnected reflects
        /// the network's real state.
        /// </summary>
        public bool IsConnected => true;
    }

    public class Uri : Java.Lang.Object, IParcelable
    {
        readonly string s;
        Uri(string s) { this.s = s; }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public string Path => s.StartsWith("file://") ? Decode(s.Substring(7))
            : System.Uri.TryCreate(s, UriKind.Absolute, out var u) ? Decode(u.AbsolutePath) : null;

        /// <summary>As on Android: '+' and %xx are decoded; an opaque URI (mailto:x) throws.</summary>
        public string GetQueryParameter(string key)
        {
            var m = System.Text.RegularExpressions.Regex.Match(s, "^[a-zA-Z][a-zA-Z0-9+.-]*:");
            if (m.Success && !s.Substring(m.Length).StartsWith("/")) throw new Java.Lang.Exception("This isn't a hierarchical URI.");
            int q = s.IndexOf('?');
            if (q < 0) return null;
            int h = s.IndexOf('#', q);
            foreach (var part in (h < 0 ? s.Substring(q + 1) : s.Substring(q + 1, h - q - 1)).Split('&'))
            {
                int i = part.IndexOf('=');
                if (Decode(i < 0 ? part : part.Substring(0, i)) == key) return i < 0 ? "" : Decode(part.Substring(i + 1));
            }
            return null;
        }

        static string Decode(string v) => System.Uri.UnescapeDataString(v.Replace('+', ' '));
        public override string ToString() => s;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";

        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>android_id is stable per device (its data folder).</summary>
            public static string GetString(ContentResolver resolver, string name) => name == AndroidId
                ? Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(D.DataDir))).Substring(0, 16).ToLowerInvariant()
                : null;
        }
    }

    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}

namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        /// <summary>
        /// The provider name is ignored and one GPS flag answers for every provider, unlike
        /// Android, which checks the named provider.
        /// </summary>
        public bool IsProviderEnabled(string provider) => D.GpsEnabled;
    }

    public class Location : Java.Lang.Object
    {
        internal Location((double Lat, double Lng) p) { Latitude = p.Lat; Longitude = p.Lng; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    /// <summary>Answers with the nearest entries of places.json (next to this assembly) within a city's reach, else none.</summary>
    public class Geocoder : Java.Lang.Object
    {
        const double ReachKm = 30;
        static List<Address> places;

        public Geocoder(Context context, Java.Util.Locale locale) { }

        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults)
        {
            places ??= Load();
            double Km(Address a) => 111.32 * Math.Sqrt(Math.Pow(a.Latitude - latitude, 2) + Math.Pow((a.Longitude - longitude) * Math.Cos(latitude * Math.PI / 180), 2));
            return places.Where(a => Km(a) <= ReachKm).OrderBy(Km).Take(maxResults).ToList();
        }

        static List<Address> Load()
        {
            var f = System.IO.Path.Combine(AppContext.BaseDirectory, "places.json");
            if (!File.Exists(f)) return new List<Address>();
            string S(JsonElement e, string n) => e.TryGetProperty(n, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
            return JsonDocument.Parse(File.ReadAllText(f)).RootElement.EnumerateArray().Select(e => new Address
            {
                Line = S(e, "address"),
                Latitude = e.GetProperty("lat").GetDouble(),
                Longitude = e.GetProperty("lng").GetDouble(),
                Locality = S(e, "locality"),
                PostalCode = S(e, "postalCode"),
                Thoroughfare = S(e, "thoroughfare"),
                SubThoroughfare = S(e, "subThoroughfare"),
                SubLocality = S(e, "subLocality"),
            }).ToList();
        }
    }

    public class Address : Java.Lang.Object
    {
        internal string Line;
        public double Latitude { get; internal set; }
        public double Longitude { get; internal set; }
        public string Locality { get; internal set; }
        public string PostalCode { get; internal set; }
        public string Thoroughfare { get; internal set; }
        public string SubThoroughfare { get; internal set; }
        public string SubLocality { get; internal set; }
        public string GetAddressLine(int index) => index == 0 ? Line : null;
    }
}

namespace Android.Media
{
    [Flags] public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4, All = 7 }

    public class RingtoneManager : Java.Lang.Object
    {
        public static Net.Uri GetDefaultUri(RingtoneType type) => Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant());
    }

    public class MediaPlayer : Java.Lang.Object
    {
        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer();
        public event EventHandler Completion;
        /// <summary>
        /// Nothing plays in this stub, and Completion fires synchronously inside Start, unlike
        /// Android, where it fires on a later callback once playback ends.
        /// </summary>
        public void Start() => Completion?.Invoke(this, EventArgs.Empty);
        public void Release() { }
    }

    /// <summary>Reads no EXIF data: every attribute answers its default.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const int OrientationRotate180 = 3;
        public const int OrientationRotate90 = 6;
        public const int OrientationRotate270 = 8;
        public ExifInterface(string filename) { }
        public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
    }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// Messages are dropped and 0 is returned in this stub, unlike Android, where Log writes to
        /// logcat and returns the number of bytes written.
        /// </summary>
        public static int Verbose(string tag, string msg) => 0;
        public static int Debug(string tag, string msg) => 0;
    }

    public class DisplayMetrics : Java.Lang.Object { }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color White => new Color(-1);
        public static implicit operator int(Color c) => c.argb;
    }

    /// <summary>No codec here: a bitmap carries the file's bytes; the size comes from the PNG/JPEG header.</summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        internal byte[] Bytes;
        public int Width { get; internal set; }
        public int Height { get; internal set; }

        public enum CompressFormat { Jpeg, Png, Webp }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // The stored file bytes are written unchanged, ignoring format and quality, unlike
            // Android, which re-encodes the pixels.
            stream.Write(Bytes, 0, Bytes.Length);
            return true;
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap { Bytes = src.Bytes, Width = dstWidth, Height = dstHeight };

        /// <summary>
        /// The crop origin and the pixels are ignored here, and only the size is swapped for a
        /// quarter-turn rotation, unlike Android, which builds the transformed image.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) =>
            (m?.Rotation ?? 0) % 180 != 0 ? new Bitmap { Bytes = source.Bytes, Width = height, Height = width }
                : new Bitmap { Bytes = source.Bytes, Width = width, Height = height };
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName)
        {
            if (!File.Exists(pathName)) return null;
            var b = File.ReadAllBytes(pathName);
            int Be(int i, int n) { int v = 0; for (int k = 0; k < n; k++) v = v << 8 | b[i + k]; return v; }
            // Only PNG and baseline or progressive JPEG headers are recognised, so any other
            // format gives null, unlike Android, which also decodes formats such as GIF and WebP.
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P') return new Bitmap { Bytes = b, Width = Be(16, 4), Height = Be(20, 4) };
            for (int i = 2; b.Length > 2 && b[0] == 0xFF && b[1] == 0xD8 && i + 9 < b.Length; i += 2 + Be(i + 2, 2))
            {
                if (b[i] != 0xFF) return null;
                if (b[i + 1] >= 0xC0 && b[i + 1] <= 0xC3) return new Bitmap { Bytes = b, Width = Be(i + 7, 2), Height = Be(i + 5, 2) };
            }
            return null;
        }
    }

    public class Matrix : Java.Lang.Object
    {
        internal float Rotation;
        public bool PostRotate(float degrees) { Rotation += degrees; return true; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { internal Drawable() { } }
}
