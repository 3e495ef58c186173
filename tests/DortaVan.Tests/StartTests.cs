/*
 * Tests the app's first start on the simulated phone: the GPS position decides the city shown, the
 * API number in DortaVanApiConfig and whether the login and sign-up buttons are enabled. Further
 * tests cover a denied location permission, sign-up through an SMS code, the terms screen, a saved
 * login that survives a restart but is dropped after a city change, and push handling. Each test
 * drives the phone through Run commands, and Register, Backend and Device supply accounts, SMS and
 * device state.
 */
using System.Linq;
using DortaVan.PCL;
using DortaVan.PCL.Configuration;
using DortaVanCliente.Droid;
using Xunit;

namespace DortaVan.Tests
{
    /// <summary>The app's start on the phone: city, sign-up, terms, saved login, pushes.</summary>
    public class StartTests : PhoneTest
    {
        [Fact]
        public void TheCityFromTheGpsChoosesTheApi()
        {
            Assert.Equal("LoginSocialActivity", Top);
            Run(Mexicali);
            Assert.Equal("MEXICALI", Text("tvLoginLocationMessage"));
            Assert.True(Device.Find("btnLoginSocialIrRegistro").Enabled);
            // Mexicali must select API number 1, and Tijuana below selects 2.
            Assert.Equal(1, DortaVanApiConfig.URL_API_NUMBER);

            // A restart is needed after moving the GPS so that the location is read again.
            Run("gps 32.5253 -117.0194", "restart");
            Assert.Equal("TIJUANA", Text("tvLoginLocationMessage"));
            Assert.Equal(2, DortaVanApiConfig.URL_API_NUMBER);

            // When no city is found for the position, both buttons stay off and a retry-later
            // message is shown.
            Run("gps 19.4326 -99.1332", "restart");
            Assert.Equal("No pudimos obtener tu ubicación actual, favor de intentar usar la aplicación más tarde.", Text("tvLoginLocationMessage"));
            Assert.False(Device.Find("btnLoginSocialIrLogin").Enabled);
            Assert.False(Device.Find("btnLoginSocialIrRegistro").Enabled);

            // A found city outside the service area is named in parentheses, and both buttons stay
            // off.
            Run("gps 31.8633 -116.622", "restart");
            Assert.Equal("DortaVan actualmente no funciona en tu ciudad. (ENSENADA)", Text("tvLoginLocationMessage"));
            Assert.False(Device.Find("btnLoginSocialIrLogin").Enabled);
            Assert.False(Device.Find("btnLoginSocialIrRegistro").Enabled);
        }

        [Fact]
        public void ADeniedLocationKeepsTheButtonsOffUntilGranted()
        {
            Run("deny", "restart");
            Assert.False(Device.Find("btnLoginSocialIrRegistro").Enabled);
            Assert.Contains("permiso de ubicación", Device.OpenSnackbar.Text);

            // Granting the permission and tapping the snackbar must re-run detection and enable
            // the buttons.
            Run("grant", "tap snackbar", Mexicali);
            Assert.True(Device.Find("btnLoginSocialIrRegistro").Enabled);
            Assert.Equal("MEXICALI", Text("tvLoginLocationMessage"));
        }

        [Fact]
        public void SigningUpThroughTheSmsCodeOpensTheAppWithThePhoto()
        {
            // The extra steps pick a gallery photo during sign-up, which must end up as byteFoto.
            var (email, _, _) = Register("tap imageViewGallery", "pick " + Picture());

            Assert.Equal("HomeActivity", Top);
            Assert.Equal(email, DortaVanApplication.Instance.Usuario.correo);
            Assert.False(string.IsNullOrEmpty(DortaVanApplication.Instance.Usuario.byteFoto));
        }

        [Fact]
        public void TheRegisterFormFlagsEmptyFieldsATakenEmailAndAWrongCode()
        {
            var (phone, email) = Backend.NewContact();
            var (taken, _) = Backend.Account();
            // With only the name filled, the first surname is flagged and the form stays visible.
            Run(Mexicali, "tap btnLoginSocialIrRegistro", "type textViewNombre Ana", "tap buttonContinue");
            Assert.Equal("Campo obligatorio.", Error("textViewApellidoPaterno"));
            Assert.True(Shown("linearlayoutFormulario"));

            Run("type textViewApellidoPaterno López", "type textViewApellidoMaterno Ruiz", "type textViewPhone " + phone,
                "type textViewEmail " + taken, "type textViewEmail1 " + taken, "type textViewPassword secreto1",
                "type textViewPassword1 secreto1", "tap buttonContinue");
            // An e-mail that is already registered is reported by a toast, not on the field.
            Assert.Equal("El correo ya está registrado.", Device.Toasts.Last());
            Assert.True(Shown("linearlayoutFormulario"));

            Run("type textViewEmail " + email, "type textViewEmail1 " + email, "tap buttonContinue");
            // Joins all digits of the latest SMS into one number n and sends (n mod 9000) + 1001
            // instead, which always differs from n; for example, 4321 becomes 5322.
            var wrong = (int.Parse(Backend.LastSms(phone).Where(char.IsDigit).Aggregate("", (s, c) => s + c)) % 9000 + 1001).ToString();
            Run(wrong.Select((d, i) => $"type textViewCodigo{i + 1} {d}").Append("tap buttonEnviar").ToArray());

            Assert.Equal("los codigos no coinciden", Device.Toasts.Last());
            Assert.Equal("RegisterActivity", Top);
            // The null-conditional is needed because Usuario may be null when nobody is signed in.
            Assert.NotEqual(email, DortaVanApplication.Instance.Usuario?.correo);
        }

        [Fact]
        public void TheTermsOpenFromTheRegisterForm()
        {
            Run(Mexicali, "tap btnLoginSocialIrRegistro", "tap textViewTermAndConditions");

            Assert.Equal("TerminosCondicionesActivity", Top);
            Assert.StartsWith("Términos y condiciones", Text("info_text_desc"));
        }

        [Fact]
        public void TheSavedLoginSignsInAfterARestart()
        {
            var (email, _, _) = Register();

            Run("restart");

            Assert.Equal("HomeActivity", Top);
            Assert.Equal(email, DortaVanApplication.Instance.Usuario.correo);

            // Moving to another city and restarting must sign the user out with a toast and clear
            // Usuario.
            Run("gps 32.5253 -117.0194", "restart");
            Assert.Contains("Has cambiado de ciudad, necesitas volver a iniciar sesión.", Device.Toasts);
            Assert.Equal("LoginSocialActivity", Top);
            Assert.Null(DortaVanApplication.Instance.Usuario);
        }

        [Fact]
        public void APushInTheBackgroundNotifiesAndItsTapBringsTheExtras()
        {
            Register();
            // The push goes out while another screen is open, so it shows as a notification
            // instead of being handled in place.
            Run("up", "tap btnMenuTerminos", "push LlegoChofer,false,true");
            Assert.Equal("Tu conductor ha llegado", Device.Notifications.Single().Text);

            Run("notification");

            // Tapping the notification hands its extras to MainActivity's static fields; the
            // assertions pair false with isServicioQUEUE and true with isCancelacion.
            Assert.Equal("LlegoChofer", MainActivity.notificacionId);
            Assert.True(MainActivity.isCancelacion);
            Assert.False(MainActivity.isServicioQUEUE);
            Assert.Empty(Device.Notifications);
            Assert.Equal("HomeActivity", Top);
            // Going back from HomeActivity must leave no activity open.
            Run("back");
            Assert.Null(Top);

            // A messaging intent that carries only servicioId is fed straight into
            // FirebaseService, and it must neither crash nor post a notification.
            var data = new Android.Content.Intent("com.google.firebase.MESSAGING_EVENT");
            data.PutExtra("servicioId", "7");
            Device.Run(() => { var service = new FirebaseService(); service.OnCreate(); service.HandleIntent(data); });
            Assert.Empty(Device.Crashes);
            Assert.Empty(Device.Notifications);
        }
    }
}
