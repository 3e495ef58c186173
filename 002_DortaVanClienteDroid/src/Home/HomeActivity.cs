/*
 * Client ride flow on a map, driven by view-model events. OnResume subscribes one handler per
 * event and registers the "MyData" receiver; OnPause undoes both and bumps _sondeo, which ends any
 * polling loop. A destination comes from Google autocomplete through the spinner or from the saved
 * addresses. Destino then gets the route's distance and time from Google Directions and asks
 * TarifaViewModel for the estimate. Requesting loads preferred drivers, Solicitar registers the
 * ride and Sondear polls for acceptance. Accepted checks and pushes reload the ride, and its
 * status id chooses the driver panel, a reset after cancelling, or the receipt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Location;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.LocalBroadcastManager.Content;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.EventArgs;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.Models.Google;
using DortaVan.PCL.Models.Servicios;
using DortaVan.PCL.ViewModels;
using DortaVan.PCL.ViewModels.Usuario;
using DortaVanCliente.Droid.ConductorPreferido;
using DortaVanCliente.Droid.Configuracion;
using DortaVanCliente.Droid.FormaPago;
using DortaVanCliente.Droid.Home.ConductorDocumento;
using DortaVanCliente.Droid.Home.ReciboTarifa;
using DortaVanCliente.Droid.Home.Scanner;
using DortaVanCliente.Droid.Home.Ubicacion;
using DortaVanCliente.Droid.Login;
using DortaVanCliente.Droid.MisViajes;
using DortaVanCliente.Droid.Soporte;
using DortaVanCliente.Droid.Util;

namespace DortaVanCliente.Droid.Home
{
    /// <summary>
    /// The map screen: picks where from and where to, shows the estimate, requests the ride, waits
    /// for a driver, follows the ride to its receipt, and holds the menu to the other screens.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeActivity : BaseActivity, IOnMapReadyCallback
    {
        #region WIDGET CLASS
        /// <summary>
        /// Mostrar switches only among the request, searching and driver panels; the menu and
        /// estimate panels are shown and hidden on their own.
        /// </summary>
        private LinearLayout _llMenu, _llSolicitud, _llEstimacion, _llBuscando, _llConductor;
        private EditText _etInicio, _etDestino;
        private Spinner _spDestino;
        private TextView _tvTarifa, _tvConductor, _tvTelefono, _tvVehiculo, _tvTiempo;
        private Button _btnScanner;
        #endregion

        /// <summary>
        /// Null until OnMapReady; Camara checks for it because the map and the location can arrive
        /// in either order.
        /// </summary>
        private GoogleMap _map;
        /// <summary>
        /// _inicio stays null until a location is found; _destino is set only by Destino.
        /// </summary>
        private LatLng _inicio, _destino;
        // The destination address as chosen; any other text in the entry is looked up again.
        private string _direccionDestino;
        // The driver's QR text the scanner returned, until it is checked.
        private string _codigoQR;
        // Each polling loop runs while this still holds the value it started with.
        private int _sondeo;
        /// <summary>
        /// Created once in OnCreate, so OnResume and OnPause register and unregister the same
        /// instance.
        /// </summary>
        private MyDataReceiver _receiver;
        /// <summary>
        /// Bound to the view model's document list and released in OnDestroy.
        /// </summary>
        private ConductorDocumentoAdapter _documentosAdapter;

        protected override int LayoutResource => Resource.Layout.activity_home;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.progressBarHolder);

        #region Override
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _receiver = new MyDataReceiver(this);
            // Views must exist before OnResume, which may write the start address and show panels.
            GrabViews();
            ((SupportMapFragment)SupportFragmentManager.FindFragmentById(Resource.Id.map_fragment_home)).GetMapAsync(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Each subscription here has a matching removal in OnPause, so the singleton view
            // models never hold a hidden screen.
            GoogleViewModel.Instance.OnObtenerDireccionesgoogleFinished += Instance_OnObtenerDireccionesgoogleFinished;
            GoogleViewModel.Instance.OnObtenerDireccionDetalleGoogleFinished += Instance_OnObtenerDireccionDetalleGoogleFinished;
            UbicacionViewModel.Instance.OnFinishLoadingDirecciones += Instance_OnFinishLoadingDirecciones;
            TarifaViewModel.Instance.OnFinishObtenerTarifaEstimadaServicio += Instance_OnFinishObtenerTarifaEstimadaServicio;
            TarifaViewModel.Instance.OnFinishObtenerTarifaServicio += Instance_OnFinishObtenerTarifaServicio;
            ConductorViewModel.Instance.OnFinishLoadingConductoresPreferidosTiempo += Instance_OnFinishLoadingConductoresPreferidosTiempo;
            ServicioViewModel.Instance.OnFinishInsertingServicio += Instance_OnFinishInsertingServicio;
            ServicioViewModel.Instance.OnFinishCheckingEstatusServicio += Instance_OnFinishCheckingEstatusServicio;
            ServicioViewModel.Instance.OnFinishLoadingServicioEnCurso += Instance_OnFinishLoadingServicioEnCurso;
            ServicioViewModel.Instance.OnFinishValidatingQRConductor += Instance_OnFinishValidatingQRConductor;
            ServicioViewModel.Instance.OnFinishCancelingServicio += Instance_OnFinishCancelingServicio;
            // Both cancel events share one handler, which decides by IsServicioCancelado rather
            // than by the event's result.
            ServicioViewModel.Instance.OnFinishCancelingServicioActual += Instance_OnFinishCancelingServicio;
            // Pushes arrive only while the screen is in front, since OnPause unregisters the
            // receiver.
            LocalBroadcastManager.GetInstance(this).RegisterReceiver(_receiver, new IntentFilter("MyData"));

            // Tried again on each resume until a start exists, for example after location
            // permission was refused the first time.
            if (_inicio == null)
                UbicacionActual();
            if (!string.IsNullOrEmpty(_codigoQR))
            {
                // Sends the scanned text with the current ride's service and driver ids; the
                // answer goes to Instance_OnFinishValidatingQRConductor.
                StartLoading();
                var servicio = ServicioViewModel.Instance.servicioActual;
                ServicioViewModel.Instance.ClienteValidarConductorQR(_codigoQR, servicio.servicioId.ToString(), servicio.conductorId.ToString());
                // Cleared so a later resume does not send the same code again.
                _codigoQR = null;
            }
            // A ride may have moved on while another screen was in front.
            if (ServicioViewModel.Instance.servicioActual != null)
                Sondear();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Ends any running Sondear loop; OnResume starts a fresh one if a ride is still
            // current.
            _sondeo++;
            GoogleViewModel.Instance.OnObtenerDireccionesgoogleFinished -= Instance_OnObtenerDireccionesgoogleFinished;
            GoogleViewModel.Instance.OnObtenerDireccionDetalleGoogleFinished -= Instance_OnObtenerDireccionDetalleGoogleFinished;
            UbicacionViewModel.Instance.OnFinishLoadingDirecciones -= Instance_OnFinishLoadingDirecciones;
            TarifaViewModel.Instance.OnFinishObtenerTarifaEstimadaServicio -= Instance_OnFinishObtenerTarifaEstimadaServicio;
            TarifaViewModel.Instance.OnFinishObtenerTarifaServicio -= Instance_OnFinishObtenerTarifaServicio;
            ConductorViewModel.Instance.OnFinishLoadingConductoresPreferidosTiempo -= Instance_OnFinishLoadingConductoresPreferidosTiempo;
            ServicioViewModel.Instance.OnFinishInsertingServicio -= Instance_OnFinishInsertingServicio;
            ServicioViewModel.Instance.OnFinishCheckingEstatusServicio -= Instance_OnFinishCheckingEstatusServicio;
            ServicioViewModel.Instance.OnFinishLoadingServicioEnCurso -= Instance_OnFinishLoadingServicioEnCurso;
            ServicioViewModel.Instance.OnFinishValidatingQRConductor -= Instance_OnFinishValidatingQRConductor;
            ServicioViewModel.Instance.OnFinishCancelingServicio -= Instance_OnFinishCancelingServicio;
            ServicioViewModel.Instance.OnFinishCancelingServicioActual -= Instance_OnFinishCancelingServicio;
            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(_receiver);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The adapter is released only when the activity is destroyed, not on pause.
            _documentosAdapter.Release();
        }

        /// <summary>
        /// The toolbar button opens and closes the menu.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId != Android.Resource.Id.Home)
                return base.OnOptionsItemSelected(item);
            // The menu toggles between shown and gone.
            _llMenu.Visibility = _llMenu.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            return true;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Checked in OnResume, once the screen listens for the answer. Up in the scanner also
            // returns Ok, with an empty text.
            if (requestCode == ScannerConductorSeguridadActivity.ScannerRequest && resultCode == Result.Ok)
                _codigoQR = data?.GetStringExtra("contentQR");
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // 668 is the request code ButtonScanner_Click passes when it asks for permissions.
            if (requestCode != 668)
                return;
            if (grantResults.All(c => c == Permission.Granted))
                StartActivityForResult(typeof(ScannerConductorSeguridadActivity), ScannerConductorSeguridadActivity.ScannerRequest);
            else
                SendToast(GetString(Resource.String.aviso_scanner_qr_no_permiso));
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            // Camara runs here as well as after the location fix, so whichever of the two comes
            // second moves the camera.
            _map = googleMap;
            Camara();
        }
        #endregion

        #region Methods
        private void GrabViews()
        {
            _llMenu = FindViewById<LinearLayout>(Resource.Id.llMenu);
            _llSolicitud = FindViewById<LinearLayout>(Resource.Id.llSolicitud);
            _llEstimacion = FindViewById<LinearLayout>(Resource.Id.llEstimacion);
            _llBuscando = FindViewById<LinearLayout>(Resource.Id.llBuscando);
            _llConductor = FindViewById<LinearLayout>(Resource.Id.llConductor);
            _etInicio = FindViewById<EditText>(Resource.Id.etDireccionInicio);
            _etDestino = FindViewById<EditText>(Resource.Id.etDireccionDestino);
            _spDestino = FindViewById<Spinner>(Resource.Id.spDestino);
            _tvTarifa = FindViewById<TextView>(Resource.Id.tvTarifaEstimada);
            _tvConductor = FindViewById<TextView>(Resource.Id.tv_nombreConductor);
            _tvTelefono = FindViewById<TextView>(Resource.Id.tv_telefonoConductor);
            _tvVehiculo = FindViewById<TextView>(Resource.Id.tvVehiculo);
            _tvTiempo = FindViewById<TextView>(Resource.Id.tv_tiempoLlegada);
            _btnScanner = FindViewById<Button>(Resource.Id.btnScanner);
            // The adapter shows ConductorViewModel's documentoConductor list directly.
            _documentosAdapter = new ConductorDocumentoAdapter(this, ConductorViewModel.Instance.documentoConductor);
            FindViewById<RecyclerView>(Resource.Id.rvDocumentos).SetAdapter(_documentosAdapter);

            // All six menu buttons share Menu_Click, which tells them apart by view id.
            foreach (var id in new[] { Resource.Id.btnMenuMisViajes, Resource.Id.btnMenuFormasPago, Resource.Id.btnMenuConductorPreferido,
                Resource.Id.btnMenuConfiguracion, Resource.Id.btnMenuTerminos, Resource.Id.btnMenuCerrarSesion })
                FindViewById<Button>(id).Click += Menu_Click;
            _etDestino.AfterTextChanged += EditTextDestino_AfterTextChanged;
            _spDestino.ItemSelected += SpinnerDestino_ItemSelected;
            FindViewById<Button>(Resource.Id.btnMisUbicaciones).Click += ButtonMisUbicaciones_Click;
            FindViewById<Button>(Resource.Id.btnSolicitar).Click += ButtonSolicitar_Click;
            FindViewById<Button>(Resource.Id.btnCancelarSolicitud).Click += ButtonCancelarSolicitud_Click;
            FindViewById<Button>(Resource.Id.btnCancelarServicio).Click += ButtonCancelarServicio_Click;
            _btnScanner.Click += ButtonScanner_Click;
        }

        /// <summary>
        /// The start is the phone's position; its address fills the start entry.
        /// </summary>
        private async void UbicacionActual()
        {
            // Without permission no start is set, so _inicio stays null and OnResume tries again.
            if (!PermissionsHelper.ValidatePermissionsForLocation())
                return;
            // The last known location can be null when the device has no fix yet; then nothing
            // changes.
            var ubicacion = await LocationServices.GetFusedLocationProviderClient(this).GetLastLocationAsync();
            if (ubicacion == null)
                return;
            _inicio = new LatLng(ubicacion.Latitude, ubicacion.Longitude);
            Camara();
            // Asks for one address in Spanish (Mexico); an empty result leaves the start entry
            // without text.
            var direccion = new Geocoder(this, new Java.Util.Locale("es", "MX")).GetFromLocation(ubicacion.Latitude, ubicacion.Longitude, 1);
            _etInicio.Text = direccion.FirstOrDefault()?.GetAddressLine(0);
        }

        private void Camara()
        {
            // Both the map and a start are required; the camera centres on the start at zoom 15.
            if (_map != null && _inicio != null)
                _map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(_inicio, 15f));
        }

        /// <summary>
        /// Takes the chosen destination and asks for the estimate from the route's distance and time.
        /// </summary>
        private async void Destino(string direccion, double latitud, double longitud)
        {
            // Set before the entry's text on purpose: EditTextDestino_AfterTextChanged then finds
            // the text equal to the chosen address and does not search again.
            _direccionDestino = direccion;
            _etDestino.Text = direccion;
            _destino = new LatLng(latitud, longitud);
            // Any earlier estimate is hidden until the new one arrives.
            _llEstimacion.Visibility = ViewStates.Gone;
            StartLoading();
            try
            {
                // Invariant formatting keeps a '.' as the decimal separator in the coordinates
                // whatever the device culture. A missing start (_inicio null), a failed request or
                // a reply with no routes throws and lands in the catch below.
                var url = FormattableString.Invariant($"{DortaVanApiConfig.UrlApiGoogle}/directions/json?origin={_inicio.Latitude},{_inicio.Longitude}&destination={latitud},{longitud}&key=")
                    + GetString(Resource.String.maps_google_api_key);
                // A client for this one call, disposed when the method ends.
                using var http = new HttpClient();
                // Only the first route's first leg is used.
                var ruta = JsonConvert.DeserializeObject<GoogleDirectionClass>(await http.GetStringAsync(url)).routes[0].legs[0];
                // Metres become km and seconds minutes, e.g. 12345 m and 900 s are sent as
                // "12.345" and "15". On success the estimate handler stops the loading.
                await TarifaViewModel.Instance.ClienteObtenerTarifaEstimadaServicio(Numero(ruta.distance.value / 1000), Numero(ruta.duration.value / 60), "1");
            }
            catch (Exception)
            {
                // Also catches a failure of the awaited estimate call, so loading always stops on
                // an error.
                StopLoading(true);
                SendToast("No se pudo calcular la ruta.");
            }
        }

        private async void Solicitar(int conductorId)
        {
            StartLoading();
            // The reply goes to Instance_OnFinishInsertingServicio.
            await ServicioViewModel.Instance.ClienteRegistrarServicio(new SolicitudServicio
            {
                direccionInicio = _etInicio.Text,
                direccionFin = _direccionDestino,
                choferId = conductorId > 0 ? conductorId.ToString() : null,
                tipoVehiculoId = "1",
                costoEstimado = Numero(TarifaViewModel.Instance.tarifaEstimada),
                latitudUbicacionInicio = Numero(_inicio.Latitude),
                longitudUbicacionInicio = Numero(_inicio.Longitude),
                latitudUbicacionFin = Numero(_destino.Latitude),
                longitudUbicacionFin = Numero(_destino.Longitude)
            });
        }

        /// <summary>
        /// Asks whether the ride was accepted, then again every 3 seconds, until the ride is shown
        /// with its driver, ends, or the screen pauses.
        /// </summary>
        private async void Sondear()
        {
            // Each loop takes a new number and runs while _sondeo still equals it. With _sondeo at
            // 4 the loop holds 5; OnPause makes it 6, and the loop ends after its current wait. A
            // new Sondear also ends the old loop, so only one keeps asking.
            int sondeo = ++_sondeo;
            while (sondeo == _sondeo)
            {
                // servicioActual is read again on each pass; the answer goes to
                // Instance_OnFinishCheckingEstatusServicio.
                await ServicioViewModel.Instance.ClienteCheckIsServicioAceptado(ServicioViewModel.Instance.servicioActual.servicioId.ToString());
                // The check comes before the wait, so the first one is sent at once.
                await Task.Delay(3000);
            }
        }

        private void ActualizarServicio()
        {
            // Without a current ride there is nothing to reload; the reply goes to
            // Instance_OnFinishLoadingServicioEnCurso.
            if (ServicioViewModel.Instance.servicioActual != null)
                ServicioViewModel.Instance.ClienteObtenerServicioEnCurso(ServicioViewModel.Instance.servicioActual.servicioId.ToString());
        }

        private void Mostrar(View panel)
        {
            // Exactly one of the three panels is visible after each call.
            foreach (var p in new[] { _llSolicitud, _llBuscando, _llConductor })
                p.Visibility = p == panel ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Leaves the screen ready for the next ride.
        /// </summary>
        private void Reiniciar()
        {
            // Stops polling first, so no pending check can act on the cleared ride.
            _sondeo++;
            ServicioViewModel.Instance.servicioActual = null;
            // This fires AfterTextChanged: "" differs from the chosen address, so the choice is
            // dropped and the estimate and spinner are hidden, and no search runs because the text
            // is shorter than 3 characters.
            _etDestino.Text = string.Empty;
            Mostrar(_llSolicitud);
        }

        /// <summary>
        /// Invariant text such as "12.5", never "12,5", whatever the device culture.
        /// </summary>
        private static string Numero(double valor) => valor.ToString(CultureInfo.InvariantCulture);
        #endregion

        #region Events
        private void Menu_Click(object sender, EventArgs e)
        {
            // The menu closes before any navigation.
            _llMenu.Visibility = ViewStates.Gone;
            switch (((View)sender).Id)
            {
                case Resource.Id.btnMenuMisViajes:
                    StartActivity(typeof(MisViajesActivity));
                    break;
                case Resource.Id.btnMenuFormasPago:
                    // The card screen shows the list this load fills.
                    TarjetasViewModel.Instance.ObtenerTarjetas();
                    StartActivity(typeof(FormaPagoActivity));
                    break;
                case Resource.Id.btnMenuConductorPreferido:
                    StartActivity(typeof(ConductorPreferidoActivity));
                    break;
                case Resource.Id.btnMenuConfiguracion:
                    StartActivity(typeof(ConfiguracionActivity));
                    break;
                case Resource.Id.btnMenuTerminos:
                    StartActivity(typeof(TerminosCondicionesActivity));
                    break;
                case Resource.Id.btnMenuCerrarSesion:
                    // Sign-out ends the session and stores NotLogged as the saved login method.
                    // NewTask with ClearTask empties the back stack, so Back cannot return to this
                    // screen.
                    AuthViewModel.Instance.CerrarSesion();
                    PreferencesHelper.SetSavedLoginMethod(AuthMethods.NotLogged);
                    RedirectTo<LoginSocialActivity>(flags: new List<ActivityFlags> { ActivityFlags.NewTask, ActivityFlags.ClearTask });
                    break;
            }
        }

        private async void EditTextDestino_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // Covers the entry text written by Destino, which matches the chosen address.
            if (_etDestino.Text == _direccionDestino)
                return;
            // Any edit drops the chosen address until a new one is picked.
            _direccionDestino = null;
            _llEstimacion.Visibility = _spDestino.Visibility = ViewStates.Gone;
            // A search needs at least 3 characters after trimming: "Av" waits, "Ave" searches.
            if (_etDestino.Text.Trim().Length >= 3)
                await GoogleViewModel.Instance.obtenerDireccionesGoogle(_etDestino.Text.Trim());
        }

        private async void SpinnerDestino_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Loading stops in the detail handler on failure, or later on the estimate path on
            // success.
            StartLoading();
            // The position indexes the same direcciones list that the adapter was built from.
            await GoogleViewModel.Instance.obtenerDireccionDetalleGoogle(GoogleViewModel.Instance.direcciones[e.Position].descripcion);
        }

        private async void ButtonMisUbicaciones_Click(object sender, EventArgs e)
        {
            StartLoading();
            // The saved addresses come back to Instance_OnFinishLoadingDirecciones.
            await UbicacionViewModel.Instance.ClienteObtenerListaDirecciones();
        }

        private async void ButtonSolicitar_Click(object sender, EventArgs e)
        {
            StartLoading();
            // Drivers are looked up around the start point; the reply goes to
            // Instance_OnFinishLoadingConductoresPreferidosTiempo.
            await ConductorViewModel.Instance.ClienteObtenerConductorPreferidoTiempo(_inicio.Latitude, _inicio.Longitude);
        }

        private async void ButtonCancelarSolicitud_Click(object sender, EventArgs e)
        {
            StartLoading();
            // Cancels a ride that is still being searched for; the shared cancel handler reads the
            // outcome.
            await ServicioViewModel.Instance.ClienteCancelarSolicitudServicio(ServicioViewModel.Instance.servicioActual.servicioId.ToString());
        }

        private void ButtonCancelarServicio_Click(object sender, EventArgs e)
        {
            // Cancelling a ride in progress needs the client's confirmation; a refusal does
            // nothing.
            SendConfirmation(GetString(Resource.String.modal_confirm_cancelar_servicio_desc), null, confirmado =>
            {
                if (!confirmado)
                    return;
                StartLoading();
                ServicioViewModel.Instance.ClienteCancelarServicio(ServicioViewModel.Instance.servicioActual.servicioId.ToString());
            });
        }

        private void ButtonScanner_Click(object sender, EventArgs e)
        {
            // With the camera permission the scanner opens; otherwise the request comes back in
            // OnRequestPermissionsResult.
            if (PermissionsHelper.ValidatePermissionsForCamera())
                StartActivityForResult(typeof(ScannerConductorSeguridadActivity), ScannerConductorSeguridadActivity.ScannerRequest);
            else
                RequestPermissions(PermissionsHelper.PermissionsToRequest.ToArray(), 668);
        }

        /// <summary>
        /// Pushes from the messaging service while this screen is in front: each one refreshes the
        /// ride, whose status then decides what shows.
        /// </summary>
        private void OnNotificacion(string notificacionId)
        {
            // Only the driver-arrived push gets a toast; every push, known or not, reloads the
            // ride.
            if (notificacionId == "LlegoChofer")
                SendToast("Tu conductor ha llegado");
            ActualizarServicio();
        }
        #endregion

        #region EventHandlers
        private void Instance_OnObtenerDireccionesgoogleFinished(object sender, GoogleDireccionEventArgs e)
        {
            // A failure shows the service's message, and a success with no places shows the
            // no-results text.
            if (!e.Success || e.IsEmpty)
            {
                SendToast(e.Success ? GetString(Resource.String.places_autocomplete_no_results_for_query) : e.Message);
                return;
            }
            // A new adapter selects its first item, which is looked up at once.
            _spDestino.Adapter = new ArrayAdapter<string>(this, Resource.Drawable.spinner_ubicacion_seleccionada, GoogleViewModel.Instance.direcciones.Select(p => p.descripcion).ToList());
            // The spinner appears only once it holds places.
            _spDestino.Visibility = ViewStates.Visible;
        }

        private void Instance_OnObtenerDireccionDetalleGoogleFinished(object sender, GoogleDireccionDetalleEventArgs e)
        {
            // On success loading keeps running, since Destino goes on to the estimate.
            if (e.Success)
                Destino(e.direccionCompleta, e.latitud, e.longitud);
            else
            {
                StopLoading(true);
                SendToast(e.Message);
            }
        }

        private void Instance_OnFinishLoadingDirecciones(object sender, BaseListEventArgs e)
        {
            // The loading started by ButtonMisUbicaciones_Click stops here on both outcomes.
            StopLoading(true);
            if (!e.Success)
            {
                SendToast(e.Message);
                return;
            }
            // On a pick the saved address becomes the destination, as if chosen from the search.
            var dialogo = new ubicacionesSelectDialogFragment();
            // Cancel comes back as an empty address.
            dialogo.DialogUbicacionClosed += (s, a) =>
            {
                if (!string.IsNullOrEmpty(a.direccion))
                    Destino(a.direccion, a.latitud, a.longitud);
            };
            dialogo.Show(SupportFragmentManager, "ubicaciones");
        }

        private void Instance_OnFinishObtenerTarifaEstimadaServicio(object sender, BaseEventArgs e)
        {
            StopLoading(true);
            if (!e.Success)
            {
                SendToast(e.Message);
                return;
            }
            // Two decimals with a '.' separator, e.g. 85.5 is shown as "$85.50".
            _tvTarifa.Text = "Tarifa estimada: $" + TarifaViewModel.Instance.tarifaEstimada.ToString("0.00", CultureInfo.InvariantCulture);
            _llEstimacion.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// With preferred drivers the client picks one, or the traditional service (-1) or any
        /// driver (0); without them the ride goes to the nearest driver.
        /// </summary>
        private void Instance_OnFinishLoadingConductoresPreferidosTiempo(object sender, BaseListEventArgs e)
        {
            // A failed lookup and a list of 0 or 1 entries both skip the dialog and send
            // Solicitar(0).
            StopLoading(true);
            if (!e.Success || ConductorViewModel.Instance.conductorPreferidoTiempo.Count < 2)
            {
                Solicitar(0);
                return;
            }
            var dialogo = new ConductorPreferidoDialogFragment();
            // The dialog's choice goes straight to Solicitar, where -1 and 0 both leave the driver
            // unset.
            dialogo.DialogConductorPreferidoClosed += (s, a) => Solicitar(a.conductorID);
            dialogo.Show(SupportFragmentManager, "conductorPreferido");
        }

        private void Instance_OnFinishInsertingServicio(object sender, BaseEventArgs e)
        {
            StopLoading(true);
            if (!e.Success)
            {
                SendToast(e.Message);
                return;
            }
            // The searching panel shows while Sondear asks every 3 seconds.
            Mostrar(_llBuscando);
            Sondear();
        }

        private void Instance_OnFinishCheckingEstatusServicio(object sender, EstatusServicioEventArgs e)
        {
            // Accepted, or cancelled or lost: the ride itself tells which.
            if (e.result || e.isError)
                ActualizarServicio();
        }

        private void Instance_OnFinishLoadingServicioEnCurso(object sender, BaseEventArgs e)
        {
            // Read before the success check; on failure the screen and polling stay as they were.
            var servicio = ServicioViewModel.Instance.servicioActual;
            if (!e.Success)
            {
                SendToast(e.Message);
                return;
            }
            // Still requested: polling goes on untouched.
            if (servicio.servicioEstatusId == (int)TipoEstatusServicio.Solicitado)
                return;
            // Any later status stops polling before the branches below act on it.
            _sondeo++;
            // Every status id numerically at or above Cancelado resets the screen, so this test
            // depends on the numeric order of TipoEstatusServicio.
            if (servicio.servicioEstatusId >= (int)TipoEstatusServicio.Cancelado)
            {
                Reiniciar();
                SendToast("El servicio fue cancelado.");
            }
            else if (servicio.servicioEstatusId == (int)TipoEstatusServicio.Terminado)
            {
                // A finished ride fetches its final fare; Instance_OnFinishObtenerTarifaServicio
                // then opens the receipt.
                StartLoading();
                TarifaViewModel.Instance.ClienteObtenerTarifaServicio(servicio.servicioId.ToString(), "False");
            }
            else
            {
                // Any other status shows the driver panel; the scanner button stays only until the
                // driver's QR has been scanned.
                _tvConductor.Text = servicio.conductorNombre;
                _tvTelefono.Text = servicio.conductorTelefono;
                _tvVehiculo.Text = $"{servicio.Marca} {servicio.Modelo}, {servicio.Placas}";
                _tvTiempo.Text = "Tiempo de llegada en: " + ServicioViewModel.Instance.tiempoEstimadoCondPuntoInicio;
                _btnScanner.Visibility = servicio.QREscaneado ? ViewStates.Gone : ViewStates.Visible;
                Mostrar(_llConductor);
            }
        }

        private void Instance_OnFinishValidatingQRConductor(object sender, BaseEventArgs e)
        {
            StopLoading(true);
            // Both the call's success and the view model's validity flag are required; otherwise
            // the event's message is shown.
            if (e.Success && ServicioViewModel.Instance.IsConductorQRValido)
            {
                _btnScanner.Visibility = ViewStates.Gone;
                SendMessage(GetString(Resource.String.modal_qr_validado_textview_descripcion), GetString(Resource.String.modal_qr_validado_textview_titulo));
            }
            else
                SendToast(e.Message);
        }

        private void Instance_OnFinishCancelingServicio(object sender, BaseEventArgs e)
        {
            StopLoading(true);
            // The outcome is read from the view model's flag, not from e.Success.
            if (ServicioViewModel.Instance.IsServicioCancelado)
            {
                Reiniciar();
                SendToast("El servicio fue cancelado.");
            }
            else
                SendToast("No se pudo cancelar el servicio.");
        }

        /// <summary>
        /// The receipt takes the rating; once it is saved the screen is ready for the next ride.
        /// </summary>
        private void Instance_OnFinishObtenerTarifaServicio(object sender, BaseEventArgs e)
        {
            StopLoading(true);
            if (!e.Success)
            {
                SendToast(e.Message);
                return;
            }
            var servicio = ServicioViewModel.Instance.servicioActual;
            // The receipt shows the ride's start and end addresses; closing it calls Reiniciar.
            var recibo = new reciboDialogFragment(servicio.direccionInicio, servicio.direccionFin);
            recibo.DialogReciboTarifaClosed += (s, a) => Reiniciar();
            recibo.Show(SupportFragmentManager, "recibo");
        }
        #endregion

        /// <summary>
        /// Receives the "MyData" broadcast the messaging service sends for each push.
        /// </summary>
        private class MyDataReceiver : BroadcastReceiver
        {
            /// <summary>
            /// Holds the activity only while the receiver is registered, between OnResume and
            /// OnPause.
            /// </summary>
            private readonly HomeActivity _home;

            public MyDataReceiver(HomeActivity home)
            {
                _home = home;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // A push without the extra passes null, which shows no toast but still reloads the
                // ride.
                _home.OnNotificacion(intent.GetStringExtra("notificacionId"));
            }
        }
    }
}
