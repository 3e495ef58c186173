using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DortaVan.PCL;
using DortaVan.PCL.EventArgs;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Interfaces;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.Models.Servicios;
using DortaVan.PCL.ViewModels;
using DortaVan.PCL.ViewModels.Usuario;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DortaVan.Tests
{
    public class LibraryJobsTests : IDisposable
    {
        /// <summary>The signed-in client is process-wide; the phone tests boot from a clean one.</summary>
        public void Dispose() => DortaVanApplication.Destroy();

        const string Pass = "clave123";
        /// <summary>
        /// Loaded once from the test output folder; the assertions read its catalogues, tariffs and
        /// driver documents.
        /// </summary>
        static readonly JObject Seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));

        /// <summary>
        /// A fixed device fingerprint for the card calls, registered in the service locator before
        /// cards are added.
        /// </summary>
        class TestSession : IConektaSessionId
        {
            public string GetDeviceFingerPrint() => "device-test";
            public void SetFingerprint(string fingerprint) { }
        }

        static Profile NewProfile((string phone, string email) c) => new Profile { nombre = "Ana", paterno = "Ruiz", materno = "", telefono = c.phone, correo = c.email, password = Pass };

        /// <summary>Registers (and so signs in) a client with the given contact, with the security code sent to its phone.</summary>
        static async Task SignUp((string phone, string email) c, AuthViewModel auth = null)
        {
            // Callers that pass their own AuthViewModel can read its security code afterwards, as
            // the sign-in test does.
            auth ??= new AuthViewModel();
            await auth.ClienteObtenerCodigoSeguridadRegistro(c.phone, c.email);
            await auth.ClienteRegistrarUsuario(NewProfile(c), auth.codigoSeguridad.ToString());
            // The null-conditional makes a failed registration fail this assertion instead of
            // throwing.
            Assert.Equal(c.email, DortaVanApplication.Instance.Usuario?.correo);
        }

        [Fact]
        public async Task CataloguesMatchTheSeed()
        {
            Backend.UseLibrary();
            BaseEventArgs aviso = null, version = null, config = null;
            var soporte = new SoporteViewModel();
            soporte.OnObtenerAvisoPrivacidadFinished += (_, e) => aviso = e;
            soporte.OnCheckVersionAppFinished += (_, e) => version = e;
            var vehiculo = new VehiculoViewModel();
            vehiculo.OnFinishObtenerTipoVehiculoRideConfig += (_, e) => config = e;

            await soporte.ClienteObtenerAvisoPrivacidad();
            await soporte.ClienteCheckVersionApp();
            // Returns the timer directly rather than through an event.
            var timer = await new AccountViewModel().ObtenerTimerCliente("1");
            await vehiculo.ClienteObtenerTipoVehiculoRideConfig();

            Assert.True(aviso.Success);
            Assert.Equal((string)Seed["aviso"], soporte.AvisoPrivacidad);
            Assert.True(version.Success);
            Assert.True(soporte.versionApp.IsAppVersionActual);
            Assert.Equal((int)Seed["timerSegundos"], timer);
            Assert.True(config.Success);
            // The seed keys differ from the config properties, for example tarifaKm maps to
            // tarifaPorKm.
            var t = Seed["tarifas"];
            Assert.Equal((decimal)t["tarifaMinima"], vehiculo.vehiculoConfig.tarifaMinima);
            Assert.Equal((decimal)t["tarifaKm"], vehiculo.vehiculoConfig.tarifaPorKm);
            Assert.Equal((decimal)t["tarifaRecorrido"], vehiculo.vehiculoConfig.tarifaPorRecorrido);
        }

        [Fact]
        public async Task PhoneAndEmailAreFreeUntilRegistered()
        {
            Backend.UseLibrary();
            // A new contact, so both checks start out free.
            var c = Backend.NewContact();
            var vm = new AccountViewModel();
            BaseEventArgs tel = null, correo = null;
            vm.OnCheckTelefonoValidoFinished += (_, e) => tel = e;
            vm.OnCheckCorreoValidoFinished += (_, e) => correo = e;

            await vm.ClienteCheckTelefono(c.phone);
            await vm.ClienteCheckCorreo(c.email);
            Assert.True(tel.Success && vm.checkTelefono.IsTelefonoValido);
            Assert.True(correo.Success && vm.checkCorreo.IsCorreoValido);

            // After registering, the calls still succeed, but the answers flip to taken, because
            // Success reports the call and not the verdict.
            await SignUp(c);
            await vm.ClienteCheckTelefono(c.phone);
            await vm.ClienteCheckCorreo(c.email);
            Assert.True(tel.Success);
            Assert.False(vm.checkTelefono.IsTelefonoValido);
            Assert.True(correo.Success);
            Assert.False(vm.checkCorreo.IsCorreoValido);
        }

        [Fact]
        public async Task SecurityCodeRefusesAWrongCodeAndSignsInWithTheRightOne()
        {
            Backend.UseLibrary();
            var c = Backend.NewContact();
            var auth = new AuthViewModel();
            BaseEventArgs validar = null, registro = null;
            LoginEventArgs login = null;
            auth.OnValidarCodigoSeguridadFinished += (_, e) => validar = e;
            auth.OnRegistrarClienteFinished += (_, e) => registro = e;
            await auth.ClienteObtenerCodigoSeguridadRegistro(c.phone, c.email);
            // For a four-digit code this always gives another four-digit code, for example 1234
            // becomes 2235 and 9500 becomes 1501.
            await auth.ClienteRegistrarUsuario(NewProfile(c), (auth.codigoSeguridad % 9000 + 1001).ToString());
            Assert.False(registro.Success);
            Assert.Equal("El código de seguridad no es correcto.", registro.Message);

            await SignUp(c, auth);
            // Clears the signed-in user so that the later sign-in is proven by the login event and
            // the restored user.
            DortaVanApplication.Instance.Usuario = null;
            auth.OnIniciarSesionFinished += (_, e) => login = e;

            // A wrong code fails validation and raises no login event, so login stays null.
            await auth.ClienteValidarCodigoSeguridad(c.email, "0", Pass, AuthMethods.Email);
            Assert.False(validar.Success);
            Assert.Null(login);

            await auth.ClienteValidarCodigoSeguridad(c.email, auth.codigoSeguridad.ToString(), Pass, AuthMethods.Email);
            Assert.True(login.Success);
            Assert.Equal(c.email, DortaVanApplication.Instance.Usuario?.correo);
        }

        [Fact]
        public async Task CardsAddListAndRemove()
        {
            Backend.UseLibrary();
            await SignUp(Backend.NewContact());
            // Registered before the cards view model is created and used.
            ServiceLocator.Instance.Register<IConektaSessionId, TestSession>();
            var vm = new TarjetasViewModel();
            BaseEventArgs added = null, removed = null;
            vm.OnAgregarTarjetaFinished += (_, e) => added = e;
            vm.OnRemoverTarjetaFinished += (_, e) => removed = e;

            await vm.AgregarTarjeta("tok_a", "Ana Ruiz", "**** 4242", "visa");
            Assert.True(added.Success);
            await vm.AgregarTarjeta("tok_b", "Ana Ruiz", "**** 5555", "mastercard");
            Assert.True(added.Success);
            // Cards come back in the order they were added.
            Assert.Equal(new[] { "tok_a", "tok_b" }, vm.Tarjetas.Select(t => t.TokenId));

            await vm.RemoverTarjeta("tok_a");
            Assert.True(removed.Success);
            // A new view model loads from the server, proving the removal was stored and not only
            // applied to the local list.
            var reload = new TarjetasViewModel();
            await reload.ObtenerTarjetas();
            Assert.Equal("**** 5555", Assert.Single(reload.Tarjetas).MaskedCardNumber);
        }

        [Fact]
        public async Task PendingRideCallsReachTheServer()
        {
            Backend.UseLibrary();
            await SignUp(Backend.NewContact());
            var vm = new ServicioViewModel();
            BaseEventArgs alta = null, eta = null, otro = null, punto = null, docs = null;
            vm.OnFinishInsertingServicio += (_, e) => alta = e;
            vm.OnFinishObtenerEstimacionConductorPuntoInicio += (_, e) => eta = e;
            vm.OnFinishObtenerOtroConductor += (_, e) => otro = e;
            vm.OnFinishUpdatingPuntoInicio += (_, e) => punto = e;

            await vm.ClienteRegistrarServicioMulti(new SolicitudServicio { direccionInicio = "Calz. Justo Sierra 1200", latitudUbicacionInicio = "32.63", longitudUbicacionInicio = "-115.43" });
            Assert.True(alta.Success);
            // The registration message names the assigned driver.
            Assert.Contains(vm.servicioActual.conductorNombre, alta.Tipo);
            var id = vm.servicioActual.servicioId.ToString();
            var first = vm.servicioActual.conductorId;

            await vm.ClienteObtenerTiempoEstimadoConductorPuntoInicio(id);
            Assert.True(eta.Success);
            Assert.Matches(@"^\d+ min$", vm.tiempoEstimadoCondPuntoInicio);

            // Asking for another driver replaces the first one on the current ride.
            await vm.ClienteObtenerNuevoConductor(id, first.ToString(), "30");
            Assert.True(otro.Success);
            var second = vm.servicioActual.conductorId;
            Assert.NotEqual(first, second);

            // Changing the pickup point keeps the second driver, as the reload below checks.
            await vm.ClienteActualizarPuntoInicio(id, "32.6575", "-115.479", "Av. Reforma 550");
            Assert.True(punto.Success);
            await vm.ClienteObtenerServicioEnCurso(id);
            Assert.Equal("Av. Reforma 550", vm.servicioActual.direccionInicio);
            Assert.Equal(32.6575, vm.servicioActual.ubicacionInicioLatitud);
            Assert.Equal(second, vm.servicioActual.conductorId);

            var conductor = new ConductorViewModel();
            conductor.OnFinishLoadingDocumentosConductor += (_, e) => docs = e;
            await conductor.ClienteObtenerDocumentosConductor(second.ToString());
            Assert.True(docs.Success);
            // The order of the documents must match the seed for the second driver.
            var seeded = Seed["conductores"].First(d => (int)d["id"] == second)["documentos"].Select(d => (string)d["nombreDocumento"]);
            Assert.Equal(seeded, conductor.documentoConductor.Select(d => d.nombreDocumento));

            await vm.ClienteCancelarSolicitudServicio(id);
            Assert.True(vm.IsServicioCancelado);
        }

        [Fact]
        public async Task SkippingTheQrCheckMarksTheDriverChecked()
        {
            Backend.UseLibrary();
            await SignUp(Backend.NewContact());
            var vm = new ServicioViewModel();
            BaseEventArgs qr = null;
            vm.OnFinishValidatingQRConductor += (_, e) => qr = e;
            await vm.ClienteRegistrarServicio(new SolicitudServicio { direccionInicio = "Calz. Justo Sierra 1200", latitudUbicacionInicio = "32.63", longitudUbicacionInicio = "-115.43" });
            var id = vm.servicioActual.servicioId.ToString();
            // The driver accepts before the QR check can be skipped.
            Backend.Post("conductor/aceptar", ("servicioId", id));

            await vm.ClienteValidarConductorQROmitir(id);
            Assert.True(qr.Success);
            Assert.True(vm.IsConductorQRValido);
            await vm.ClienteObtenerServicioEnCurso(id);
            Assert.True(vm.servicioActual.QREscaneado);
            // Cancels the accepted ride.
            await vm.ClienteCancelarServicio(id);
        }

        [Fact]
        public async Task NoConnectionIsReportedWithoutThrowing()
        {
            Backend.UseLibrary();
            var soporte = new SoporteViewModel();
            var tarjetas = new TarjetasViewModel();
            BaseEventArgs terminos = null, lista = null;
            soporte.OnObtenerTerminosCondicionesFinished += (_, e) => terminos = e;
            tarjetas.OnObtenerTarjetasFinished += (_, e) => lista = e;
            // The first call runs online, so the terms are loaded before the connection drops.
            await soporte.ClienteObtenerTerminosCondiciones();

            // Offline lasts only while this block runs; disposing it restores the connection.
            using (Backend.Offline())
            {
                await soporte.ClienteObtenerTerminosCondiciones();
                await tarjetas.ObtenerTarjetas();
            }

            Assert.False(terminos.Success);
            Assert.StartsWith("Hubo un problema al conectarse", terminos.Message);
            // A failed refresh keeps the terms already loaded.
            Assert.Equal((string)Seed["terminos"], soporte.TerminosCondiciones);
            Assert.False(lista.Success);
            Assert.StartsWith("Hubo un problema al conectarse", lista.Message);
        }
    }
}
