/*
 * Wraps AccountServices calls and reports each outcome through a matching event rather than a
 * return value; only the timer lookup returns its number directly. A caller subscribes to the
 * event and then awaits the method. Every event-raising method raises its event on both success
 * and failure, carrying the server's message. A successful photo upload also writes into the
 * shared DortaVanApplication profile, and the latest phone and email check results are kept in
 * checkTelefono and checkCorreo.
 */
using DortaVan.PCL.EventArgs;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.Services;
using System;
using System.Threading.Tasks;

namespace DortaVan.PCL.ViewModels
{
    public class AccountViewModel : BaseViewModel
    {
        static AccountViewModel _instance;

        public static AccountViewModel Instance
        {
            // Created on first read. After Destroy the next read builds a new object, and handlers
            // attached to the old one no longer hear its events.
            get { return _instance ?? (_instance = new AccountViewModel()); }
        }

        public static void Destroy()
        {
            _instance = null;
        }

        //Responses
        public event EventHandler<ActualizarCuentaEventArgs> OnActualizarCuentaFinished;
        public event EventHandler<BaseEventArgs> OnUploadProfilePictureFinished;
        public event EventHandler<ActualizarPasswordEventArgs> OnActualizarPasswordFinished;
        public event EventHandler<BaseEventArgs> OnCheckTelefonoValidoFinished;
        public event EventHandler<BaseEventArgs> OnCheckCorreoValidoFinished;

        //Data
        public CheckTelefonoContainer checkTelefono { get; set; } = new CheckTelefonoContainer();
        public CheckCorreoContainer checkCorreo { get; set; } = new CheckCorreoContainer();

        //Services
        public async Task ClienteActualizarPerfil(Profile perfil)
        {
            var response = await AccountServices.ClienteActualizarPerfil(perfil);

            // On success the event carries the submitted perfil. The shared
            // DortaVanApplication.Usuario is not touched here.
            if (response.ApiSuccess)
                OnActualizarCuentaFinished?.Invoke(this, new ActualizarCuentaEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString, Usuario = perfil });
            else
                OnActualizarCuentaFinished?.Invoke(this, new ActualizarCuentaEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
        }

        public async Task ClienteActualizarFotoPerfil(Profile perfil, string profilePicture)
        {
            var response = await AccountServices.ClienteActualizarFotoPerfil(profilePicture);

            if (response.ApiSuccess)
            {
                // This needs a session: with Usuario null it throws before either event is raised.
                DortaVanApplication.Instance.Usuario.byteFoto = profilePicture;
                OnUploadProfilePictureFinished?.Invoke(this, new BaseEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
            else
            {
                OnUploadProfilePictureFinished?.Invoke(this, new BaseEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }

            // Runs whatever the upload result was, so OnActualizarCuentaFinished always follows
            // OnUploadProfilePictureFinished.
            await ClienteActualizarPerfil(perfil);
        }

        public async Task ClienteCheckTelefono(string telefono)
        {
            var response = await AccountServices.ClienteCheckTelefono(telefono);

            if (response.Estatus.IsSuccessful)
            {
                // Written only on success, so a failed check leaves the previous result in place.
                checkTelefono.IsTelefonoValido = response.IsTelefonoValido;
                OnCheckTelefonoValidoFinished?.Invoke(this, new BaseEventArgs { Success = true, Message = response.Estatus.Message });
            }
            else
            {
                OnCheckTelefonoValidoFinished?.Invoke(this, new BaseEventArgs { Success = false, Message = response.Estatus.Message });
            }
        }

        public async Task ClienteCheckCorreo(string correo)
        {
            var response = await AccountServices.ClienteCheckCorreo(correo);

            if (response.Estatus.IsSuccessful)
            {
                // Same rule as the phone check: a failed call keeps the earlier IsCorreoValido.
                checkCorreo.IsCorreoValido = response.IsCorreoValido;
                OnCheckCorreoValidoFinished?.Invoke(this, new BaseEventArgs { Success = true, Message = response.Estatus.Message });
            }
            else
            {
                OnCheckCorreoValidoFinished?.Invoke(this, new BaseEventArgs { Success = false, Message = response.Estatus.Message });
            }
        }

        public async Task<int> ObtenerTimerCliente(string empresa)
        {
            var response = await AccountServices.ObtenerTimerCliente(empresa);
            // Datos is returned without any look at the response status.
            return response.Datos;
        }

        public async Task ClienteActualizarContrasena(string correo, string contrasenaActual, string contrasenaNueva)
        {
            var response = await AccountServices.ClienteActualizarContrasena(correo, contrasenaActual, contrasenaNueva);

            // Only a successful change puts the email and the new password into the event; on
            // failure both stay unset.
            if (response.Data.ApiSuccess)
                OnActualizarPasswordFinished?.Invoke(this, new ActualizarPasswordEventArgs { Success = response.Data.ApiSuccess, Message = response.Data.ApiErrMessage, Username = correo, Password = contrasenaNueva });
            else
                OnActualizarPasswordFinished?.Invoke(this, new ActualizarPasswordEventArgs { Success = response.Data.ApiSuccess, Message = response.Data.ApiErrMessage });
        }
    }
}
