/*
 * Tests the signed-in account screens end to end on the simulated phone: e-mail login and its
 * field, wrong-password and blocked-account errors, password recovery by SMS code and by e-mail,
 * profile editing and the password change. Each test drives the UI with text commands through Run,
 * reads screens through Top, Text, Error and Dialog, and prepares accounts or inspects sent SMS
 * through Backend. Several tests also assert on DortaVanApplication.Instance.Usuario, so the
 * logged-in user held by the app is checked alongside what the screens show.
 */
using System.Linq;
using System.Text.RegularExpressions;
using DortaVan.PCL;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.Configuracion;
using DortaVanCliente.Droid.MiPerfil;
using Xunit;

namespace DortaVan.Tests
{
    /// <summary>E-mail login, password recovery from it, profile editing and the password change.</summary>
    public class ProfileScreensTests : PhoneTest
    {
        /// <summary>
        /// Fills the login form's two fields and submits it, so it only works once the login screen
        /// is on top.
        /// </summary>
        void LogIn(string email, string password) => Run(
            "type editTextLoginCorreo " + email, "type editTextLoginPassword " + password, "tap buttonLogin");

        /// <summary>
        /// Null when no dialog is open, which lets a test assert that no dialog appeared.
        /// </summary>
        string Dialog => Device.OpenDialog?.ToString();

        [Fact]
        public void LoggingInWithEmailOpensHomeAndTheNextStartSignsIn()
        {
            // The tests sign in with secreto1 as the password of an account made by
            // Backend.Account.
            var (email, _) = Backend.Account();

            Run(Mexicali, "tap btnLoginSocialIrLogin");
            LogIn(email, "secreto1");
            Assert.Equal("HomeActivity", Top);
            Assert.Equal(email, DortaVanApplication.Instance.Usuario.correo);

            // After a restart the app must reach HomeActivity with the same user again.
            Run("restart");
            Assert.Equal("HomeActivity", Top);
            Assert.Equal(email, DortaVanApplication.Instance.Usuario.correo);
        }

        [Fact]
        public void TheLoginFlagsBadFieldsAndShowsAWrongPasswordAndABlockedAccount()
        {
            var (email, _) = Backend.Account();
            // Submitting the empty form must flag both fields as required.
            Run(Mexicali, "tap btnLoginSocialIrLogin", "tap buttonLogin");
            Assert.Equal("Campo obligatorio.", Error("editTextLoginCorreo"));
            Assert.Equal("Campo obligatorio.", Error("editTextLoginPassword"));

            // An address without an at sign is rejected on the field itself, and no dialog opens.
            Run("type editTextLoginCorreo ana.correo.mx", "type editTextLoginPassword secreto1", "tap buttonLogin");
            Assert.Equal("Formato de correo no válido.", Error("editTextLoginCorreo"));
            Assert.Null(Dialog);

            Run("type editTextLoginCorreo " + email, "type editTextLoginPassword secreto2", "tap buttonLogin");
            Assert.Contains("Usuario o contraseña incorrectos.", Dialog);

            // The account is blocked on the backend before retrying with the right password;
            // dialog ok first closes the wrong-password dialog.
            Backend.Post("admin/bloquear", ("correo", email));
            Run("dialog ok", "type editTextLoginPassword secreto1", "tap buttonLogin");
            Assert.Contains("El usuario está bloqueado", Dialog);
            Assert.Equal("LoginHomeActivity", Top);
        }

        [Fact]
        public void APasswordRecoveredBySmsLogsIn()
        {
            var (email, phone) = Backend.Account();
            Run(Mexicali, "tap btnLoginSocialIrLogin", "tap buttonOlvideContrasena", "type editTextCelular " + phone, "tap buttonEnviarCodigo");
            // The first run of four digits in the newest SMS is taken as the recovery code.
            var code = Regex.Match(Backend.LastSms(phone), @"\d{4}").Value;
            // Types one digit per box, so a code of 4821 becomes editTextCodigo1 4 through
            // editTextCodigo4 1, followed by the confirm tap.
            Run(code.Select((d, i) => $"type editTextCodigo{i + 1} {d}").Append("tap buttonConfirmarCodigo").ToArray());

            // After the code is confirmed, the newest SMS carries a six-digit temporary password,
            // and the screen must show that same value.
            var temporal = Regex.Match(Backend.LastSms(phone), @"\d{6}").Value;
            Assert.Contains(temporal, Text("textViewConfirmarPassword"));
            Run("tap buttonIrLogin");
            Assert.Equal("LoginHomeActivity", Top);

            LogIn(email, temporal);
            Assert.Equal("HomeActivity", Top);
        }

        [Fact]
        public void APasswordRecoveredByEmailLogsIn()
        {
            var (email, phone) = Backend.Account();
            Run(Mexicali, "tap btnLoginSocialIrLogin", "tap buttonOlvideContrasena", "type editTextCorreo " + email, "tap buttonRecuperarContrasena");

            Assert.Equal("LoginHomeActivity", Top);
            // Even on the e-mail path, the temporary password is read from the phone's latest SMS
            // and must also appear in the open dialog.
            var temporal = Regex.Match(Backend.LastSms(phone), @"\d{6}").Value;
            Assert.Contains(temporal, Dialog);
            Run("dialog ok");
            LogIn(email, temporal);
            Assert.Equal("HomeActivity", Top);
        }

        [Fact]
        public void TheEditedNameAndPhotoShowInSettingsAndAreKeptByTheServer()
        {
            var perfil = SignedInAt<ConfiguracionActivity>();
            Run("tap btnIrEditarPerfil");
            // The edit form must open prefilled with the phone number returned by SignedInAt.
            Assert.Equal(perfil.telefono, Text("editTextPerfilTelefono"));

            Run("type editTextPerfilNombre Beatriz", "tap buttonCambiarFoto", "dialog ok", "pick " + Picture(), "tap buttonGuardarPerfil");
            Assert.Equal("ConfiguracionActivity", Top);
            // Only the first name was typed; the expected text adds the surnames that were already
            // on the account.
            Assert.Equal("Beatriz López Ruiz", Text("txtNombreUsuario"));
            Assert.Contains("src=base64:", Device.Describe(Device.Find("ivaUsuarioFoto")));
            Assert.Equal("Se ha actualizado el perfil correctamente.", Device.Toasts.Last());

            // Signs in again with the original password so that the checks below run on the
            // Usuario that login leaves, not on the edited copy.
            Device.Run(() => { _ = AuthViewModel.Instance.ClienteIniciarSesion(AuthMethods.Email, perfil.correo, "secreto1"); });
            Assert.Equal("Beatriz", DortaVanApplication.Instance.Usuario.nombre);
            Assert.False(string.IsNullOrEmpty(DortaVanApplication.Instance.Usuario.byteFoto));
        }

        [Fact]
        public void TheProfileFormFlagsBadFieldsAndShowsTheServerRefusal()
        {
            var (otherEmail, _) = Backend.Account();
            var perfil = SignedInAt<PerfilEditarActivity>();
            // A type command with no text leaves the name empty; 12345 has five digits where ten
            // are required.
            Run("type editTextPerfilNombre", "type editTextPerfilTelefono 12345", "tap buttonGuardarPerfil");
            Assert.Equal("Campo obligatorio.", Error("editTextPerfilNombre"));
            Assert.Equal("El teléfono debe tener 10 dígitos.", Error("editTextPerfilTelefono"));

            // The other account's e-mail makes the server refuse the save, while the form itself
            // passes validation.
            Run("type editTextPerfilNombre Beatriz", "type editTextPerfilTelefono " + perfil.telefono,
                "type editTextPerfilCorreo " + otherEmail, "tap buttonGuardarPerfil");
            Assert.Contains("El correo ya está registrado en otra cuenta.", Dialog);
            Assert.Equal("PerfilEditarActivity", Top);
            // A refused save must leave the app's user with its old name.
            Assert.Equal("Ana", DortaVanApplication.Instance.Usuario.nombre);
        }

        [Fact]
        public void TheChangedPasswordSignsInAfterARestart()
        {
            var (email, _) = Backend.Account();
            Run(Mexicali, "tap btnLoginSocialIrLogin");
            LogIn(email, "secreto1");
            // Opens the password screen directly on the device thread instead of navigating to it.
            Device.Run(() => Device.Top.StartActivity(typeof(PerfilContrasenaActivity)));

            Run("type editTextPasswordActual secreto1", "type editTextPasswordNueva nueva123", "type editTextPasswordConfirmar nueva123",
                "tap buttonGuardarContrasena");
            Assert.Equal("HomeActivity", Top);
            Assert.Equal("Tu contraseña fue cambiada.", Device.Toasts.Last());

            // The saved session must still sign in after the password has changed.
            Run("restart");
            Assert.Equal("HomeActivity", Top);
            Assert.Equal(email, DortaVanApplication.Instance.Usuario.correo);
        }

        [Fact]
        public void ThePasswordFormChecksTheNewPasswordAndTheCurrentOne()
        {
            SignedInAt<PerfilContrasenaActivity>();
            // The value nue 12 is six characters long, so it is refused for its space, not for its
            // length.
            Run("type editTextPasswordActual secreto1", "type editTextPasswordNueva nue 12", "tap buttonGuardarContrasena");
            Assert.Equal("La contraseña debe tener al menos 6 caracteres, sin espacios.", Error("editTextPasswordNueva"));

            Run("type editTextPasswordNueva nueva123", "type editTextPasswordConfirmar nueva124", "tap buttonGuardarContrasena");
            Assert.Equal("Las contraseñas no coinciden.", Error("editTextPasswordConfirmar"));

            // The confirmation is made to match again so that only the wrong current password is
            // left, and the server refuses it.
            Run("type editTextPasswordActual secreto2", "type editTextPasswordConfirmar nueva123", "tap buttonGuardarContrasena");
            Assert.Contains("La contraseña actual no es correcta.", Dialog);
            Assert.Equal("PerfilContrasenaActivity", Top);
        }
    }
}
