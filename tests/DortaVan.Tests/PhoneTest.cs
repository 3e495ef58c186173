using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Host;
using Android.Views;
using Android.Widget;
using DortaVan.PCL;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.ViewModels;
using TextPhone;
using Xunit;

namespace DortaVan.Tests
{
    /// <summary>
    /// A fresh phone with the app booted against the backend stand-in; a test drives it with the
    /// phone's own commands.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        public const string Mexicali = "gps 32.6245 -115.4523";

        /// <summary>A 1×1 PNG, as base64.</summary>
        protected const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";

        readonly string dataDir = Path.Combine(Path.GetTempPath(), "dortavan-phone-" + Guid.NewGuid().ToString("N"));
        protected readonly Phone Phone;
        protected Device Device => Phone.Device;

        protected PhoneTest()
        {
            _ = Backend.Url;
            Phone = new Phone(new Device(dataDir));
            Phone.Boot(typeof(DortaVanCliente.Droid.MainApplication).Assembly);
        }

        /// <summary>Runs the commands in order; a command the phone refuses fails the test.</summary>
        protected string Run(params string[] commands)
        {
            var screen = string.Concat(commands.Select(c =>
            {
                var printed = Phone.Run(c);
                Assert.DoesNotContain("\n! ", "\n" + printed);
                return printed;
            }));
            Assert.True(Device.Crashes.Count == 0, string.Join("\n", Device.Crashes));
            return screen;
        }

        protected string Top => Device.Top?.GetType().Name;

        protected string Text(string id) => Device.Find<TextView>(id).Text;

        protected string Error(string id) => Device.Find<TextView>(id).Error;

        protected bool Shown(string id) => Device.Find(id).Visibility == ViewStates.Visible;

        /// <summary>A tiny PNG file, as a gallery or camera would hand it over.</summary>
        protected string Picture()
        {
            var file = Path.Combine(dataDir, "foto.png");
            File.WriteAllBytes(file, Convert.FromBase64String(Png));
            return file;
        }

        /// <summary>Signs up a new client through the register screen; returns the e-mail and password.</summary>
        protected (string email, string password, string phone) Register(params string[] beforeContinue)
        {
            var (phone, email) = Backend.NewContact();
            Run(Mexicali, "tap btnLoginSocialIrRegistro");
            Run(beforeContinue);
            Run("type textViewNombre Ana", "type textViewApellidoPaterno López", "type textViewApellidoMaterno Ruiz",
                "type textViewPhone " + phone, "type textViewEmail " + email, "type textViewEmail1 " + email,
                "type textViewPassword secreto1", "type textViewPassword1 secreto1", "tap buttonContinue");
            var code = Regex.Match(Backend.LastSms(phone), @"\d{4}").Value;
            Run(code.Select((d, i) => $"type textViewCodigo{i + 1} {d}").Append("tap buttonEnviar").ToArray());
            return (email, "secreto1", phone);
        }

        /// <summary>
        /// Signs up a new client (with the given base64 photo) through the library on the phone's
        /// UI thread, as a finished sign-up leaves the app; no screen is opened.
        /// </summary>
        protected Profile SignedUp(string foto = null)
        {
            var (phone, email) = Backend.NewContact();
            var profile = new Profile { nombre = "Ana", paterno = "López", materno = "Ruiz", telefono = phone, correo = email, password = "secreto1", byteFoto = foto };
            Run(Mexicali);
            async Task SignUp()
            {
                await AuthViewModel.Instance.ClienteObtenerCodigoSeguridadRegistro(phone, email);
                await AuthViewModel.Instance.ClienteRegistrarUsuario(profile, AuthViewModel.Instance.codigoSeguridad.ToString());
            }
            Task signUp = null;
            Device.Run(() => signUp = SignUp());
            Assert.True(Device.WaitFor(() => signUp.IsCompleted));
            Assert.Equal(email, DortaVanApplication.Instance.Usuario?.correo);
            return profile;
        }

        /// <summary>Signs up a new client through the library and opens the given screen over the login screen.</summary>
        protected Profile SignedInAt<TActivity>()
        {
            var profile = SignedUp();
            Device.Run(() => Device.Top.StartActivity(typeof(TActivity)));
            Assert.True(Device.Crashes.Count == 0, string.Join("\n", Device.Crashes));
            Assert.Equal(typeof(TActivity).Name, Top);
            return profile;
        }

        public void Dispose()
        {
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
        }
    }
}
