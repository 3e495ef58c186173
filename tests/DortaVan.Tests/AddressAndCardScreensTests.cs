/*
 * Drives the settings address screens and the payment-method card screen with typed commands, then
 * checks the printed screen, toasts, field errors and the shared view-model singletons. Each test
 * signs in on one screen and plays a whole form: saving, editing or refusing an address, and
 * adding a card or rejecting it. The refused cases reload the list from the server at the end,
 * which proves the bad input was never stored.
 */
using System;
using System.Linq;
using Android.Views;
using DortaVan.PCL.ViewModels;
using DortaVan.PCL.ViewModels.Usuario;
using DortaVanCliente.Droid.Configuracion;
using DortaVanCliente.Droid.FormaPago;
using Xunit;

namespace DortaVan.Tests
{
    /// <summary>Saved addresses added and edited from settings; a card added from payment methods.</summary>
    public class AddressAndCardScreensTests : PhoneTest
    {
        /// <summary>
        /// The full address a saved place shows when only the partial text "reforma" was typed, as
        /// the first test asserts for row 0.
        /// </summary>
        const string Reforma = "Av. Reforma 550, Segunda Sección, 21100 Mexicali, B.C.";
        /// <summary>
        /// The error set under the address field when the typed text matches no place.
        /// </summary>
        const string NoMatch = "No se encontró esa dirección.";

        /// <summary>
        /// Fills every card field in form order and saves last. Callers that start from the list
        /// Prepend "tap iv_irAgregarTarjeta" so the form is open first.
        /// </summary>
        static string[] Card(string number, string expiry) => new[]
        {
            "type etNumeroTarjeta " + number, "type etNombreTarjeta Ana López", "type etFechaTarjeta " + expiry,
            "type etCvvTarjeta 123", "type etCodigoPostalTarjeta 21100", "tap btnGuardarTarjeta"
        };

        /// <summary>
        /// Formats a month as MM/YY. For example, March 2031 gives Month 3, which is "03", and 2031
        /// % 100 = 31, so the result is "03/31".
        /// </summary>
        static string Expiry(DateTime month) => $"{month.Month:D2}/{month.Year % 100:D2}";

        [Fact]
        public void TwoAddressesFoundByPartialTextAreListedInSettings()
        {
            SignedInAt<ConfiguracionActivity>();

            // Typing the partial text alone is enough to save, with no spinner choice; the success
            // toast confirms it.
            Run("tap btnAgregarUbicacion", "type etTituloUbicacion Casa", "type etDireccionUbicacion reforma", "tap btnGuardarUbicacion");
            Assert.Equal("Se ha registrado la ubicación.", Device.Toasts.Last());
            // The returned screen text lists the suggestions for "blvd"; this one is printed with
            // a "[*" prefix.
            var suggestions = Run("tap btnAgregarUbicacion", "type etTituloUbicacion Gimnasio", "type etDireccionUbicacion blvd");
            Assert.Contains("[*Blvd. Benito Juárez 2151", suggestions);
            // Index 1 picks a suggestion other than the one checked above, so row 1 and the saved
            // coordinates must come from that second entry.
            Run("select spinnerDireccion 1", "tap btnGuardarUbicacion");

            var screen = Run("screen");
            Assert.Equal("ConfiguracionActivity", Top);
            Assert.Contains("row 0: Casa | " + Reforma, screen);
            Assert.Contains("row 1: Gimnasio | Blvd. Lázaro Cárdenas 2500, Villa Residencial del Rey, 21353 Mexicali, B.C.", screen);
            // The shared list keeps save order, so index 1 is the second address.
            var gimnasio = UbicacionViewModel.Instance.clienteDirecciones[1];
            Assert.Equal((32.605, -115.398), (gimnasio.Latitud, gimnasio.Longitud));
        }

        [Fact]
        public void EditingAnAddressKeepsItsPlaceAndSavesTheNewTitle()
        {
            SignedInAt<ConfiguracionActivity>();
            // Seeds one address through the view model and reloads the list, so row 0 exists
            // before any command touches the screen.
            Device.Run(() => { _ = UbicacionViewModel.Instance.ClienteGuardarDirecciones("Casa", Reforma, "32.6575", "-115.479"); });
            Device.Run(() => { _ = UbicacionViewModel.Instance.ClienteObtenerListaDirecciones(); });

            // The third argument names the view inside the row to tap, here the edit icon.
            Run("row ubicacionesListView 0 ivEditarDireccion");
            Assert.Equal("Casa", Text("etTituloUbicacion"));
            Assert.Equal(Reforma, Text("etDireccionUbicacion"));
            var screen = Run("type etTituloUbicacion Trabajo", "tap btnGuardarUbicacion");

            Assert.Equal("ConfiguracionActivity", Top);
            Assert.Equal("Se ha guardado los cambios de la ubicación.", Device.Toasts.Last());
            Assert.Contains("row 0: Trabajo | " + Reforma, screen);
            // Editing replaces the entry in place; a second entry would mean the edit was saved as
            // a new address.
            Assert.Single(UbicacionViewModel.Instance.clienteDirecciones);
        }

        [Fact]
        public void AnAddressWithNoMatchOrAnEmptyTitleIsRefused()
        {
            SignedInAt<ConfiguracionActivity>();

            // An empty title and unmatched text are both flagged on one save, and the suggestion
            // spinner stays Gone because nothing matched.
            Run("tap btnAgregarUbicacion", "type etDireccionUbicacion calle que no existe", "tap btnGuardarUbicacion");
            Assert.Equal("Campo obligatorio.", Error("etTituloUbicacion"));
            Assert.Equal(NoMatch, Error("etDireccionUbicacion"));
            Assert.Equal(ViewStates.Gone, Device.Find("spinnerDireccion").Visibility);

            // A chosen place is dropped once the text changes again.
            Run("type etTituloUbicacion Casa", "type etDireccionUbicacion reforma", "type etDireccionUbicacion re", "tap btnGuardarUbicacion");
            Assert.Null(Error("etTituloUbicacion"));
            Assert.Equal(NoMatch, Error("etDireccionUbicacion"));
            // The refused save leaves the add screen open.
            Assert.Equal("AgregarUbicacionActivity", Top);
            Device.Run(() => { _ = UbicacionViewModel.Instance.ClienteObtenerListaDirecciones(); });
            // The list is reloaded from the server, so an empty result proves nothing was stored.
            Assert.Empty(UbicacionViewModel.Instance.clienteDirecciones);
        }

        [Fact]
        public void ACardIsListedByItsMaskedNumberAndTheSameCardAgainIsRefused()
        {
            SignedInAt<FormaPagoActivity>();

            // The current month is a valid expiry, so this card saves and the list screen returns.
            var screen = Run(Card("4242 4242 4242 4242", Expiry(DateTime.Today)).Prepend("tap iv_irAgregarTarjeta").ToArray());
            Assert.Equal("FormaPagoActivity", Top);
            Assert.Contains("row 0: Tarjeta | **** **** **** 4242", screen);
            Assert.Equal(ViewStates.Gone, Device.Find("progressBarHolder").Visibility);
            Assert.Equal("visa", TarjetasViewModel.Instance.Tarjetas.Single().Brand);

            // The same number a second time is answered by a dialog, and the form stays open.
            Run(Card("4242 4242 4242 4242", Expiry(DateTime.Today)).Prepend("tap iv_irAgregarTarjeta").ToArray());
            Assert.Equal("FormaPagoAgregarActivity", Top);
            Assert.Contains("La tarjeta ya está registrada.", Device.OpenDialog.ToString());
            Assert.Single(TarjetasViewModel.Instance.Tarjetas);
        }

        [Fact]
        public void ABadNumberOrAnExpiredCardNeverReachesTheServer()
        {
            SignedInAt<FormaPagoActivity>();

            // A wrong check digit, a missing name, month 13 and a two-digit CVV are all reported
            // by one tap.
            Run("tap iv_irAgregarTarjeta", "type etNumeroTarjeta 4242 4242 4242 4241", "type etFechaTarjeta 13/40", "type etCvvTarjeta 12", "tap btnGuardarTarjeta");
            Assert.Equal("Número de tarjeta no válido.", Error("etNumeroTarjeta"));
            Assert.Equal("Campo obligatorio.", Error("etNombreTarjeta"));
            Assert.Equal("Fecha de vencimiento no válida.", Error("etFechaTarjeta"));
            Assert.Equal("Los 3 o 4 dígitos al reverso de tu tarjeta.", Error("etCvvTarjeta"));

            // No Prepend is needed here because the form is still open. Last month's expiry is
            // refused even though the number is now accepted.
            Run(Card("4242 4242 4242 4242", Expiry(DateTime.Today.AddMonths(-1))));
            Assert.Null(Error("etNumeroTarjeta"));
            Assert.Equal("Fecha de vencimiento no válida.", Error("etFechaTarjeta"));
            Assert.Equal("FormaPagoAgregarActivity", Top);
            // Reloading from the server shows that no card was created by either attempt.
            Device.Run(() => { _ = TarjetasViewModel.Instance.ObtenerTarjetas(); });
            Assert.Empty(TarjetasViewModel.Instance.Tarjetas);
        }
    }
}
