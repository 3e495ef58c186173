/*
 * Sets up the Android process at startup. It registers platform session-id providers with the
 * service locator and turns on app event logging and current-activity tracking. It then fills the
 * shared DortaVanApplication singleton with device and app details and gives the image loader an
 * HTTP client. The static Instance property hands that same singleton to other code.
 */
using Android.App;
using Android.Runtime;
using AndroidX.AppCompat.App;
using System;
using Xamarin.Facebook.AppEvents;
using DortaVanCliente.Droid.Util;
using DortaVan.PCL;
using System.Net.Http;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Interfaces;
using DortaVanCliente.Droid.Util.Conekta;
using DortaVanCliente.Droid.Util.OpenPay;
using Plugin.CurrentActivity;

namespace DortaVanCliente.Droid {
    [Application]
    public class MainApplication : Android.App.Application {
        /// <summary>
        /// Xamarin.Android needs this handle-and-ownership constructor to create the managed
        /// wrapper for the Java application object.
        /// </summary>
        public MainApplication(IntPtr handle, Android.Runtime.JniHandleOwnership transer) : base(handle, transer) { }

        public override void OnCreate() {
            base.OnCreate();

            // Maps each interface to its Android implementation, so shared code can resolve the
            // session-id providers without referencing this project.
            ServiceLocator.Instance.Register<IOpenPaySessionId, OpenPaySessionIdImpl>();
            ServiceLocator.Instance.Register<IConektaSessionId, ConektaSessionIdImpl>();

            AppEventsLogger.ActivateApp(this);
            CurrentActivityDelegate.Instance.Init(this);
            AppCompatDelegate.CompatVectorFromResourcesEnabled = true;

            // DeviceId and UUID both read Settings.Secure.AndroidId, so they always hold the same
            // string.
            DortaVanApplication.Instance.DeviceInformation = new DortaVan.PCL.Models.Config.Device {
                DevicePlatform = "Android",
                DeviceConnection = "Mobile",
                DeviceModel = Android.OS.Build.Model,
                DeviceVersion = Android.OS.Build.VERSION.Sdk,
                DeviceId = Android.Provider.Settings.Secure.GetString(this.ContentResolver, Android.Provider.Settings.Secure.AndroidId),
                UUID = Android.Provider.Settings.Secure.GetString(this.ContentResolver, Android.Provider.Settings.Secure.AndroidId)
            };

            DortaVanApplication.Instance.applicationInformation = new DortaVan.PCL.Models.Config.AppInfo {
                AppName = "DortaVan",
                AppVersion = Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionName
            };

            // FFImageLoading sends its downloads through this client, so each request passes
            // through AuthenticatedHttpImageClientHandler.
            FFImageLoading.ImageService.Instance.Initialize(new FFImageLoading.Config.Configuration {
                HttpClient = new HttpClient(new AuthenticatedHttpImageClientHandler("YOUR_MAP_API_KEY"))
            });
        }

        /// <summary>
        /// Returns the shared DortaVanApplication singleton, not this Android Application object.
        /// </summary>
        public static DortaVanApplication Instance {
            get {
                return DortaVanApplication.Instance;
            }
        }

        public override void OnTerminate() {
            base.OnTerminate();
        }
    }
}
