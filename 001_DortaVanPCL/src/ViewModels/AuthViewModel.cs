/*
 * Drives login, registration, security-code and password-recovery calls through LoginServices and
 * reports each outcome through events. Successful logins copy the returned profile and its
 * configuracionApp into DortaVanApplication.Instance, and that is what IsLoggedIn and IdCliente
 * read. Registration and code validation chain into a second login call, so one call can end in
 * either a registration or validation event or a login event. The last code received from the
 * server is kept in codigoSeguridad, set to -1 after a failed request. CerrarSesion clears the
 * shared profile and drops this instance.
 */
using System;
using DortaVan.PCL.EventArgs;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.Services;
using System.Threading.Tasks;

namespace DortaVan.PCL.ViewModels
{
    public class AuthViewModel : BaseViewModel
    {
        static AuthViewModel _instance;

        public static AuthViewModel Instance
        {
            // Created on first read. Destroy, also called by CerrarSesion, makes the next read
            // return a new object whose events have no subscribers yet.
            get { return _instance ?? (_instance = new AuthViewModel()); }
        }

        public static void Destroy()
        {
            _instance = null;
        }

        //RESPUESTAS
        public event EventHandler<LoginEventArgs> OnIniciarSesionFinished;
        public event EventHandler<BaseEventArgs> OnRecuperarContrasenaFinished;
        public event EventHandler<BaseEventArgs> OnRegistrarClienteFinished;
        public event EventHandler<BaseEventArgs> OnValidarCodigoSeguridadFinished;
        public event EventHandler<BaseEventArgs> OnObtenerCodigoSeguridadFinished;
        public event EventHandler<BaseEventArgs> OnRecuperarContrasenaSMSFinished;
        public event EventHandler<BaseEventArgs> OnReenviarCodigoSeguridadFinished;

        //DATA

        public int codigoSeguridad { get; set; }

        //SERVICIOS

        public async Task<bool> ClienteIniciarSesion(AuthMethods method, string username, string password, bool? alternate = null)
        {
            // The method argument is not sent to the server; it is only echoed back in the event.
            var response = await LoginServices.ClienteLlamarLogin(username, password);

            if (response.ApiSuccess)
            {
                // With alternate set to true, a successful login does not replace the shared
                // profile or configuration; the event still carries the returned profile.
                if (alternate == null || alternate == false)
                {
                    DortaVanApplication.Instance.Usuario = response.Resultados;
                    DortaVanApplication.Instance.configuration = response.Resultados.configuracionApp;
                }


                OnIniciarSesionFinished?.Invoke(this, new LoginEventArgs()
                {
                    Method = method,
                    Success = true,
                    Username = username,
                    Password = password,
                    Usuario = response.Resultados,
                    Alternate = alternate
                });

                return true;
            }
            else
            {
                // Se guarda responses para poder obtener codigo de confirmacion
                DortaVanApplication.Instance.Usuario = response.Resultados;

                OnIniciarSesionFinished?.Invoke(this, new LoginEventArgs()
                {
                    Method = method,
                    Success = false,
                    Username = username,
                    Password = password,
                    Usuario = response.Resultados,
                    Message = response.ApiErrMessage,
                    Alternate = alternate
                });

                return false;
            }
        }

        public async Task<bool> ClienteIniciarSesionFB(AuthMethods method, string email, string token, string nombre, string apellido)
        {
            var response = await LoginServices.ClienteLlamarLoginFB(email, token, nombre, apellido);

            // Same flow as the email login, except the token is what goes into the event's
            // Password field and no Alternate value is passed along.
            if (response.ApiSuccess)
            {
                DortaVanApplication.Instance.Usuario = response.Resultados;
                DortaVanApplication.Instance.configuration = response.Resultados.configuracionApp;

                OnIniciarSesionFinished?.Invoke(this, new LoginEventArgs()
                {
                    Method = method,
                    Success = true,
                    Username = email,
                    Password = token,
                    Usuario = response.Resultados,
                });
                return true;
            }
            else
            {
                // Se guarda responses para poder obtener codigo de confirmacion
                DortaVanApplication.Instance.Usuario = response.Resultados;

                OnIniciarSesionFinished?.Invoke(this, new LoginEventArgs()
                {
                    Method = method,
                    Success = false,
                    Username = email,
                    Password = token,
                    Usuario = response.Resultados
                });
                return false;
            }
        }

        public async Task<bool> ClienteRegistrarUsuario(Profile newUser, string codigo, bool? alternate = null)
        {
            BaseContainer<RegistroContainer> response = await LoginServices.ClienteLlamarRegistrar(newUser, codigo);

            // Registration success alone does not log in. A second call with the new user's correo
            // and password does, and only that call's success makes the method return true.
            if (response.Data.ApiSuccess == true)
            {
                var loginResponse = await LoginServices.ClienteLlamarLogin(newUser.correo, newUser.password);

                if (loginResponse.ApiSuccess)
                {
                    DortaVanApplication.Instance.Usuario = loginResponse.Resultados;
                    DortaVanApplication.Instance.configuration = loginResponse.Resultados.configuracionApp;

                    OnIniciarSesionFinished?.Invoke(this, new LoginEventArgs()
                    {
                        Method = AuthMethods.Email,
                        Success = true,
                        Username = newUser.correo,
                        Password = newUser.password,
                        Usuario = loginResponse.Resultados,
                    });

                    return true;
                }
                else
                {
                    // Registered but the login failed: this reports through the login event, not
                    // OnRegistrarClienteFinished, and the method still returns false.
                    OnIniciarSesionFinished?.Invoke(this, new LoginEventArgs()
                    {
                        Method = AuthMethods.Email,
                        Success = false,
                        Message = loginResponse.ApiErrMessage,
                        Alternate = alternate
                    });
                }
            }
            else
            {
                OnRegistrarClienteFinished?.Invoke(this, new BaseEventArgs()
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });
            }

            return false;
        }

        public async Task ClienteValidarCodigoSeguridad(string correo, string codigo, string password, AuthMethods method)
        {
            // Two steps: validate the code, then log in with the supplied password. A validation
            // failure raises OnValidarCodigoSeguridadFinished; a login failure raises
            // OnIniciarSesionFinished.
            var response = await LoginServices.ClienteValidarCodigoSeguridad(correo, codigo);

            if (response.Data.ApiSuccess)
            {
                var loginResponse = await LoginServices.ClienteLlamarLogin(correo, password);
                if (loginResponse.ApiSuccess)
                {
                    DortaVanApplication.Instance.Usuario = loginResponse.Resultados;
                    DortaVanApplication.Instance.configuration = loginResponse.Resultados.configuracionApp;
                    OnIniciarSesionFinished?.Invoke(this, new LoginEventArgs()
                    {
                        Method = method,
                        Success = true,
                        Username = correo,
                        Password = password,
                        Usuario = loginResponse.Resultados,
                    });
                }
                else
                {
                    OnIniciarSesionFinished?.Invoke(this, new LoginEventArgs()
                    {
                        Method = method,
                        Success = false,
                        Message = loginResponse.ApiErrMessage
                    });
                }
            }
            else
            {
                OnValidarCodigoSeguridadFinished?.Invoke(this, new BaseEventArgs()
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });
            }
        }

        public async Task ClienteObtenerCodigoSeguridadRegistro(string telefono, string correo)
        {
            var response = await LoginServices.ClienteObtenerCodigoSeguridadRegistro(telefono, correo);

            if (response.Data.ApiSuccess)
            {
                // On success the server's code is kept. On failure -1 is stored, so a stale code
                // cannot be reused.
                codigoSeguridad = response.Data.codigoSeguridad;
                OnObtenerCodigoSeguridadFinished?.Invoke(this, new BaseEventArgs
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });
            }
            else
            {
                codigoSeguridad = -1;
                OnObtenerCodigoSeguridadFinished?.Invoke(this, new BaseEventArgs
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });

            }
        }

        public async Task ClienteReenviarCodigoSeguridadRegistro(string telefono, string correo)
        {
            // Same service call as ClienteObtenerCodigoSeguridadRegistro; only the event raised
            // differs, so screens can tell a resend apart from a first request.
            var response = await LoginServices.ClienteObtenerCodigoSeguridadRegistro(telefono, correo);

            if (response.Data.ApiSuccess)
            {
                codigoSeguridad = response.Data.codigoSeguridad;
                OnReenviarCodigoSeguridadFinished?.Invoke(this, new BaseEventArgs
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });
            }
            else
            {
                codigoSeguridad = -1;
                OnReenviarCodigoSeguridadFinished?.Invoke(this, new BaseEventArgs
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });

            }
        }

        public async Task ClienteObtenerCodigoSeguridadRecuperarPW(string telefono)
        {
            // The password-recovery path takes only the phone number but updates codigoSeguridad
            // the same way, -1 on failure.
            var response = await LoginServices.ClienteObtenerCodigoSeguridadRecuperarPW(telefono);

            if (response.Data.ApiSuccess)
            {
                codigoSeguridad = response.Data.codigoSeguridad;
                OnObtenerCodigoSeguridadFinished?.Invoke(this, new BaseEventArgs
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });
            }
            else
            {
                codigoSeguridad = -1;
                OnObtenerCodigoSeguridadFinished?.Invoke(this, new BaseEventArgs
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });

            }
        }

        public async Task ClienteReenviarCodigoSeguridadRecuperarPW(string telefono)
        {
            // Repeats the recovery request and reports through OnReenviarCodigoSeguridadFinished
            // instead of OnObtenerCodigoSeguridadFinished.
            var response = await LoginServices.ClienteObtenerCodigoSeguridadRecuperarPW(telefono);

            if (response.Data.ApiSuccess)
            {
                codigoSeguridad = response.Data.codigoSeguridad;
                OnReenviarCodigoSeguridadFinished?.Invoke(this, new BaseEventArgs
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });
            }
            else
            {
                codigoSeguridad = -1;
                OnReenviarCodigoSeguridadFinished?.Invoke(this, new BaseEventArgs
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });

            }
        }

        public async Task ClienteRecuperarContrasenaSMS(string telefono)
        {
            var response = await LoginServices.ClienteRecuperarContrasenaSMS(telefono);

            // Both branches raise the same event with the same fields, so subscribers learn the
            // outcome only from Success.
            if (response.Data.ApiSuccess)
                OnRecuperarContrasenaSMSFinished?.Invoke(this, new BaseEventArgs
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });
            else
                OnRecuperarContrasenaSMSFinished?.Invoke(this, new BaseEventArgs
                {
                    Success = response.Data.ApiSuccess,
                    Message = response.Data.ApiErrMessage
                });
        }

        public async Task<bool> ClienteRegistrarUsuarioFB(Profile newUser)
        {
            var response = await LoginServices.ClienteLlamarRegistrarFB(newUser);

            // This path tests Estatus.IsSuccessful where the other login methods test ApiSuccess.
            // The follow-up login uses the plain email and password call with newUser's values.
            if (response.Estatus.IsSuccessful)
            {
                var loginResponse = await LoginServices.ClienteLlamarLogin(newUser.correo, newUser.password);

                if (loginResponse.Estatus.IsSuccessful)
                {
                    DortaVanApplication.Instance.Usuario = loginResponse.Resultados;
                    DortaVanApplication.Instance.configuration = loginResponse.Resultados.configuracionApp;

                    OnIniciarSesionFinished?.Invoke(this, new LoginEventArgs()
                    {
                        Method = AuthMethods.Facebook,
                        Success = true,
                        Username = newUser.correo,
                        Password = newUser.password,
                        Usuario = loginResponse.Resultados
                    });

                    return true;
                }
                else
                {
                    // Every failure here, in registration or in the follow-up login, is reported
                    // through OnIniciarSesionFinished with the Facebook method.
                    OnIniciarSesionFinished?.Invoke(this, new LoginEventArgs()
                    {
                        Method = AuthMethods.Facebook,
                        Success = false,
                        Message = loginResponse.Estatus.Message
                    });
                }
            }
            else
            {
                OnIniciarSesionFinished?.Invoke(this, new LoginEventArgs()
                {
                    Method = AuthMethods.Facebook,
                    Success = false,
                    Message = response.Estatus.Message
                });
            }

            return false;
        }

        public async Task<bool> ClienteRecuperarPassword(string email)
        {
            var response = await LoginServices.ClienteLlamarRecuperarContrasena(email);

            // The event fires whatever the outcome, and the returned bool repeats its Success
            // value.
            OnRecuperarContrasenaFinished?.Invoke(this, new BaseEventArgs()
            {
                Success = response.Estatus.IsSuccessful,
                Message = response.Estatus.Message
            });

            return response.Estatus.IsSuccessful;
        }

        public void CerrarSesion()
        {
            // Destroy only clears the static reference, so this object still finishes its IsBusy
            // toggle afterwards. DortaVanApplication itself is not destroyed, only its Usuario is
            // cleared.
            IsBusy = true;
            DortaVanApplication.Instance.Usuario = null;
            Destroy();
            IsBusy = false;
        }
    }
}
