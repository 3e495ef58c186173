/*
 * Tests the screens reached from the home screen (settings, my trips, preferred drivers and
 * payment methods) by opening each one as the drawer would. Data is seeded and rides are driven
 * through the library and the backend's driver routes. Helpers run work on the phone's UI thread
 * and fail on any crash: Ui runs one action, Lib waits out one library Task, and Child finishes a
 * started screen with a result. Rows and Seen read the rendered views back as text, in the same
 * joined form as the phone's printout. The tests run in sequence and share the view-model
 * singletons, so each test signs up a fresh client first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using DortaVan.PCL;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.Models.Servicios;
using DortaVan.PCL.ViewModels;
using DortaVan.PCL.ViewModels.Usuario;
using DortaVanCliente.Droid.Configuracion;
using DortaVanCliente.Droid.ConductorPreferido;
using DortaVanCliente.Droid.FormaPago;
using DortaVanCliente.Droid.MisViajes;
using DortaVanCliente.Droid.MisViajes.Detalle;
using DortaVanCliente.Droid.Soporte;
using Xunit;

namespace DortaVan.Tests
{
    /// <summary>The screens behind the home screen: settings, my trips, preferred drivers, payment methods.</summary>
    public class ExistingScreensTests : PhoneTest
    {
        /// <summary>A new client, with a photo unless told otherwise; no screen is opened.</summary>
        Profile SignedIn(bool photo = true) => SignedUp(photo ? Png : null);

        /// <summary>Opens the screen as the home screen's drawer does, after whatever it starts first.</summary>
        void Open<T>(Action first = null)
        {
            // The optional first action runs in the same UI pass, before the start. This lets a
            // load begin before the screen exists, as the payment test needs.
            Ui(() => { first?.Invoke(); Device.Top.StartActivity(typeof(T)); });
            Assert.Equal(typeof(T).Name, Top);
        }

        /// <summary>Plays the started screen's part: its work through the library, then finishing with the result.</summary>
        void Child(string name, Func<Task> work = null, Result result = Result.Ok)
        {
            // Fails early if the expected child screen is not the one on top. The captured
            // activity is then finished even if work changed the top.
            Assert.Equal(name, Top);
            var c = Device.Top;
            if (work != null) Lib(work);
            // Setting the result before Finish is what delivers it to the starting screen. A
            // Canceled result is passed in to test the no-change path.
            Ui(() => { c.SetResult(result); c.Finish(); });
        }

        /// <summary>Runs on the phone's UI thread until the app is idle; the app must not crash.</summary>
        void Ui(Action a)
        {
            Device.Run(a);
            // Any crash recorded so far fails the test, not only crashes raised by this action.
            Assert.Empty(Device.Crashes);
        }

        /// <summary>A library call made on the UI thread, as a screen makes it, waited for to its end.</summary>
        void Lib(Func<Task> call)
        {
            Task t = null;
            // The call is started inside a UI pass so that it begins on the UI thread, as a screen
            // would start it.
            Ui(() => t = call());
            // Asserting WaitFor's result turns a call that never completes into a test failure
            // instead of a hang.
            Assert.True(Device.WaitFor(() => t.IsCompleted));
            // An empty UI pass lets work queued back onto the UI thread after the Task finished
            // run, and checks again for crashes.
            Ui(() => { });
        }

        List<string> Rows(string list)
        {
            // Skips views that are not Visible, together with everything below them. It keeps the
            // non-empty text of TextViews and descends into children depth-first, so a row reads
            // in layout order.
            IEnumerable<string> Texts(View v) => v.Visibility != ViewStates.Visible ? Enumerable.Empty<string>()
                : (v is TextView t && t.Text != "" ? new[] { t.Text } : Enumerable.Empty<string>()).Concat(Device.Children(v).SelectMany(Texts));
            var rows = new List<string>();
            // Runs inside Device.Read, the same way the phone reads views for its printout. Each
            // row becomes one string of its texts joined by " | ".
            Device.Read(() => rows.AddRange(Device.Rows(Device.Find<RecyclerView>(list)).Select(r => string.Join(" | ", Texts(r)))));
            return rows;
        }

        /// <summary>
        /// The phone's one-line description of a view, such as its image source or map summary.
        /// </summary>
        string Seen(string id) => Device.Describe(Device.Find(id));

        string LastToast => Device.Toasts.LastOrDefault();

        /// <summary>A ride asked for through the library and driven to its end through the driver's routes.</summary>
        ServicioActual Ride(string km, string min, bool withEnd = true)
        {
            // Always has a start point; a destination is added only when withEnd is set.
            var s = new SolicitudServicio { direccionInicio = "Calz. Justo Sierra 1200", latitudUbicacionInicio = "32.63", longitudUbicacionInicio = "-115.43" };
            if (withEnd) (s.direccionFin, s.latitudUbicacionFin, s.longitudUbicacionFin) = ("Av. Reforma 550", "32.6575", "-115.479");
            var vm = new ServicioViewModel();
            // The ride is registered through the library and then read from servicioActual, which
            // supplies the id and the driver and vehicle fields that the tests compare.
            Lib(() => vm.ClienteRegistrarServicio(s));
            var r = vm.servicioActual;
            // Posts the driver's four steps in this order, each with the same kilometres and
            // minutes, and requires every reply to report success. After this the ride is
            // finished.
            foreach (var step in new[] { "aceptar", "llegar", "iniciar", "terminar" })
                Assert.Contains("\"success\":true", Backend.Post("conductor/" + step, ("servicioId", r.servicioId.ToString()), ("kilometros", km), ("minutos", min)));
            return r;
        }

        [Fact]
        public void SettingsShowTheClientAndDeleteAnAddressAfterTheConfirmation()
        {
            var p = SignedIn();
            var vm = new UbicacionViewModel();
            // Two addresses are saved before the screen opens, so the first load must list both in
            // save order.
            Lib(() => vm.ClienteGuardarDirecciones("Casa", "Calz. Justo Sierra 1200", "32.63", "-115.43"));
            Lib(() => vm.ClienteGuardarDirecciones("Trabajo", "Av. Reforma 550", "32.6575", "-115.479"));
            Open<ConfiguracionActivity>();

            Assert.Equal(new[] { "Casa | Calz. Justo Sierra 1200", "Trabajo | Av. Reforma 550" }, Rows("ubicacionesListView"));
            Assert.Equal("Ana López Ruiz", Text("txtNombreUsuario"));
            Assert.Equal(p.telefono, Text("txtTelefonoUsuario"));
            // The photo is described by the byte count of Png after decoding, which ties the shown
            // image to the uploaded one.
            Assert.EndsWith("src=base64: (" + Convert.FromBase64String(Png).Length + " bytes)", Seen("ivaUsuarioFoto"));

            Run("row ubicacionesListView 0 ivEliminarDireccion");
            Assert.Contains("¿Desea eliminar esta dirección?", Device.OpenDialog.ToString());
            // Cancelling the confirmation must leave both rows.
            Run("dialog cancel");
            Assert.Equal(2, Rows("ubicacionesListView").Count);

            Run("row ubicacionesListView 0 ivEliminarDireccion", "dialog ok");
            Assert.Equal(new[] { "Trabajo | Av. Reforma 550" }, Rows("ubicacionesListView"));
            Assert.False(Shown("spinnerCargando"));
            // A server reload confirms that the delete reached the backend and removed the first
            // address, not just its row.
            Lib(() => vm.ClienteObtenerListaDirecciones());
            Assert.Equal("Trabajo", Assert.Single(vm.clienteDirecciones).Titulo);
        }

        [Fact]
        public void AFailedLoadOrDeleteStopsTheSpinner()
        {
            SignedIn();
            Lib(() => new UbicacionViewModel().ClienteGuardarDirecciones("Casa", "Calz. Justo Sierra 1200", "32.63", "-115.43"));
            // Only the opening runs offline, so the first load fails. The spinner must still be
            // hidden afterwards.
            using (Backend.Offline())
                Open<ConfiguracionActivity>();
            Assert.False(Shown("spinnerCargando"));

            Run("back");
            // Reopened online so the row exists; then only the delete runs offline.
            Open<ConfiguracionActivity>();
            using (Backend.Offline())
                Run("row ubicacionesListView 0 ivEliminarDireccion", "dialog ok");
            Assert.False(Shown("spinnerCargando"));
            // The failed delete keeps its row.
            Assert.Single(Rows("ubicacionesListView"));

            Run("back");
            using (Backend.Offline())
                Open<MisViajesDetalleActivity>();
            Assert.StartsWith("Hubo un problema al conectarse", LastToast);
            Assert.False(Shown("frameProgressBarHolder"));
        }

        [Fact]
        public void ScreensCoveredWhileTheyLoadShowTheirDataOnReturn()
        {
            SignedIn();
            var ride = Ride("6.4", "18");
            void Covered(Type screen)
            {
                Ui(() =>
                {
                    // The screen is started with the ride id and covered by another screen in the
                    // same UI pass, so its load completes while it is not on top.
                    var intent = new Intent(Device.Top, screen);
                    intent.PutExtra(MisViajesDetalleActivity.ExtraIntentServicioId, ride.servicioId);
                    Device.Top.StartActivity(intent);
                    Device.Top.StartActivity(typeof(TerminosCondicionesActivity));
                });
                // Going back uncovers the screen, and its data must be shown without another load.
                Run("back");
                Assert.Equal(screen.Name, Top);
            }

            Covered(typeof(MisViajesActivity));
            Assert.Single(Rows("recycler_view"));
            Assert.False(Shown("frameProgressBarHolder"));

            Covered(typeof(MisViajesDetalleActivity));
            Assert.Equal(ride.conductorNombre, Text("mis_viajes_detalle_conductor_nombre"));
            Assert.False(Shown("frameProgressBarHolder"));

            // Here the screen under test is started twice, so back closes the top copy and
            // uncovers the first one.
            Covered(typeof(TerminosCondicionesActivity));
            Assert.StartsWith("Términos y condiciones", Text("info_text_desc"));
            Assert.False(Shown("frameProgressBarHolder"));
        }

        [Fact]
        public void ClosedScreensLetGoOfTheSharedLists()
        {
            SignedIn();
            Open<FormaPagoActivity>();
            Run("back");
            Open<MisViajesActivity>();
            Run("back");
            Open<ConductorPreferidoActivity>();
            Run("back");
            Open<ConfiguracionActivity>();
            Run("back");

            // Each list is a shared singleton that outlives the screens.
            foreach (object list in new object[] { TarjetasViewModel.Instance.Tarjetas, ServicioViewModel.Instance.historialServicio,
                ConductorViewModel.Instance.conductorPreferido, UbicacionViewModel.Instance.clienteDirecciones })
                Assert.Null(list.GetType().GetField("CollectionChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list));
        }

        [Fact]
        public void SettingsEntriesStartTheirScreensAndTakeTheirResults()
        {
            // No photo, so the image has no source until the profile edit below uploads one.
            SignedIn(photo: false);
            Open<ConfiguracionActivity>();
            Assert.DoesNotContain("src=", Seen("ivaUsuarioFoto"));

            var toasts = Device.Toasts.Count;
            Run("tap txtNombreUsuario");
            Child("PerfilEditarActivity", result: Result.Canceled);
            // A Canceled result must add no toast.
            Assert.Equal(toasts, Device.Toasts.Count);
            Run("tap btnIrEditarPerfil");
            // Both this button and the name above open the profile edit screen. The upload runs as
            // that screen's work, and the Ok result then refreshes the photo.
            Child("PerfilEditarActivity", () => new AccountViewModel().ClienteActualizarFotoPerfil(DortaVanApplication.Instance.Usuario, Png));
            Assert.Equal("Se ha actualizado el perfil correctamente.", LastToast);
            Assert.Contains("src=base64:", Seen("ivaUsuarioFoto"));

            Run("tap btnIrEditarContrasena");
            Child("PerfilContrasenaActivity");
            // The password screen finishing with Ok gives the same toast as the profile edit.
            Assert.Equal("Se ha actualizado el perfil correctamente.", LastToast);

            Run("tap btnAgregarUbicacion");
            Child("AgregarUbicacionActivity", () => new UbicacionViewModel().ClienteGuardarDirecciones("Casa", "Calz. Justo Sierra 1200", "32.63", "-115.43"));
            Assert.Equal("Se ha registrado la ubicación.", LastToast);
            Assert.Equal(new[] { "Casa | Calz. Justo Sierra 1200" }, Rows("ubicacionesListView"));

            Run("row ubicacionesListView 0 ivEditarDireccion");
            // The edit screen receives the row position as an extra; -1 means the extra was
            // missing.
            Assert.Equal(0, Device.Top.Intent.GetIntExtra("positionClienteDireccion", -1));
            var id = UbicacionViewModel.Instance.clienteDirecciones[0].IdClienteDirecciones;
            // The address is updated through the library by its id, and the list must show the new
            // title after the Ok result.
            Child("EditarUbicacionActivity", () => new UbicacionViewModel().ClienteActualizarDirecciones(id, "Casa de mamá", "Av. Reforma 550", "32.6575", "-115.479"));
            Assert.Equal("Se ha guardado los cambios de la ubicación.", LastToast);
            Assert.Equal(new[] { "Casa de mamá | Av. Reforma 550" }, Rows("ubicacionesListView"));
            Assert.False(Shown("spinnerCargando"));
        }

        [Fact]
        public void MyTripsListTheFinishedRidesAndOneShowsItsDetailRouteAndEndAddress()
        {
            SignedIn();
            var first = Ride("6.4", "18");
            var second = Ride("2", "40");
            Open<MisViajesActivity>();

            // The newer ride is listed first, so rows[0] is the second ride and rows[1] the first.
            // Each row shows the start date and time, vehicle, end time and cost.
            var rows = Rows("recycler_view");
            Assert.Equal(2, rows.Count);
            Assert.Matches($@"^\d\d/\d\d/\d{{4}} \d\d:\d\d \| {second.Marca} {second.Modelo} \| Terminó: \d\d/\d\d/\d{{4}} \d\d:\d\d \| \$109\.00$", rows[0]);
            Assert.Matches($@" \| {first.Marca} {first.Modelo} \| Terminó: .* \| \$102\.80$", rows[1]);
            Assert.False(Shown("empty_recycler_view"));

            // Tapping row 1 opens the first ride's detail.
            Run("row recycler_view 1");
            Assert.Equal("MisViajesDetalleActivity", Top);
            Assert.Equal(first.conductorNombre, Text("mis_viajes_detalle_conductor_nombre"));
            Assert.Equal(first.conductorTelefono, Text("mis_viajes_detalle_conductor_telefono"));
            Assert.Equal($"{first.Marca}, {first.Modelo}", Text("mis_viajes_detalle_vehiculo_marca_modelo"));
            Assert.Equal(first.Placas, Text("mis_viajes_detalle_vehiculo_placas"));
            Assert.Equal("6.4 KM", Text("mis_viajes_detalle_servicio_km_recorridos"));
            Assert.Equal("$102.8", Text("mis_viajes_detalle_servicio_costo"));
            // The minutes sent by Ride are shown here, and 18 minutes gives the time charge of 27
            // asserted below.
            Assert.Equal("Cobro tiempo real (18)", Text("mis_viajes_detalle_servicio_tiempo"));
            Assert.Equal("27", Text("mis_viajes_detalle_servicio_tiempo_costo"));
            Assert.Matches(@"^Hora inició y terminó: \d\d:\d\d - \d\d:\d\d$", Text("mis_viajes_detalle_horas_servicio"));
            Assert.Equal("Calz. Justo Sierra 1200", Text("mis_viajes_detalle_ubicacion_inicio"));
            // This differs from the direccionFin string that Ride sent, so the screen does not
            // echo the request field.
            Assert.Equal("550 Av. Reforma, Segunda Sección", Text("mis_viajes_detalle_ubicacion_destino"));
            Assert.Contains("src=url:" + first.conductorFoto, Seen("img_detalle_conductor"));
            // With a destination, the map shows two markers and one three-point line, and the
            // camera sits on the destination coordinates from Ride.
            Assert.Contains("map: 2 markers, 1 lines (3 points), camera 32.6575,-115.479", Seen("map_fragment_mis_viajes_det"));
        }

        [Fact]
        public void MyTripsShowTheEmptyTextAndARideWithoutEndHasNoRoute()
        {
            SignedIn();
            Open<MisViajesActivity>();
            // A client with no rides sees the empty text and no rows.
            Assert.True(Shown("empty_recycler_view"));
            Assert.Empty(Rows("recycler_view"));

            Run("back");
            Ride("3", "10", withEnd: false);
            Open<MisViajesActivity>();
            Run("row recycler_view 0");
            Assert.Equal("$58.5", Text("mis_viajes_detalle_servicio_costo"));
            // Without a destination the destination text is empty, and the map below has only one
            // marker and no line.
            Assert.Equal("", Text("mis_viajes_detalle_ubicacion_destino"));
            Assert.Contains("map: 1 markers, 0 lines", Seen("map_fragment_mis_viajes_det"));
        }

        [Fact]
        public void PreferredDriversAreAddedByPhoneAndDeleted()
        {
            SignedIn();
            Open<ConductorPreferidoActivity>();
            Assert.True(Shown("empty_recyclerview"));

            foreach (var phone in new[] { "6861234567", "6869876543" })
            {
                // Opens the add menu, picks search by phone, types the number and searches. Each
                // number must yield exactly one result, whose second column is that number.
                Run("tap fab_main", "tap fab_user", "type edTelefono " + phone, "tap buscarDriver");
                Assert.Equal(phone, Assert.Single(Rows("recientesListView")).Split(" | ")[1]);
                // Adding from the result closes the add screen and returns to the list with a
                // toast.
                Run("row recientesListView 0 imv_agregarConductorPreferido");
                Assert.Equal("ConductorPreferidoActivity", Top);
                Assert.Equal("Se ha guardado el conductor preferido", LastToast);
            }
            // Preferred drivers are listed in the order they were added.
            Assert.Equal(new[] { "Ramón Castro Ibarra | 6861234567 | Socio | Inscrito en: 12/03/2019 | Documentación en regla",
                "Lucía Méndez Soto | 6869876543 | Conductor | Inscrito en: 05/08/2020 | Documentación en regla" }, Rows("recyclerViewConductorPreferido"));
            Assert.False(Shown("empty_recyclerview"));

            Run("row recyclerViewConductorPreferido 0 imv_eliminarConductorPreferido");
            // Deleting row 0 leaves only the driver added second.
            Assert.StartsWith("Lucía Méndez Soto", Assert.Single(Rows("recyclerViewConductorPreferido")));
            Assert.False(Shown("progressbarLayout"));
        }

        [Fact]
        public void TheDriverSearchFlagsAShortNumberNoMatchAndADriverAlreadyPreferred()
        {
            SignedIn();
            Open<ConductorPreferidoActivity>();
            // A six-digit number is refused with a toast before any search, and the spinner stays
            // hidden.
            Run("tap fab_main", "tap fab_user", "type edTelefono 686123", "tap buscarDriver");
            Assert.Equal("Introduce un numero de celular", LastToast);
            Assert.False(Shown("spinnerCargando"));

            Run("type edTelefono 6860000000", "tap buscarDriver");
            // A number with no match shows the empty view and no rows.
            Assert.True(Shown("empty_view"));
            Assert.Empty(Rows("recientesListView"));

            Run("type edTelefono 6861234567", "tap buscarDriver", "row recientesListView 0 imv_agregarConductorPreferido");
            // Adding the same driver a second time fails on save, and the add screen stays open.
            Run("tap fab_main", "tap fab_user", "type edTelefono 6861234567", "tap buscarDriver", "row recientesListView 0 imv_agregarConductorPreferido");
            Assert.Equal("Ha ocurrido un problema al guardar su conductor preferido.", LastToast);
            Assert.Equal("AgregarConductorPreferidoActivity", Top);
            Assert.False(Shown("spinnerCargando"));
            Run("up");
            // After going up, the list still holds the single driver added first.
            Assert.Single(Rows("recyclerViewConductorPreferido"));
        }

        [Fact]
        public void APreferredDriverIsAddedByScanningTheirQr()
        {
            SignedIn();
            Open<ConductorPreferidoActivity>();
            Run("tap fab_main", "tap fab_qr");
            Assert.Equal("ScannerConductorSeguridadActivity", Top);
            Assert.Equal("Escanea el código QR del conductor", Text("tvTitle"));

            // A QR link that carries a chofer parameter adds that driver directly, without the
            // phone search.
            Run("scan https://conductores.example/qr?chofer=Mg==");
            Assert.Equal("ConductorPreferidoActivity", Top);
            Assert.StartsWith("Lucía Méndez Soto | 6869876543 | Conductor", Assert.Single(Rows("recyclerViewConductorPreferido")));
            // This driver's documents are shown with the not-approved icon.
            Assert.Contains("ic_documenttonotapproved", Seen("iv_documentacion"));
            Assert.False(Shown("progressbarLayout"));
        }

        [Fact]
        public void AQrThatIsNoDriversAddsNobody()
        {
            SignedIn();
            Open<ConductorPreferidoActivity>();
            // A link without a chofer parameter is rejected with a toast.
            Run("tap fab_main", "tap fab_qr", "scan https://www.example.com/menu");
            Assert.Equal("El codigo QR no contiene informacion del conductor", LastToast);
            var toasts = Device.Toasts.Count;
            Run("tap fab_main", "tap fab_qr", "scan https://conductores.example/qr?chofer=Mg");
            // A malformed chofer value gives exactly one toast per scan, and it is the same
            // rejection.
            Assert.Equal(toasts + 1, Device.Toasts.Count);
            Assert.Equal("El codigo QR no contiene informacion del conductor", LastToast);
            Assert.False(Shown("progressbarLayout"));
            // A readable chofer value that the backend refuses gives the save-failure toast
            // instead.
            Run("tap fab_main", "tap fab_qr", "scan https://conductores.example/qr?chofer=OTk=");
            Assert.Equal("Ha ocurrido un problema al guardar su conductor preferido.", LastToast);
            Assert.False(Shown("progressbarLayout"));

            // Once camera permission is denied, the QR entry shows a toast and never leaves the
            // list screen.
            Run("deny", "tap fab_main", "tap fab_qr");
            Assert.Equal("Sin permiso de cámara no se puede escanear el código QR.", LastToast);
            Assert.Equal("ConductorPreferidoActivity", Top);
            // None of the scans added anyone.
            Assert.Empty(Rows("recyclerViewConductorPreferido"));
        }

        [Fact]
        public void PaymentMethodsListTheLoadedCardsAndTheAddEntryReloadsThem()
        {
            SignedIn();
            var cards = TarjetasViewModel.Instance;
            // The load is started by the first action, before the screen opens, as the drawer
            // does. With no cards the empty text shows.
            Open<FormaPagoActivity>(() => { _ = cards.ObtenerTarjetas(); });
            Assert.True(Shown("tv_noTarjetas"));
            Assert.Empty(Rows("recyclerView"));

            Run("back");
            Lib(() => cards.AgregarTarjeta("tok_a", "Ana López", "**** 4242", "visa"));
            Lib(() => cards.AgregarTarjeta("tok_b", "Ana López", "**** 5555", "mastercard"));
            Open<FormaPagoActivity>(() => { _ = cards.ObtenerTarjetas(); });
            // Cards are listed in the order they were added, by their masked numbers.
            Assert.Equal(new[] { "Tarjeta | **** 4242", "Tarjeta | **** 5555" }, Rows("recyclerView"));
            Assert.False(Shown("tv_noTarjetas"));

            Run("tap iv_irAgregarTarjeta");
            // A Canceled add must not leave the progress holder shown.
            Child("FormaPagoAgregarActivity", result: Result.Canceled);
            Assert.False(Shown("progressBarHolder"));
            Run("tap iv_irAgregarTarjeta");
            Assert.Equal("FormaPagoAgregarActivity", Top);
            Ui(() =>
            {
                var child = Device.Top;
                // The add screen is finished with Ok only after the library reports the card was
                // added. The list screen's reload must then include the new card as the last row.
                cards.OnAgregarTarjetaFinished += (_, e) => { child.SetResult(Result.Ok); child.Finish(); };
                _ = cards.AgregarTarjeta("tok_c", "Ana López", "**** 1881", "amex");
            });
            Assert.Equal("FormaPagoActivity", Top);
            Assert.Equal("Tarjeta | **** 1881", Rows("recyclerView").Last());
            Assert.False(Shown("progressBarHolder"));
        }
    }
}
