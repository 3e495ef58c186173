// Stand-in for the third-party Xamarin libraries: FFImageLoading, ZXing.Net.Mobile, Xamarin.Essentials and the
// Facebook SDK's AppEventsLogger.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.Host;
using static Android.Host.Sys;

namespace FFImageLoading
{
    public interface IImageService
    {
        void Initialize(Config.Configuration configuration);
        Work.TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null);
        Work.TaskParameter LoadFile(string filepath);
        Work.TaskParameter LoadBase64String(string data);
    }

    public static class ImageService
    {
        public static IImageService Instance => Proc.Single<Images>();
    }

    internal sealed class Images : IImageService
    {
        internal HttpClient Http;
        public void Initialize(Config.Configuration configuration) => Http = configuration.HttpClient;
        /// <summary>
        /// The cache duration is ignored here, while FFImageLoading uses it to decide how long a
        /// downloaded image stays cached.
        /// </summary>
        public Work.TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null) => new Work.TaskParameter("url", url);
        public Work.TaskParameter LoadFile(string filepath) => new Work.TaskParameter("file", filepath);
        public Work.TaskParameter LoadBase64String(string data) => new Work.TaskParameter("base64", data);
    }

    public static class TaskParameterExtensions
    {
        /// <summary>Records the source on the view; a URL is fetched through the HttpClient given to Initialize.</summary>
        public static Work.IScheduledWork Into(this Work.TaskParameter parameters, Views.ImageViewAsync imageView)
        {
            var (kind, src) = (parameters.Kind, parameters.Source ?? "");
            void Done(string state) => D.Post(() => imageView.Source = kind + ":" + (kind == "base64" ? "" : src) + " (" + state + ")");
            imageView.Source = kind + ":" + (kind == "base64" ? "" : src) + " (loading)";
            if (kind == "url")
            {
                var http = Proc.Single<Images>().Http ?? Proc.Single<HttpClient>();
                http.GetByteArrayAsync(src).ContinueWith(t => Done(t.IsFaulted ? "error" : t.Result.Length + " bytes"));
            }
            else
            {
                try
                {
                    var n = kind == "file" ? new FileInfo(src).Length : Convert.FromBase64String(src.Substring(src.IndexOf(',') + 1)).Length;
                    Done(n + " bytes");
                }
                catch (Exception) { Done("error"); }
            }
            return new Work.Scheduled();
        }
    }
}

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public HttpClient HttpClient { get; set; }
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : Work.ITransformation { }
}

namespace FFImageLoading.Views
{
    [global::Android.Runtime.Register("ffimageloading/views/ImageViewAsync")]
    public class ImageViewAsync : global::Android.Widget.ImageView { }
}

namespace FFImageLoading.Work
{
    public interface IScheduledWork { }
    public interface ITransformation { }
    internal sealed class Scheduled : IScheduledWork { }

    public class TaskParameter
    {
        internal readonly string Kind, Source;
        internal TaskParameter(string kind, string source) { Kind = kind; Source = source; }
        /// <summary>
        /// Returns the same parameter and ignores every argument, whereas FFImageLoading
        /// downsamples the loaded image to the given size.
        /// </summary>
        public TaskParameter DownSampleInDip(int width = 0, int height = 0, bool? allowUpscale = null) => this;
        /// <summary>
        /// The transformation is dropped here, while FFImageLoading applies it to the image before
        /// display.
        /// </summary>
        public TaskParameter Transform(ITransformation transformation) => this;
    }
}

namespace ZXing
{
    public class Result
    {
        internal Result(string text) { Text = text; }
        public string Text { get; }
    }

    public enum BarcodeFormat { QR_CODE = 2048 }
}

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
        public int DelayBetweenContinuousScans { get; set; }
    }

    /// <summary>Keeps the scan handler; the phone's scan command calls it off the UI thread.</summary>
    public class ZXingScannerFragment : global::AndroidX.Fragment.App.Fragment
    {
        internal Action<Result> Handler;
        internal bool Paused;

        public bool UseCustomOverlayView { get; set; }
        public global::Android.Views.View CustomOverlayView { get; set; }
        public bool IsTorchOn { get; private set; }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState) =>
            UseCustomOverlayView ? CustomOverlayView : null;

        /// <summary>
        /// The options are ignored in this stub, whereas ZXing.Net.Mobile uses them to limit
        /// barcode formats and to space continuous scans.
        /// </summary>
        public void StartScanning(Action<Result> scanResultHandler, MobileBarcodeScanningOptions options = null)
        {
            Handler = scanResultHandler;
            Paused = false;
            D.P.Scanner = this;
        }

        public void StopScanning() { if (D.P.Scanner == this) D.P.Scanner = null; }
        public void PauseAnalysis() => Paused = true;
        public void ResumeAnalysis() => Paused = false;
        /// <summary>
        /// Only flips the flag here, while ZXing.Net.Mobile switches the camera flashlight on or
        /// off.
        /// </summary>
        public void ToggleTorch() => IsTorchOn = !IsTorchOn;

        internal override string Summary => "scanner " + (D.P.Scanner != this ? "stopped" : Paused ? "paused" : "scanning") + (IsTorchOn ? ", torch on" : "");
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Empty in this stub, whereas Xamarin.Essentials keeps the activity so later platform
        /// calls can use it.
        /// </summary>
        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle) { }
        /// <summary>
        /// Empty here, while Xamarin.Essentials passes the results on to its pending permission
        /// requests.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }

    public enum GeolocationAccuracy { Default = 0, Lowest = 1, Low = 2, Medium = 3, High = 4, Best = 5 }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout) { DesiredAccuracy = accuracy; Timeout = timeout; }
        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public class Location
    {
        internal Location((double Lat, double Lng) p) { Latitude = p.Lat; Longitude = p.Lng; Timestamp = DateTimeOffset.Now; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }

    public static class Geolocation
    {
        /// <summary>The current fix; without one it waits for the phone's next gps fix until the request's timeout, then null.</summary>
        public static async Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            if (!D.PermissionsGranted) throw new PermissionException("LocationWhenInUse permission was not granted: Denied");
            if (D.Position is { } p) return new Location(p);
            var fix = D.NextFix();
            var t = await Task.WhenAny(fix, Task.Delay(request?.Timeout ?? TimeSpan.FromSeconds(30), cancelToken));
            return t == fix ? new Location(fix.Result) : null;
        }

        public static Task<Location> GetLastKnownLocationAsync()
        {
            if (!D.PermissionsGranted) throw new PermissionException("LocationWhenInUse permission was not granted: Denied");
            return Task.FromResult(D.Position is { } p ? new Location(p) : null);
        }
    }

    /// <summary>Kept as a file in the phone's data folder.</summary>
    public static class SecureStorage
    {
        static Prefs Store => Proc.Store(Path.Combine(D.DataDir, "secure_storage.json"));
        public static Task<string> GetAsync(string key) => Task.FromResult(Store.GetString(key, null));
        public static Task SetAsync(string key, string value) { Store.Edit().PutString(key, value).Apply(); return Task.CompletedTask; }
        public static bool Remove(string key) { bool had = Store.GetString(key, null) != null; Store.Edit().Remove(key).Apply(); return had; }
        public static void RemoveAll() => Store.Change(m => m.Clear());
    }
}

namespace Xamarin.Facebook.AppEvents
{
    public class AppEventsLogger
    {
        /// <summary>
        /// Does nothing in this stub, whereas the Facebook SDK logs an app activation event.
        /// </summary>
        public static void ActivateApp(global::Android.App.Application application) { }
    }
}
