/*
 * Starts the app: it confirms Google Play Services, shows a version toast, creates the
 * notification channel, copies notification extras into static flags and stores the device's last
 * known location. It then routes the user. With no saved login it opens the social login screen.
 * Otherwise it checks, by reverse geocoding, that the user is still in the city of the saved API
 * number, selects that API and signs in again with credentials from secure storage. The sign-in
 * result arrives through an AuthViewModel event, which is subscribed only between OnResume and
 * OnPause, and leads either to HomeActivity or back to login.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using DortaVan.PCL;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.EventArgs;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.Models.Location;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.Home;
using DortaVanCliente.Droid.Login;
using DortaVanCliente.Droid.Util;
using Xamarin.Essentials;

namespace DortaVanCliente.Droid
{
    /// <summary>
    /// SingleTask makes a running instance receive later launches through OnNewIntent instead of a
    /// new instance being created, and NoHistory keeps this screen off the back stack once it
    /// starts another activity.
    /// </summary>
    [Activity(Label = "RIDE Pasajero", MainLauncher = true, LaunchMode = LaunchMode.SingleTask, Theme = "@style/SplashTheme", NoHistory=true)]
    [IntentFilter(new[] { Intent.ActionMain, Intent.CategoryLauncher })]
    public class MainActivity : BaseActivity
    {
        static readonly string TAG = "MainActivity";
        public static readonly string SPRING = "Versión 2.1.2";
        // Static so that other classes can read the notification that opened the app; the three
        // flags below are filled from the same intent extras.
        public volatile static string notificacionId = "";
        public static bool isServicioQUEUE = false;
        public static bool isCancelacion = false;
        public static bool isCancelacionChofer = false;
        // The channel ID under which CreateNotificationChannel registers the FCM channel.
        internal static readonly string CHANNEL_ID = "my_notification_channel";
        internal static readonly int NOTIFICATION_ID = 100;

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Android.Util.Log.Verbose(TAG + " extra SendLocalNotification", "kk");
            // When extras are present, each flag is overwritten, and a missing key resets it to
            // false. When extras are null, the statics keep the values from the previous intent.
            Bundle b = intent.Extras;
            if (b != null)
            {
                Android.Util.Log.Verbose(TAG + " extra Intent", "si");
                notificacionId = b.GetString("notificacionId");
                isServicioQUEUE = b.GetBoolean("isServicioQUEUE", false);
                isCancelacionChofer = b.GetBoolean("isCancelacionChofer", false);
                isCancelacion = b.GetBoolean("isCancelacion", false);
                Android.Util.Log.Verbose(TAG + " extra notificacionId", notificacionId == null ? "" : notificacionId);
                Android.Util.Log.Verbose(TAG + " extra isServicioQUEUE", isServicioQUEUE + " ");
                Android.Util.Log.Verbose(TAG + " extra isCancelacionChofer", isCancelacionChofer + " ");
                Android.Util.Log.Verbose(TAG + " extra isCancelacion", isCancelacion + " ");

                // A non-empty notification ID means the intent came from a tapped notification, so
                // FirebaseService.clearM runs and the method returns early.
                if (!string.IsNullOrEmpty(notificacionId))
                {
                    FirebaseService.clearM(this);
                    return;
                }
            }
            else
            {
                Android.Util.Log.Verbose(TAG + " extra Intent", "no");
            }
        }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Android.Util.Log.Verbose(TAG, "uno");

            // The returned flag is not used here. An unresolvable Play Services error has already
            // called Finish inside the method.
            IsPlayServicesAvailable();

            RunOnUiThread(() =>
            {
                Toast.MakeText(this, SPRING, ToastLength.Long).Show();
            });

            CreateNotificationChannel();

            Android.Util.Log.Verbose(TAG + " token", FirebaseService.getToken(this));
            Android.Util.Log.Verbose(TAG + " extra msg", FirebaseService.getM(this));

            // OnCreate passes the launch intent through the same extras handling, because
            // OnNewIntent itself is only called for intents that arrive while an instance already
            // exists.
            OnNewIntent(Intent);

            // Actualizamos la última ubicación conocida
            await UpdateLastLocation();

            var savedLogin = PreferencesHelper.GetSavedLoginMethod();
            if (savedLogin == AuthMethods.NotLogged)
            {
                StartActivity(typeof(LoginSocialActivity));
            }
            else
            {
                // Without a known location the city cannot be checked, and the saved API number is
                // used as it is.
                if (DortaVanApplication.Instance.UltimaUbicacionConocida != null)
                    ValidarCiudadDiponible();

                // When ValidarCiudadDiponible has opened the login screen it has also cleared the
                // saved login method, so there is no sign-in to run.
                if (PreferencesHelper.GetSavedLoginMethod() == AuthMethods.NotLogged)
                    return;

                var savedUrlNumber = PreferencesHelper.GetSavedUrlNumber();
                // A saved URL number of 0 or less means no city has been chosen yet, so the user
                // has to log in manually instead of being signed in automatically.
                if (savedUrlNumber > 0)
                {
                    DortaVanApiConfig.SetUrlAPI(savedUrlNumber);
                    LoginWithSavedCredentials(savedLogin);
                }
                else
                {
                    StartActivity(typeof(LoginSocialActivity));
                }
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Paired with the subscription in OnResume so that a paused activity does not start
            // screens from the sign-in result. A result raised while paused is not handled here.
            AuthViewModel.Instance.OnIniciarSesionFinished -= Instance_OnIniciarSesionFinished;
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (!canGetLocation())
            {
                SendToast("Verifica que tu GPS esté Encendido");
            }

            AuthViewModel.Instance.OnIniciarSesionFinished += Instance_OnIniciarSesionFinished;
        }

        private async void ContinueToApp()
        {
            StartActivity(typeof(LoginSocialActivity));
        }

        /// <summary>
        /// Obtiene y actualiza la última ubicación conocida
        /// </summary>
        /// <returns>
        /// <see langword="true"/> en caso de que ala última ubicación conocida haya cambiado;
        /// caso contrario, <see langword="false"/>.
        /// </returns>
        private async Task<bool> UpdateLastLocation()
        {
            // Verificamos si los permisos de location fueron otorgados
            if (!PermissionsHelper.ValidatePermissionsForLocation())
                return false; // Se sigue con el flujo hacia el login, home, etc.

            // Obtenemos la última ubicación conocida
            FusedLocationProviderClient fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this);
            // The fused provider can return null when no fix is cached, for example right after
            // boot or with location turned off. The stored location is then left unchanged.
            Android.Locations.Location lastKnownLocation = await fusedLocationProviderClient.GetLastLocationAsync();
            if (lastKnownLocation == null)
                return false;

            // Guardamos la última ubicación conocida en DortaVanApplication
            DortaVanApplication.Instance.UltimaUbicacionConocida =
                new Point
                {
                    Latitude = lastKnownLocation.Latitude,
                    Longitude = lastKnownLocation.Longitude
                };

            // Returns true whenever a location was stored, whether or not it differs from the
            // previous one.
            return true;
        }

        public bool canGetLocation()
        {
            var lm = (LocationManager)GetSystemService(Context.LocationService);
            bool gps_enabled = false;

            try
            {
                // A Java exception thrown by the provider check is swallowed, and the method then
                // reports GPS as off.
                gps_enabled = lm.IsProviderEnabled(LocationManager.GpsProvider);
            }
            catch (Java.Lang.Exception)
            {
            }
            return gps_enabled;
        }

        public void showSettingsAlert()
        {
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this);
            alertDialog.SetTitle("DortaVan");
            alertDialog.SetMessage("Ride necesita acceso a la ubicación para funcionar.");
            alertDialog.SetPositiveButton("Activar ubicación", (senderAlert, args) =>
            {
                Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                StartActivity(intent);
            });

            // Not cancelable, so the dialog closes only through its single button, which opens the
            // system location settings.
            alertDialog.SetCancelable(false);
            alertDialog.Show();
        }

        /// <summary>
        /// Valida si el usuario se encuentra dentro de una ciudad disponible
        /// para uso de Ride, en caso de no ser el caso, muestra un mensaje
        /// con la respectiva ciudad.
        /// </summary>
        private void ValidarCiudadDiponible()
        {
            // These constants are the URL numbers stored in preferences and passed to
            // DortaVanApiConfig.SetUrlAPI; a saved value of 0 or less sends the user to the login
            // screen.
            const int TIJUANA = 2;
            const int MEXICALI = 1;

            // The geocoded city is compared against this saved number. For example, if the saved
            // number is 1 and the locality is "Tijuana", number 2 is saved, 1 != 2, and the user
            // is logged out with the city-change toast.
            var actualUrlNumber = PreferencesHelper.GetSavedUrlNumber();
            var urlNumberToValidate = 0;
            string mensaje = string.Empty;

            try
            {
                Geocoder geocoder = new Geocoder(this, new Java.Util.Locale("es", "MX"));
                var ubicacion = geocoder.GetFromLocation(DortaVanApplication.Instance.UltimaUbicacionConocida.Latitude, DortaVanApplication.Instance.UltimaUbicacionConocida.Longitude, 1);
                // With no geocoder result, or when the geocoder throws (the catch below), the
                // saved number is kept, so the check passes and the session continues.
                if (ubicacion == null || ubicacion.Count == 0)
                {
                    urlNumberToValidate = actualUrlNumber;
                }
                else
                {
                    // Takes the first non-empty locality. If every locality is null or empty,
                    // lugar becomes "" and falls to the default case, which rejects the city with
                    // "()" in the message.
                    var lugar = ubicacion
                        .Select(c => c.Locality)
                        .FirstOrDefault(c => !string.IsNullOrEmpty(c)) ?? string.Empty;

                    switch (lugar.ToUpper())
                    {
                        case "MEXICALI":
                            // The new number is saved before the comparison below. On a city
                            // change, the preference therefore already points at the new city when
                            // the user logs in again.
                            PreferencesHelper.SetSavedUrlNumber(MEXICALI);
                            urlNumberToValidate = MEXICALI;
                            break;
                        case "TIJUANA":
                            PreferencesHelper.SetSavedUrlNumber(TIJUANA);
                            urlNumberToValidate = TIJUANA;
                            break;
                        default:
                            mensaje = "DortaVan actualmente no funciona en tu ciudad. (" + lugar.ToUpper() + ")";
                            break;
                    }
                }
            }
            catch (System.Exception)
            {
                urlNumberToValidate = actualUrlNumber;
            }

            if (!string.IsNullOrWhiteSpace(mensaje))
            {
                SendToast(mensaje);
                // Clearing the saved login method is what makes OnCreate stop after this call
                // instead of signing in with the old credentials.
                PreferencesHelper.SetSavedLoginMethod(AuthMethods.NotLogged);
                StartActivity(typeof(LoginSocialActivity));
                return;
            }

            if (actualUrlNumber != urlNumberToValidate)
            {
                SendToast("Has cambiado de ciudad, necesitas volver a iniciar sesión.");
                PreferencesHelper.SetSavedLoginMethod(AuthMethods.NotLogged);
                StartActivity(typeof(LoginSocialActivity));
            }
        }

        private async void LoginWithSavedCredentials(AuthMethods savedLogin)
        {
            // Both secure-storage reads start before either is awaited, so they run at the same
            // time. Because this method is async void, OnCreate continues without waiting, and the
            // result comes back only through OnIniciarSesionFinished.
            var username = SecureStorageHelper.GetUsernameAsync();
            var password = SecureStorageHelper.GetPasswordAsync();
            await AuthViewModel.Instance.ClienteIniciarSesion(savedLogin, await username, await password);
        }

        private void Instance_OnIniciarSesionFinished(object sender, LoginEventArgs e)
        {
            if (e.Success)
            {
                // A signed-in user whose Estatus is false has not been validated, so they see the
                // validation message and go back to login instead of Home.
                if (e.Usuario.Estatus)
                {
                    Intent i = new Intent(this, typeof(HomeActivity));
                    // NewTask combined with ClearTask empties the current task, so Back from
                    // HomeActivity cannot return to the login or splash screens.
                    i.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    StartActivity(i);
                }
                else
                {
                    SendToast(GetString(Resource.String.validacionMessage));
                    StartActivity(typeof(LoginSocialActivity));
                }
            }
            else
            {
                StartActivity(typeof(LoginSocialActivity));
            }
        }

        public bool IsPlayServicesAvailable()
        {
            string msg;
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                // Resolvable errors only log the Play Services error text and keep the activity
                // open. Other errors end it with Finish.
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    msg = GoogleApiAvailability.Instance.GetErrorString(resultCode);
                else
                {
                    msg = "This device is not supported";
                    Finish();
                }
                Log.Verbose(TAG, msg);
                return false;
            }
            else
            {
                msg = "Google Play Services is available.";
                Log.Verbose(TAG, msg);
                return true;
            }
        }

        void CreateNotificationChannel()
        {
            // NotificationChannel exists only from API 26, so the version check must stay ahead
            // of its construction.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                // Notification channels are new in API 26 (and not a part of the
                // support library). There is no need to create a notification
                // channel on older versions of Android.
                return;
            }

            // Calling CreateNotificationChannel again with an existing ID does not create a
            // duplicate, so this can run on every launch.
            var channel = new NotificationChannel(CHANNEL_ID,
                "FCM Notifications",
                NotificationImportance.Default)
            {
                Description = "Firebase Cloud Messages appear in this channel"
            };

            var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }
    }
}
