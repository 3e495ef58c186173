using System;
using System.Linq;
using System.Text;
using Android.Views;
using DortaVan.PCL;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.Home;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DortaVan.Tests
{
    /// <summary>The map screen: its menu, the destination and estimate, and rides from request to receipt.</summary>
    public class HomeTests : PhoneTest
    {
        /// <summary>
        /// The address the lookup of "reforma" resolves to, which the destination field must show
        /// afterwards.
        /// </summary>
        const string Reforma = "Av. Reforma 550, Segunda Sección, 21100 Mexicali, B.C.";

        /// <summary>Waits, up to the device's timeout, for what a sign-in, look-up or push leads to.</summary>
        void Espera(Func<bool> condicion) => Assert.True(Device.WaitFor(condicion));

        /// <summary>
        /// Types the destination and waits for the estimate panel, because the lookup finishes
        /// after the command returns.
        /// </summary>
        void Destino()
        {
            Run("type etDireccionDestino reforma");
            Espera(() => Shown("llEstimacion"));
        }

        /// <summary>
        /// Read only after a request exists, since servicioActual is set by the request.
        /// </summary>
        static int Servicio => ServicioViewModel.Instance.servicioActual.servicioId;

        /// <summary>The backend stand-in's reply to a form; returns its success flag.</summary>
        static bool Post(string path, params (string key, string value)[] form) => (bool)JObject.Parse(Backend.Post(path, form))["success"];

        /// <summary>The driver's side moves the ride one step.</summary>
        static bool Conductor(string paso, int servicio) => Post("conductor/" + paso,
            ("servicioId", servicio.ToString()), ("kilometros", "6.4"), ("minutos", "18"));

        [Fact]
        public void TheMenuOpensEachScreenAndLogsOut()
        {
            // Signs up through the screens, so the home screen shows up only after the code step
            // finishes; hence the wait.
            Register();
            Espera(() => Top == "HomeActivity");
            // Registers a card straight on the backend, so the payment-methods screen has a first
            // row to check.
            Assert.True(Post("Conekta/RegistrarTarjetaCK", ("tokenId", "tok_a"), ("clienteId", DortaVanApplication.Instance.IdCliente.ToString()),
                ("holderName", "Ana"), ("cardNumber", "**** 4242"), ("brand", "visa")));
            foreach (var (boton, pantalla) in new[] { ("btnMenuMisViajes", "MisViajesActivity"), ("btnMenuFormasPago", "FormaPagoActivity"),
                ("btnMenuConductorPreferido", "ConductorPreferidoActivity"), ("btnMenuConfiguracion", "ConfiguracionActivity"), ("btnMenuTerminos", "TerminosCondicionesActivity") })
            {
                // Each pass opens the menu with "up" before tapping; the later "up" must land back
                // on home with the menu panel hidden.
                var screen = Run("up", "tap " + boton);
                Assert.Equal(pantalla, Top);
                if (boton == "btnMenuFormasPago")
                    Assert.Contains("row 0: Tarjeta | **** 4242", screen);
                Run("up");
                Assert.Equal("HomeActivity", Top);
                Assert.False(Shown("llMenu"));
            }

            // Pushes reach the screen only while it is in front.
            Run("up", "tap btnMenuMisViajes", "push LlegoChofer", "up", "push LlegoChofer");
            // The push sent with the trips screen in front becomes the one notification; the one
            // sent after returning home adds none, so Single holds.
            Assert.Equal("Tu conductor ha llegado", Device.Notifications.Single().Text);

            Run("up", "tap btnMenuCerrarSesion");
            // Logging out leaves the login screen as the only activity, and after a restart it is
            // still on top, so no session survives.
            Assert.Equal("LoginSocialActivity", Device.Activities.Single().GetType().Name);
            Assert.Null(DortaVanApplication.Instance.Usuario);
            Run("restart");
            Assert.Equal("LoginSocialActivity", Top);
        }

        [Fact]
        public void ADestinationIsLookedUpOrPickedAndItsFareEstimated()
        {
            SignedInAt<HomeActivity>();
            Assert.Equal("Calz. Independencia 1998, Centro Cívico, 21000 Mexicali, B.C.", Text("etDireccionInicio"));
            // The camera sits on the gps fix that SignedUp sets.
            Assert.Contains("camera 32.6245,-115.4523", Device.Describe(Device.Find("map_fragment_home")));

            // An unknown address shows a toast and keeps the estimate panel hidden.
            Run("type etDireccionDestino zzzz");
            Espera(() => Device.Toasts.Last() == "No se encontró esa dirección.");
            Assert.False(Shown("llEstimacion"));

            Destino();
            Assert.Equal(Reforma, Text("etDireccionDestino"));
            Assert.Equal("Tarifa estimada: $92.12", Text("tvTarifaEstimada"));

            // Saves a place through the library on the UI thread; the saved-places button then
            // fills the destination with it and re-estimates the fare.
            Device.Run(() => { _ = UbicacionViewModel.Instance.ClienteGuardarDirecciones("Trabajo", "Blvd. Benito Juárez 2151", "32.6139", "-115.4081"); });
            Run("tap btnMisUbicaciones", "tap buttonOK");
            Assert.Equal("Blvd. Benito Juárez 2151", Text("etDireccionDestino"));
            Assert.Equal("Tarifa estimada: $81.47", Text("tvTarifaEstimada"));
        }

        [Fact]
        public void AChosenPreferredDriverIsLearntByPollingAndCancelledWithAFee()
        {
            SignedInAt<HomeActivity>();
            Device.Run(() => { _ = ConductorViewModel.Instance.ClienteAgregarConductorPreferido("2"); });
            Destino();
            // Picks the second row of the preferred-driver chooser.
            Run("tap btnSolicitar", "row recyclerViewSelectConductorPreferido 1");
            Assert.True(Shown("llBuscando"));

            // The driver accepts without a push, so the assigned-driver panel appears only once
            // the app polls.
            Assert.True(Conductor("aceptar", Servicio));
            Assert.True(Device.WaitFor(() => Shown("llConductor")));
            var screen = Run("screen");
            Assert.Equal("Lucía Méndez Soto", Text("tv_nombreConductor"));
            Assert.Equal("Toyota Hiace 2020, BJ-5678-B", Text("tvVehiculo"));
            // The driver's documents are listed on screen, with the insurance policy as the third
            // row.
            Assert.Contains("row 2: Póliza de seguro", screen);

            Run("tap btnCancelarServicio");
            Assert.Contains("¿Deseas cancelar el servicio?", Device.OpenDialog.ToString());
            Run("dialog ok");
            Assert.Equal("El servicio fue cancelado.", Device.Toasts.Last());
            Assert.True(Shown("llSolicitud"));
            Device.Run(() => { _ = ServicioViewModel.Instance.ClienteObtenerTieneAdeudo(); });
            // Cancelling after the driver accepted leaves the client with a debt.
            Assert.True(ServicioViewModel.Instance.tieneAdeudo);
        }

        [Fact]
        public void ATraditionalRequestIsCancelledWhileSearching()
        {
            SignedInAt<HomeActivity>();
            Device.Run(() => { _ = ConductorViewModel.Instance.ClienteAgregarConductorPreferido("3"); });
            Destino();
            // Dismissing the preferred-driver chooser makes a plain request, so driver 3 is not
            // the one assigned.
            Run("tap btnSolicitar", "tap btn_cancel");
            Assert.True(Shown("llBuscando"));
            Assert.NotEqual(3, ServicioViewModel.Instance.servicioActual.conductorId);
            // Kept because cancelling may clear the current ride.
            var servicio = Servicio;

            Run("tap btnCancelarSolicitud");
            Assert.Equal("El servicio fue cancelado.", Device.Toasts.Last());
            Assert.True(Shown("llSolicitud"));
            Assert.Equal("", Text("etDireccionDestino"));
            // Once cancelled while searching, the ride can no longer be accepted by a driver.
            Assert.False(Conductor("aceptar", servicio));
        }

        [Fact]
        public void ARideGoesThroughTheQrCheckAndArrivalToItsReceiptAndRating()
        {
            SignedInAt<HomeActivity>();
            Destino();
            Run("tap btnSolicitar");
            var servicio = Servicio;
            Assert.True(Conductor("aceptar", servicio));
            Run("push ConductorAceptaViaje");
            Assert.True(Shown("llConductor"));

            // With camera permission denied, the scanner does not open and shows a toast instead.
            Run("deny", "tap btnScanner");
            Assert.Equal("Se necesita el permiso de cámara para escanear el código QR.", Device.Toasts.Last());
            Run("grant", "tap btnScanner", "scan vehiculoId=177");
            Assert.Equal("El código QR no corresponde al conductor asignado.", Device.Toasts.Last());
            // A valid code carries the assigned driver's id, base64-encoded, as the chofer query
            // parameter; a code without it is refused.
            var chofer = Convert.ToBase64String(Encoding.ASCII.GetBytes(ServicioViewModel.Instance.servicioActual.conductorId.ToString()));
            Run("tap btnScanner", "scan https://conductores.example/qr?chofer=" + chofer);
            Assert.Contains("Código QR validado", Device.OpenDialog.ToString());
            Run("dialog ok");
            // After validation the scan button is hidden.
            Assert.False(Shown("btnScanner"));

            Assert.True(Conductor("llegar", servicio));
            Run("push LlegoChofer");
            Assert.Equal("Tu conductor ha llegado", Device.Toasts.Last());
            Assert.Equal("Tiempo de llegada en: 0 min", Text("tv_tiempoLlegada"));

            // && stops the trip from finishing if starting it fails.
            Assert.True(Conductor("iniciar", servicio) && Conductor("terminar", servicio));
            Run("push finishServiceCalificarChofer");
            // The receipt shows the total without trailing zeros, while the trips list shows it as
            // $102.80.
            Assert.Equal("$102.8", Text("textViewTarifaTotalValue"));
            Run("tap imageViewStar4Recibo", "tap buttonGuardarRecibo");
            Assert.Null(Device.OpenDialogFragment);
            Assert.True(Shown("llSolicitud"));
            Assert.Empty(Device.Notifications);

            // Exactly one line of the trips list holds that total, and it must be the first row.
            Assert.Contains("row 0: ", Run("up", "tap btnMenuMisViajes").Split('\n').Single(l => l.Contains("$102.80")));
            Device.Run(() => { _ = ServicioViewModel.Instance.ClienteObtenerHistorialServicioDetalle(servicio.ToString()); });
            // The four stars tapped on the receipt are stored on the server.
            Assert.Equal(4, ServicioViewModel.Instance.historialServicioDetalle.Estrellas);
        }
    }
}
