/*
 * Shows one past trip: its start and end addresses, driver, vehicle, distance, costs, times and
 * driver photo, plus start and end markers and a driving route on a Google map. OnCreate
 * subscribes to the ServicioViewModel singleton's detail event, reads the trip id from the Intent
 * and requests the detail. The event handler fills the views from historialServicioDetalle, which
 * the map and route code also read. Map readiness and detail arrival can come in either order, and
 * the detalleCargado flag lets whichever comes second call drawMarkers, which then fetches a route
 * from the Directions API and decodes its polyline. When an end point exists, it is
 * reverse-geocoded by AddressResolverIntentService, and the reply comes back through
 * OnReceiveResult and the one-shot OnLocationDestinyUpdated handler, which replaces the
 * destination text and ends the loading overlay.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using FFImageLoading.Work;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Java.Util;
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Google;
using DortaVan.PCL.Models.Location;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.Util;
using DortaVanCliente.Droid.Util.Location;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using static DortaVanCliente.Droid.Util.Location.DetachableResultReceiver;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace DortaVanCliente.Droid.MisViajes.Detalle
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class MisViajesDetalleActivity : BaseActivity, IOnMapReadyCallback, IReceiver
    {
        /// <summary>
        /// Intent extra keys. MisViajesActivity puts the trip id as an int and the make and model
        /// as strings under these names, and TrySetIntentParameters reads them back.
        /// </summary>
        public const string ExtraIntentServicioId = "ExtraIntentServicioId";
        public const string ExtraIntentVehiculoMarca = "ExtraIntentVehiculoMarca";
        public const string ExtraIntentVehiculoModelo = "ExtraIntentVehiculoModelo";

        #region VIEWS

        /// <summary>
        /// Found once in GrabViews and written only by the detail and address handlers, so those
        /// handlers depend on GrabViews having run first.
        /// </summary>
        TextView _tvDireccionInicio,
            _tvDireccionDestino,
            _tvConductorNombre,
            _tvConductorTelefono,
            _tvVehiculoMarcaModelo,
            _tvVehiculoPlacas,
            _tvServicioKmRecorridos,
            _tvServicioCosto,
            _tvTiempoReal,
            _tvCostoReal,
            _tvTiempoExcedente,
            _tvCostoExcedente,
            _tvFechaServicio,
            _tvHorasServicio;

        ImageViewAsync _ivaConductor;

        #endregion

        /// <summary>
        /// Read from the Intent. It is 0 when the extra is absent, and that 0 is still sent to the
        /// view model as "0".
        /// </summary>
        int servicioId;
        string vehiculoMarca,
                vehiculoModelo,
                vehiculoPlacas;

        #region MAP

        /// <summary>
        /// Null until OnMapReady. drawMarkers and the route drawing dereference it, which is why
        /// they run only once it is set.
        /// </summary>
        GoogleMap _googleMap;
        /// <summary>
        /// Set when the detail has arrived, so OnMapReady draws it if the map comes later.
        /// </summary>
        bool detalleCargado;
        /// <summary>
        /// Template with four placeholders for the origin and destination latitude and longitude.
        /// OnCreate appends the API key once per instance, so the URL is complete only after
        /// OnCreate.
        /// </summary>
        private string strGoogleDirectionUrl = DortaVan.PCL.Configuration.DortaVanApiConfig.UrlApiGoogle + "/directions/json?origin={0},{1}&destination={2},{3}&key=";

        #endregion

        /// <summary>
        /// Created in OnCreate and handed to the address service in ParseDireccionFromUbicacion;
        /// OnResume attaches this activity as its receiver.
        /// </summary>
        DetachableResultReceiver _resultReceiver;

        /// <summary>
        /// Holds a client only while FnHttpRequest runs; its finally block disposes it and clears
        /// the field.
        /// </summary>
        WebClient webclient;

        protected override int LayoutResource => Resource.Layout.activity_mis_viajes_detalle;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.frameProgressBarHolder);

        /// <summary>
        /// Raised once per address reply by OnReceiveResult. The detail handler subscribes before
        /// each lookup, and OnReceiveResult unsubscribes right after raising it.
        /// </summary>
        public event EventHandler<BaseEventArgs> OnLocationDestinyUpdated;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // GetString is an instance method, which a field initializer cannot call, so the key
            // is appended here.
            strGoogleDirectionUrl += GetString(Resource.String.maps_google_api_key);

            // The parameterless Handler binds to the looper of the thread running OnCreate, the UI
            // thread.
            _resultReceiver = new DetachableResultReceiver(new Android.OS.Handler());

            // The overlay stays up until the detail handler or the address reply calls
            // StopLoading.
            StartLoading();

            // Attached from creation to destruction, so a reply that arrives while the screen is
            // paused is still shown.
            ServicioViewModel.Instance.OnFinishLoadingHistorialServicioDetalle += Instance_OnFinishLoadingHistorialServicioDetalle;

            // GrabViews both finds the views and starts the request, so it must follow the
            // subscription above. Otherwise the finish event could fire with no handler attached.
            GrabViews();

            // The map comes back asynchronously through OnMapReady, possibly before or after the
            // detail.
            InitMap();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Detaching from the singleton stops it from holding this destroyed activity and
            // writing to its views.
            ServicioViewModel.Instance.OnFinishLoadingHistorialServicioDetalle -= Instance_OnFinishLoadingHistorialServicioDetalle;
        }

        protected override void OnResume()
        {
            base.OnResume();

            ToolbarTitle = GetString(Resource.String.title_activity_mis_viajes_detalle);

            // Re-attaches this activity as the target for address results each time the screen
            // resumes.
            _resultReceiver.SetReceiver(this);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar's up button behaves like back; returning true below marks the item
                // as handled.
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    break;

                default:
                    return base.OnOptionsItemSelected(item);
            }
            return true;
        }

        #region METHODS

        private async void GrabViews()
        {
            _tvDireccionInicio = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_ubicacion_inicio);
            _tvDireccionDestino = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_ubicacion_destino);
            _tvConductorNombre = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_conductor_nombre);
            _tvConductorTelefono = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_conductor_telefono);
            _tvVehiculoMarcaModelo = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_vehiculo_marca_modelo);
            _tvVehiculoPlacas = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_vehiculo_placas);
            _tvServicioKmRecorridos = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_servicio_km_recorridos);
            _tvServicioCosto = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_servicio_costo);
            _tvFechaServicio = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_fecha_servicio);
            _tvHorasServicio = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_horas_servicio);
            _tvTiempoReal = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_servicio_tiempo);
            _tvCostoReal = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_servicio_tiempo_costo);
            _tvTiempoExcedente = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_servicio_tiempo_excedente);
            _tvCostoExcedente = FindViewById<TextView>(Resource.Id.mis_viajes_detalle_servicio_tiempo_excedente_costo);

            _ivaConductor = FindViewById<ImageViewAsync>(Resource.Id.img_detalle_conductor);

            // This must run before the request below, which sends servicioId.
            TrySetIntentParameters();

            // The result arrives through OnFinishLoadingHistorialServicioDetalle rather than as a
            // value from this await.
            await ServicioViewModel.Instance.ClienteObtenerHistorialServicioDetalle(servicioId.ToString());
        }

        private void TrySetIntentParameters()
        {
            // GetIntExtra falls back to 0 when the extra is missing.
            servicioId = Intent.GetIntExtra(ExtraIntentServicioId, 0);
            vehiculoMarca = Intent.GetStringExtra(ExtraIntentVehiculoMarca);
            vehiculoModelo = Intent.GetStringExtra(ExtraIntentVehiculoModelo);
        }

        public void InitMap()
        {
            SupportMapFragment MapFragment = (SupportMapFragment)SupportFragmentManager.FindFragmentById(Resource.Id.map_fragment_mis_viajes_det);
            // GetMapAsync calls OnMapReady on this activity once the map is usable.
            MapFragment.GetMapAsync(this);
        }

        /// <summary>
        /// Places a green start marker, plus a red end marker when both end coordinates are
        /// non-null, then starts the route between them. It reads both historialServicioDetalle and
        /// _googleMap, so it needs the detail and the map.
        /// </summary>
        private void drawMarkers()
        {
            LatLng latLngInicio = new LatLng(ServicioViewModel.Instance.historialServicioDetalle.UbicacionLatitudInicio, ServicioViewModel.Instance.historialServicioDetalle.UbicacionLongitudInicio);
            MarkerOptions markerOptionsInicio = new MarkerOptions()
            .SetPosition(latLngInicio)
            .SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.icon_current_location_green));
            // The camera first centres on the start at zoom 13. When an end point exists, the
            // second move below leaves it centred on the end instead.
            _googleMap.MoveCamera(CameraUpdateFactory.NewLatLngZoom(latLngInicio, 13f));
            var _markerInicio = _googleMap.AddMarker(markerOptionsInicio);

            if (ServicioViewModel.Instance.historialServicioDetalle.UbicacionLatitudFin != null &&
                ServicioViewModel.Instance.historialServicioDetalle.UbicacionLongitudFin != null)
            {
                // The casts rely on the null check above, while the start coordinates are used
                // directly.
                LatLng latLngFin = new LatLng((double)ServicioViewModel.Instance.historialServicioDetalle.UbicacionLatitudFin, (double)ServicioViewModel.Instance.historialServicioDetalle.UbicacionLongitudFin);
                MarkerOptions markerOptionsFin = new MarkerOptions()
                    .SetPosition(latLngFin)
                    .SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.icon_current_location_red));
                _googleMap.MoveCamera(CameraUpdateFactory.NewLatLngZoom(latLngFin, 13f));
                var _markerFin = _googleMap.AddMarker(markerOptionsFin);

                // Started without waiting: drawMarkers returns at once, and the route appears when
                // the request finishes.
                drawRouteAsync(_markerInicio, _markerFin);
            }
        }

        private async Task drawRouteAsync(Marker _markerInicio, Marker _markerFin)
        {
            PolylineOptions polylineoption;
            //Paso 1 : Crear una URL para las rutas de Google.
            if (_markerInicio != null && _markerFin != null)
            {
                // InvariantCulture keeps '.' as the decimal separator. A start of 19.43, -99.13
                // therefore formats as origin=19.43,-99.13, even on a phone whose culture writes
                // 19,43, which would put an extra comma into the coordinate pair.
                string urlHttpRequestDirectioDrive = string.Format(System.Globalization.CultureInfo.InvariantCulture, strGoogleDirectionUrl,
                    ServicioViewModel.Instance.historialServicioDetalle.UbicacionLatitudInicio,
                    ServicioViewModel.Instance.historialServicioDetalle.UbicacionLongitudInicio,
                    ServicioViewModel.Instance.historialServicioDetalle.UbicacionLatitudFin,
                    ServicioViewModel.Instance.historialServicioDetalle.UbicacionLongitudFin);

                //Paso 2: Realizar una solicitud Http Request.
                string strResult = await FnHttpRequest(urlHttpRequestDirectioDrive);
                // FnHttpRequest returns the literal "Exception" for any failed download, so this
                // test skips drawing when the request failed.
                if (strResult != "Exception")
                {
                    // Any exception here, from deserialization, a missing field or decoding, is
                    // written to the console, and no line is drawn.
                    try
                    {
                        //Paso 3: Deserializar el JSON a CLASES C #
                        GoogleDirectionClass googleDirectionClass = JsonConvert.DeserializeObject<GoogleDirectionClass>(strResult);

                        // Only the first route is drawn; an empty routes list draws nothing.
                        if (googleDirectionClass.routes.Count > 0)
                        { //ROUTE 1
                            string EncodedStringPath = googleDirectionClass.routes[0].overview_polyline.points;

                            List<Location> DecodedListPath = FnDecodePolylinePoints(EncodedStringPath);

                            LatLng[] latlngArray = new LatLng[DecodedListPath.Count];

                            int rsindex = 0;
                            foreach (Location location in DecodedListPath)
                            {
                                latlngArray[rsindex++] = new LatLng(location.lat, location.lng); //Convertir a IList<LatLng>
                            }

                            polylineoption = new PolylineOptions();
                            polylineoption.InvokeColor(GetColor(Resource.Color.material_blue_500));
                            polylineoption.InvokeWidth(4);
                            polylineoption.Geodesic(true);
                            polylineoption.Add(latlngArray);

                            // Map objects must be changed on the UI thread, and RunOnUiThread runs
                            // AddPolyline there whatever thread the await resumed on.
                            RunOnUiThread(() =>
                            {
                                //Paso 4: Dibujar las rutas Cambio de ubicación Actual a inicio.
                                var PolylineObj = _googleMap.AddPolyline(polylineoption);
                            });
                        }
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine(e);
                    }
                }
            }
        }

        #region AddressResolver

        /// <summary>
        /// Asks AddressResolverIntentService to turn a coordinate into an address. The receiver
        /// passed as an extra is how the reply reaches OnReceiveResult.
        /// </summary>
        private void ParseDireccionFromUbicacion(Point location)
        {
            var intent = new Intent(this, typeof(AddressResolverIntentService));
            intent.PutExtra("com.dortavan.cliente.RECEIVER", _resultReceiver);
            intent.PutExtra("com.dortavan.cliente.Latitude_DATA_EXTRA", location.Latitude);
            intent.PutExtra("com.dortavan.cliente.Longitude_DATA_EXTRA", location.Longitude);
            StartService(intent);
        }

        #endregion

        /// <summary>
        /// Stores the map and draws at once only if the detail has already arrived; otherwise the
        /// detail handler draws. Whichever of the two comes second triggers drawMarkers.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            _googleMap = googleMap;

            if (detalleCargado)
                drawMarkers();
        }

        /// <summary>
        /// Decodes Google's encoded polyline format. Each character minus 63 gives 5 data bits, and
        /// bit 32 marks that more chunks follow. Chunks are joined low bits first, and each value
        /// is a zigzag-coded delta from the previous point. Returns null for null or empty input.
        /// </summary>
        private List<Location> FnDecodePolylinePoints(string encodedPoints)
        {
            if (string.IsNullOrEmpty(encodedPoints))
                return null;

            var poly = new List<Location>();
            char[] polylinechars = encodedPoints.ToCharArray();
            int index = 0;

            int currentLat = 0;
            int currentLng = 0;
            int next5bits;

            try
            {
                while (index < polylinechars.Length)
                {
                    // calculate next latitude
                    int sum = 0;
                    int shifter = 0;
                    do
                    {
                        next5bits = polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length); //Esto lo agregue: index < polylinechars.Length

                    // A latitude with no longitude after it ends decoding, and that trailing value
                    // is dropped.
                    if (index >= polylinechars.Length)
                        break;

                    // Zigzag decoding makes odd sums negative: a sum of 3 gives ~1 = -2, and a sum
                    // of 4 gives 2. The result is added to the running latitude because each point
                    // stores a delta.
                    currentLat += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);

                    // calculate next longitude
                    sum = 0;
                    shifter = 0;
                    do
                    {
                        next5bits = polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);//Esto lo agregue: index < polylinechars.Length

                    // Stops only when the input ran out mid-value, meaning the last chunk still
                    // had its continuation bit. A longitude ending exactly at the end of the
                    // string is kept.
                    if (index >= polylinechars.Length && next5bits >= 32)
                        break;

                    currentLng += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);

                    Location p = new Location();
                    // Values are in units of 1e-5 degrees, so a running total of 1943000 becomes
                    // 19.43.
                    p.lat = Convert.ToDouble(currentLat) / 100000.0;
                    p.lng = Convert.ToDouble(currentLng) / 100000.0;

                    poly.Add(p);
                }
            }
            catch
            {
                // Any exception stops decoding and shows a short toast, and the points decoded so
                // far are still returned.
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, "Please wait...", ToastLength.Short).Show();
                });
            }

            return poly;
        }

        /// <summary>
        /// Downloads the URL as a string, or returns the literal "Exception" when the download
        /// throws.
        /// </summary>
        private async Task<string> FnHttpRequest(string strUri)
        {
            // A new client is created for each call and kept in the field only for the lifetime of
            // the request.
            webclient = new WebClient();
            try
            {
                var strBuffer = await webclient.DownloadStringTaskAsync(new System.Uri(strUri));
                return strBuffer;
            }
            catch
            {
                return "Exception";
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
        }

        /// <summary>
        /// Runs when the view model finishes loading the detail. On success it fills the text views
        /// and photo, marks the detail as loaded, draws the map if it is ready, and then either
        /// starts the destination address lookup or ends loading. On failure it ends loading and
        /// toasts the message.
        /// </summary>
        private void Instance_OnFinishLoadingHistorialServicioDetalle(object sender, BaseEventArgs e)
        {
            if (e.Success)
            {
                string vehiculoMarcaModelo = ServicioViewModel.Instance.historialServicioDetalle.VehiculoMarca + ", " + ServicioViewModel.Instance.historialServicioDetalle.VehiculoModelo;

                _tvDireccionInicio.Text = ServicioViewModel.Instance.historialServicioDetalle.UbicacionInicio;
                _tvDireccionDestino.Text = ServicioViewModel.Instance.historialServicioDetalle.UbicacionFin;
                _tvConductorNombre.Text = ServicioViewModel.Instance.historialServicioDetalle.Nombre;
                _tvConductorTelefono.Text = ServicioViewModel.Instance.historialServicioDetalle.TelefonoConductor;
                _tvVehiculoMarcaModelo.Text = vehiculoMarcaModelo;
                _tvVehiculoPlacas.Text = ServicioViewModel.Instance.historialServicioDetalle.VehiculoPlacas;
                _tvServicioKmRecorridos.Text = ServicioViewModel.Instance.historialServicioDetalle.Kilometros.ToString() + " KM";
                _tvServicioCosto.Text = "$" + ServicioViewModel.Instance.historialServicioDetalle.CostoTotal.ToString();

                _tvTiempoReal.Text = $"Cobro tiempo real ({ServicioViewModel.Instance.historialServicioDetalle.TiempoReal})";
                _tvCostoReal.Text = ServicioViewModel.Instance.historialServicioDetalle.CostoReal.ToString();
                _tvTiempoExcedente.Text = $"Cobro tiempo excedente ({ServicioViewModel.Instance.historialServicioDetalle.TiempoExcedente})";
                _tvCostoExcedente.Text = ServicioViewModel.Instance.historialServicioDetalle.CostoExcedente.ToString();


                _tvFechaServicio.Text = $"Fecha servicio: {ServicioViewModel.Instance.historialServicioDetalle.Fecha}";
                _tvHorasServicio.Text = $"Hora inició y terminó: {ServicioViewModel.Instance.historialServicioDetalle.HoraIniFin}";

                var fotoConductor = ServicioViewModel.Instance.historialServicioDetalle.Foto;
                try
                {
                    // A value starting with "http" is loaded as a URL, and anything else is
                    // treated as base64 PNG data behind a data: prefix. Both are downsampled to
                    // 100 dip and cropped to a circle.
                    if (fotoConductor.StartsWith("http"))
                    {
                        ImageService.Instance
                                         .LoadUrl(ServicioViewModel.Instance.historialServicioDetalle.Foto)
                                         .DownSampleInDip(100)
                                         .Transform(new CircleTransformation())
                                         .Into(_ivaConductor);
                    }
                    else
                    {
                        ImageService.Instance
                                     .LoadBase64String("data:image/png;base64," + ServicioViewModel.Instance.historialServicioDetalle.Foto)
                                     .DownSampleInDip(100)
                                     .Transform(new CircleTransformation())
                                     .Into(_ivaConductor);
                    }
                }
                catch (Exception)
                { }

                // The fields are filled first, so the text shows even if drawing the map throws.
                // With no map yet, OnMapReady draws the markers when it arrives.
                detalleCargado = true;
                if (_googleMap != null)
                    drawMarkers();

                // With an end point, loading stays up until the resolved address arrives; without
                // one, it ends here.
                if (ServicioViewModel.Instance.historialServicioDetalle.UbicacionLatitudFin != null &&
                ServicioViewModel.Instance.historialServicioDetalle.UbicacionLongitudFin != null)
                {
                    Point point = new Point()
                    {
                        Latitude = (double)ServicioViewModel.Instance.historialServicioDetalle.UbicacionLatitudFin,
                        Longitude = (double)ServicioViewModel.Instance.historialServicioDetalle.UbicacionLongitudFin,
                    };

                    // Subscribed before the request so the reply finds the handler;
                    // OnReceiveResult removes it after one use.
                    OnLocationDestinyUpdated += MisViajesDetalles_OnLocationDestinyUpdated;
                    ParseDireccionFromUbicacion(point);
                }
                else
                {
                    StopLoading(true);
                }
            }
            else
            {
                // On failure only the overlay is removed and the message shown; no view text is
                // changed.
                StopLoading(true);
                SendToast(e.Message);
            }
        }

        /// <summary>
        /// Ends the loading begun in OnCreate and replaces the server's destination text with the
        /// address resolved from the end coordinates.
        /// </summary>
        private void MisViajesDetalles_OnLocationDestinyUpdated(object sender, BaseEventArgs e)
        {
            StopLoading(true);

            _tvDireccionDestino.Text = e.Message;
        }

        /// <summary>
        /// Builds a one-line address from the result extras, whatever resultCode is: street number
        /// and street, then sublocality, joined by ", ". For "12", "Main St" and "Centro" the text
        /// is "12 Main St, Centro". With no street parts the pair is " ", which trims to empty and
        /// is skipped, and with no parts at all the text is "".
        /// </summary>
        public void OnReceiveResult(int resultCode, Bundle resultData)
        {
            string resultText = "";
            List<string> list = new List<string>();

            var result_sub_thoroughfare = resultData.GetString("com.dortavan.cliente.ResultSubThoroughfareExtra") + " " + resultData.GetString("com.dortavan.cliente.ResultThoroughfareExtra");
            if (!string.IsNullOrEmpty(result_sub_thoroughfare.Trim()))
            {
                list.Add(result_sub_thoroughfare);
            }

            if (!string.IsNullOrEmpty(resultData.GetString("com.dortavan.cliente.ResultSublocalityExtra")))
            {
                list.Add(resultData.GetString("com.dortavan.cliente.ResultSublocalityExtra"));
            }

            resultText = string.Join(", ", list) ?? "";

            // Only handlers attached at this moment are called, and the removal right after makes
            // each lookup a one-shot.
            OnLocationDestinyUpdated?.Invoke(this, new BaseEventArgs()
            {
                Success = true,
                Message = resultText
            });

            OnLocationDestinyUpdated -= MisViajesDetalles_OnLocationDestinyUpdated;
        }

        #endregion
    }
}
