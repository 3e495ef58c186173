/*
 * Gates the login and registration buttons on the device's location. On every resume it checks
 * location permission and either requests it or explains why it is needed, then reads a position
 * that is cached on the shared application instance for up to an hour. The cached coordinates are
 * reverse geocoded to a postal code, which is mapped to a city. Only two cities select an API URL
 * number, which is applied to the API configuration and saved in preferences, and leave the
 * buttons enabled. Every other outcome disables both buttons and shows a red message, and a
 * completed registration closes this screen with an OK result.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.Core.App;
using Google.Android.Material.Snackbar;
using Java.Util;
using DortaVan.PCL;
using DortaVan.PCL.Configuration;
using DortaVanCliente.Droid.Util;
using Xamarin.Essentials;
using LaunchMode = Android.Content.PM.LaunchMode;

namespace DortaVanCliente.Droid.Login
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop, Label = "")]
    public class LoginSocialActivity : BaseActivity
    {
        #region Private Variables

        /// <summary>
        /// Request code sent with the registration activity so OnActivityResult can recognise its
        /// result.
        /// </summary>
        const int REGISTER_REQUEST_CODE = 4633;

        Button _btnIrLogin;
        Button _btnIrRegistro;
        TextView _tvLoginLocationMessage;
        CoordinatorLayout _coordinator_layout;
        /// <summary>
        /// Zero means no direct permission request has been made yet and one means the system
        /// dialog was shown once. OnResume toggles it so that a repeated denial leads to the
        /// settings message instead of another request. It also serves as the permission request
        /// code.
        /// </summary>
        int requestCodeCounter = 0;
        /// <summary>
        /// Replaced with a new source each time a fresh location fix is requested.
        /// </summary>
        System.Threading.CancellationTokenSource cts;

        #endregion

        protected override int LayoutResource => Resource.Layout.activity_login_social;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.progress_bar_holder);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Xamarin.Essentials needs this activity before Geolocation is used and before
            // permission results are forwarded to it in OnRequestPermissionsResult.
            Platform.Init(this, savedInstanceState);

            // The view fields are set here once, and ToggleLoginSocialControls and the snackbar in
            // OnResume rely on them.
            GrabViews();            
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnResume()
        {
            // This runs on every resume, including the return from the permission dialog or from
            // settings, so a permission granted later starts location setup again.
            base.OnResume();

            if (PermissionsHelper.ValidatePermissionsForLocation())
            {
                //Get Location Permission is granted
                InitLocationSettings();
            }
            else
            {
                //Get Location Permission is NOT granted
                string[] requiredPermissions = {
                        Android.Manifest.Permission.AccessCoarseLocation,
                        Android.Manifest.Permission.AccessFineLocation,
                        Android.Manifest.Permission.AccessLocationExtraCommands
                    };

                // When Android asks for a rationale for any of the three permissions, the buttons
                // are disabled and an indefinite snackbar explains the need. Tapping OK requests
                // the permissions using the current counter as the request code.
                if (
                    ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.AccessCoarseLocation) ||
                    ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.AccessFineLocation) ||
                    ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.AccessLocationExtraCommands)
                   )
                {
                    ToggleLoginSocialControls(false);
                    Snackbar.Make(_coordinator_layout, "El permiso de ubicación es necesario para definir la disponibilidad de DortaVan en tu ciudad.", Snackbar.LengthIndefinite)
                      .SetAction("OK", obj => ActivityCompat.RequestPermissions(this, requiredPermissions, requestCodeCounter)).Show();
                }
                else
                {
                    // Trace without rationale: on the first resume the counter goes from 0 to 1
                    // and the dialog opens. When the dialog closes the activity resumes, and if
                    // permission is still missing the counter is 1, so it resets to 0 and the
                    // settings hint is shown instead of another request.
                    if(requestCodeCounter == 0)
                    {
                        //Request Permission
                        requestCodeCounter++;
                        ActivityCompat.RequestPermissions(this, requiredPermissions, requestCodeCounter);
                    }
                    else
                    {
                        requestCodeCounter = 0;
                        ToggleLoginSocialControls(false, "El permiso de ubicación es necesario para definir la disponibilidad de DortaVan en tu ciudad. Favor de habilitarlo en Configuración > Apps > DortaVan > Permisos > Ubicación");
                    }                    
                }
            }
        }

        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only a successful registration is passed on; cancelling registration leaves this
            // screen open.
            if (requestCode == REGISTER_REQUEST_CODE)
            {
                if (resultCode == Result.Ok)
                {
                    // Reports OK to the activity that started this one, then closes.
                    SetResult(Result.Ok);
                    Finish();
                }
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Results go to Xamarin.Essentials first so its pending permission requests complete,
            // and the base call keeps normal Android handling.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        #region Button Events

        void ButtonLogin_OnClick(object sender, EventArgs e)
        {
            // Login is started without a result, unlike registration, so returning from it never
            // closes this screen.
            StartActivity(typeof(LoginHomeActivity));
        }

        void ButtonRegistro_OnClick(object sender, EventArgs e)
        {
            StartActivityForResult(typeof(RegisterActivity), REGISTER_REQUEST_CODE);
        }

        #endregion

        #region Methods

        void GrabViews()
        {
            _btnIrLogin = FindViewById<Button>(Resource.Id.btnLoginSocialIrLogin);
            _btnIrRegistro = FindViewById<Button>(Resource.Id.btnLoginSocialIrRegistro);
            _tvLoginLocationMessage = FindViewById<TextView>(Resource.Id.tvLoginLocationMessage);
            _coordinator_layout = FindViewById<CoordinatorLayout>(Resource.Id.coordinator_layout);

            _btnIrLogin.Click += ButtonLogin_OnClick;
            _btnIrRegistro.Click += ButtonRegistro_OnClick;
        }

        /// <summary>
        /// Nothing awaits this async void method, so every exception is caught inside it. The
        /// buttons are enabled and the message is cleared up front, and they stay that way unless a
        /// later step disables them.
        /// </summary>
        async void InitLocationSettings()
        {
            try
            {
                string errorMessage = string.Empty;
                ToggleLoginSocialControls(true);

                // A fresh fix is taken when no time is stored, the stored time is an hour old or
                // older, or either coordinate is exactly zero. For example, a fix stored at 10:00
                // is reused at 10:59 and refreshed at 11:00.
                if (DortaVanApplication.Instance.lastGetLocationDate == null
                    || DortaVanApplication.Instance.lastGetLocationDate <= DateTime.Now.AddHours(-1)
                    || DortaVanApplication.Instance.lastGeoLocationLatitude == 0
                    || DortaVanApplication.Instance.lastGeoLocationLongitude == 0)
                {
                    var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                    cts = new System.Threading.CancellationTokenSource();
                    SendToast("Un momento, obteniendo ubicación...");
                    StartLoading();
                    var location = await Geolocation.GetLocationAsync(request, cts.Token);
                    if (location != null)
                    {
                        // Only a fresh fix updates the timestamp, so the cache expires one hour
                        // after the last fresh fix even if the branch below updates the
                        // coordinates.
                        DortaVanApplication.Instance.lastGetLocationDate = DateTime.Now;
                        DortaVanApplication.Instance.lastGeoLocationLatitude = location.Latitude;
                        DortaVanApplication.Instance.lastGeoLocationLongitude = location.Longitude;
                    }
                    else
                    {
                        errorMessage = "No pudimos obtener tu ubicación actual, favor de intentar usar la aplicación más tarde.";
                    }
                }
                else
                {
                    // Within the hour, the platform's last known position replaces the cached
                    // coordinates when it is available; when it is null the cached values stay.
                    var location = await Geolocation.GetLastKnownLocationAsync();
                    if (location != null)
                    {
                        DortaVanApplication.Instance.lastGeoLocationLatitude = location.Latitude;
                        DortaVanApplication.Instance.lastGeoLocationLongitude = location.Longitude;
                    }
                }

                // A zero coordinate counts as no location. Failing here is only possible after a
                // null fresh fix, which sets the message shown below.
                if (DortaVanApplication.Instance.lastGeoLocationLatitude != 0 && DortaVanApplication.Instance.lastGeoLocationLongitude != 0)
                {
                    SetUrl();
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        ToggleLoginSocialControls(false, errorMessage);
                    }
                }
                // SetUrl runs synchronously, so loading stops after any city lookup has finished.
                StopLoading(true);
            }
            catch (Exception)
            {
                // Any exception, including a timeout or cancellation of the location request,
                // disables the buttons with the generic location message.
                StopLoading(true);
                ToggleLoginSocialControls(false, "No pudimos obtener tu ubicación actual, favor de intentar usar la aplicación más tarde.");
            }
        }

        /// <summary>
        /// Only one error message is kept, and it is applied once at the end, so any failing branch
        /// leaves both buttons disabled with red text.
        /// </summary>
        void SetUrl()
        {
            string errorMessage = string.Empty;
            try
            {
                // Asks for at most one address for the cached coordinates, using a Spanish, Mexico
                // locale.
                Geocoder geoCoder = new Geocoder(this, new Locale("es", "MX"));
                var addresses = geoCoder.GetFromLocation(DortaVanApplication.Instance.lastGeoLocationLatitude, DortaVanApplication.Instance.lastGeoLocationLongitude, 1);

                if (addresses == null || addresses.Count == 0)
                {
                    errorMessage = "No pudimos obtener tu ubicación actual, favor de intentar usar la aplicación más tarde.";
                }
                else
                {
                    string cityId = string.Empty;

                    if (string.IsNullOrWhiteSpace(cityId))
                    {
                        // Takes the first non-empty postal code, or an empty string when none has
                        // one.
                        var postalCode = addresses.Select(c => c.PostalCode).Where(c => !string.IsNullOrEmpty(c)).FirstOrDefault() ?? string.Empty;

                        try
                        {
                            // An empty or non-numeric code makes Convert.ToInt32 throw. The inner
                            // catch then leaves cityId empty, which leads to the not-available
                            // message.
                            var postCodeNumber = Convert.ToInt32(postalCode);
                            // Ranges are tested in order, and the Tecate range lies inside the
                            // Mexicali range, so it must be tested first. For example, 21450 gives
                            // TECATE, 21600 gives MEXICALI and 22800 gives ENSENADA, while a gap
                            // such as 22680 gives no city.
                            if (postCodeNumber >= 21400 && postCodeNumber <= 21573)
                            {
                                cityId = "TECATE";
                            }
                            else if (postCodeNumber >= 21000 && postCodeNumber <= 21980)
                            {
                                cityId = "MEXICALI";
                            }
                            else if (postCodeNumber >= 22000 && postCodeNumber <= 22667)
                            {
                                cityId = "TIJUANA";
                            }
                            else if (postCodeNumber >= 22700 && postCodeNumber <= 22746)
                            {
                                cityId = "ROSARITO";
                            }
                            else if (postCodeNumber >= 22750 && postCodeNumber <= 22909)
                            {
                                cityId = "ENSENADA";
                            }
                            else if (postCodeNumber >= 22910 && postCodeNumber <= 22997)
                            {
                                cityId = "SAN QUINTIN";
                            }
                        }
                        catch (Exception) { }
                    }

                    if (!string.IsNullOrWhiteSpace(cityId))
                    {
                        // Only these two cases set a URL number, apply it to the API
                        // configuration, save it to preferences and show the city name in black.
                        // Other recognised cities reach the default case and get a message naming
                        // the city.
                        switch (cityId.ToUpper())
                        {
                            case "MEXICALI":
                                DortaVanApiConfig.SetUrlAPI(1);
                                PreferencesHelper.SetSavedUrlNumber(1);
                                ToggleLoginSocialControls(true, cityId.ToUpper(), true);
                                break;
                            case "TIJUANA":
                                DortaVanApiConfig.SetUrlAPI(2);
                                PreferencesHelper.SetSavedUrlNumber(2);
                                ToggleLoginSocialControls(true, cityId.ToUpper(), true);
                                break;
                            default:
                                errorMessage = "DortaVan actualmente no funciona en tu ciudad. (" + cityId.ToUpper() + ")";
                                break;
                        }
                    }
                    else
                    {
                        // Reached when the postal code is missing, unparsable or outside every
                        // range, so the parentheses are empty.
                        errorMessage = "DortaVan actualmente no funciona en tu ciudad. (" + (cityId?.ToUpper() ?? "") + ")";
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the geocoder or from the configuration calls gives the
                // generic location message.
                errorMessage = "No pudimos obtener tu ubicación actual, favor de intentar usar la aplicación más tarde.";
            }

            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                ToggleLoginSocialControls(false, errorMessage);
            }
        }

        /// <summary>
        /// Enables or disables both buttons together and replaces the message, clearing it when
        /// null. Only isInfoMessage true gives black text; null or false gives red.
        /// </summary>
        void ToggleLoginSocialControls(bool value, string message = null, bool? isInfoMessage = null)
        {
            _btnIrLogin.Enabled = _btnIrRegistro.Enabled = value;
            _tvLoginLocationMessage.Text = message ?? string.Empty;

            if (isInfoMessage == true)
                _tvLoginLocationMessage.SetTextColor(Android.Graphics.Color.Black);
            else
                _tvLoginLocationMessage.SetTextColor(Android.Graphics.Color.Red);
        }

        #endregion
    }
}
