/*
 * Sends the client app's login, registration, security-code and password-recovery requests to the
 * DortaVan backend, and turns each reply into a result object instead of an exception. Every
 * method follows the same steps: build a string-to-string form dictionary, create a new
 * RestApiClient, POST to a path from DortaVanApiConfig, and deserialize the JSON. Device and app
 * fields come from the shared DortaVanApplication.Instance. Any exception inside a method,
 * including a null reply turned into a WebException, yields a container with ResponseCode
 * CodigoNoConexion, so callers branch on the response code.
 */
using Newtonsoft.Json;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Auth;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace DortaVan.PCL.Services
{
    /// <summary>
    /// Servicios Login
    /// </summary>
    internal static class LoginServices
    {
        /// <summary>
        /// Service Login App Cliente
        /// </summary>
        internal static async Task<ProfileContainer> ClienteLlamarLogin(string username, string password, bool? alternate = default(bool?))
        {
            // The dictionary build also sits inside the try, so a null DeviceInformation or
            // applicationInformation ends as the same no-connection result as a network failure.
            try
            { 
                // The device and app fields come from DortaVanApplication.Instance, so its
                // DeviceInformation and applicationInformation must be set before any login call.
                var postObject = new Dictionary<string, string>
                {
                    {"sUsuario", username},
                    {"sPassword", password},
                    { "dispositivoId", DortaVanApplication.Instance.DeviceInformation.DeviceId },
                    { "platform", DortaVanApplication.Instance.DeviceInformation.DevicePlatform },
                    { "appName", DortaVanApplication.Instance.applicationInformation.AppName },
                    { "uuid", DortaVanApplication.Instance.DeviceInformation.UUID },
                    { "version", DortaVanApplication.Instance.applicationInformation.AppVersion }
                };

                // A new client is built for each call, and this class keeps no client or
                // connection state between requests.
                RestApiClient cliente = new RestApiClient("YOUR_REST_API_PUBLIC_KEY");

                //determinar el URL de acuerdo a la URL anterior que el usuario selecciono
                string URLToPost = DortaVanApiConfig.clienteLoginPath;

                //si es un switch retry
                if (alternate != null && alternate == true)
                {
                    // Only a true alternate reaches this switch, and null or false keep the
                    // default login path. The city path follows the API number already stored in
                    // DortaVanApiConfig; for example, alternate true with URL_API_NUMBER 2 posts
                    // to clienteLoginPath_MEXICALI.
                    switch (DortaVanApiConfig.URL_API_NUMBER)
                    {
                        case 1:

                            URLToPost = DortaVanApiConfig.clienteLoginPath_TIJUANA;

                            break;
                        case 2:

                            URLToPost = DortaVanApiConfig.clienteLoginPath_MEXICALI;

                            break;
                        default:

                            // Any other number, such as 0 or 3, falls back to the same path used
                            // when alternate is not true.
                            URLToPost = DortaVanApiConfig.clienteLoginPath;

                            break;
                    }
                }
                
                // ConfigureAwait(false) lets the rest of this method run without returning to the
                // caller's synchronization context, so nothing after this await may touch UI
                // objects.
                string json = await cliente.Post(URLToPost, postObject).ConfigureAwait(false);

                // The ProfileContainer is returned as the server sent it, so its Estatus carries
                // the server's own outcome; a rejected login that arrives as valid JSON is not an
                // exception here.
                var objetoResponse = JsonConvert.DeserializeObject<ProfileContainer>(json);

                // A literal null JSON body deserializes to null, and throwing moves that case into
                // the catch below so it reports the no-connection code like a transport failure.
                if (objetoResponse == null)
                    throw new WebException("Null response");

                return objetoResponse;
            }
            catch (Exception ex)
            {
                // The fallback sets only Estatus with ResponseCode and Message, and the other
                // members keep ProfileContainer's defaults, so callers must check ResponseCode
                // before reading profile data.
                return new ProfileContainer()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    }
                };
            }
        }
        
        /// <summary>
        /// Service Login App Cliente
        /// </summary>
        internal static async Task<ProfileContainer> ClienteLlamarLoginFB(string username, string password,
            string firstName, string lastName)
        {
            // Sends the same form as ClienteLlamarLogin plus firstName and lastName, but always
            // posts to clienteLoginFBPath with no alternate-city switch.
            try
            {
                // Keys in a collection initializer must be distinct; a repeated key would throw
                // ArgumentException, which the catch would report as a no-connection failure.
                var postObject = new Dictionary<string, string>
                {
                    {"sUsuario", username},
                    {"sPassword", password},
                    {"firstName", firstName},
                    {"lastName", lastName},
                    {"dispositivoId", DortaVanApplication.Instance.DeviceInformation.DeviceId},
                    {"platform", DortaVanApplication.Instance.DeviceInformation.DevicePlatform},
                    {"appName", DortaVanApplication.Instance.applicationInformation.AppName},
                    {"uuid", DortaVanApplication.Instance.DeviceInformation.UUID},
                    {"version", DortaVanApplication.Instance.applicationInformation.AppVersion}
                };

                RestApiClient cliente = new RestApiClient("YOUR_REST_API_PUBLIC_KEY");

                string json = await cliente.Post(DortaVanApiConfig.clienteLoginFBPath, postObject).ConfigureAwait(false);

                var objetoResponse = JsonConvert.DeserializeObject<ProfileContainer>(json);

                if (objetoResponse == null)
                    throw new WebException("Null response");

                return objetoResponse;
            }
            catch (Exception ex)
            {
                return new ProfileContainer()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    }
                };
            }
        }
        
        /// <summary>
        /// Service Registrar App Cliente
        /// </summary>
        internal static async Task<BaseContainer<RegistroContainer>> ClienteLlamarRegistrar(Profile profile, string codigo)
        {
            try
            {
                // codigo carries the security code the user typed, so the server checks that the
                // phone is theirs; the photo goes as the string held in profile.byteFoto.
                var postObject = new Dictionary<string, string>
                {
                    {"Nombre", profile.nombre},
                    {"Paterno", profile.paterno},
                    {"Materno", profile.materno},
                    {"Celular", profile.telefono},
                    {"EmpresaId", DortaVanApplication.Instance.IdEmpresaCliente.ToString()},
                    {"Email", profile.correo},
                    {"contrasenia", profile.password},
                    {"codigo", codigo},
                    {"sFoto", profile.byteFoto}
                };

                RestApiClient cliente = new RestApiClient("YOUR_REST_API_PUBLIC_KEY");

                string json = await cliente.Post(DortaVanApiConfig.clienteRegistrarUsuarioPath, postObject).ConfigureAwait(false);

                // Unlike the login methods, the reply is parsed as a bare RegistroContainer and
                // wrapped below, so the server's registration outcome lives inside Data.
                var objetoResponse = JsonConvert.DeserializeObject<RegistroContainer>(json);

                if (objetoResponse == null)
                    throw new WebException("Null response");

                // Success and CodigoOk are set whenever any non-null JSON arrives, whatever the
                // server reported inside RegistroContainer; this wrapper only means the call
                // reached the server and parsed.
                return new BaseContainer<RegistroContainer>() { Data = objetoResponse, Estatus = new BaseModel() { Success = true, Message = "", ResponseCode = ResponseTypes.CodigoOk} };
            }
            catch (Exception ex)
            {
                // On failure Data stays unset, so callers must test ResponseCode before using
                // Data.
                return new BaseContainer<RegistroContainer>()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    }
                };
            }
        }

        /// <summary>
        /// Service Registrar App Cliente FB
        /// </summary>
        internal static async Task<BaseContainer> ClienteLlamarRegistrarFB(Profile profile)
        {
            try
            {
                // The profile fields go as one nested JSON string under the info key, because the
                // form carries only string values; id is profile.Id rendered with ToString.
                var info = new Dictionary<string, string>
                {
                    {"id", profile.Id.ToString()},
                    {"email", profile.correo},
                    {"first_name", profile.nombre},
                    {"last_name", profile.paterno}
                };

                // sUsuario is the e-mail address, and the device and app fields match those sent
                // by the login methods.
                var postObject = new Dictionary<string, string>
                {
                    {"sUsuario", profile.correo},
                    {"sPassword", profile.password},
                    {"info", JsonConvert.SerializeObject(info)},
                    {"dispositivoId", DortaVanApplication.Instance.DeviceInformation.DeviceId},
                    {"platform", DortaVanApplication.Instance.DeviceInformation.DevicePlatform},
                    {"appName", DortaVanApplication.Instance.applicationInformation.AppName},
                    {"uuid", DortaVanApplication.Instance.DeviceInformation.UUID},
                    {"version", DortaVanApplication.Instance.applicationInformation.AppVersion}
                };

                RestApiClient cliente = new RestApiClient("YOUR_REST_API_PUBLIC_KEY");

                string json = await cliente.Post(DortaVanApiConfig.clienteRegistrarUsuarioFBPath, postObject).ConfigureAwait(false);

                // The server's own BaseContainer is returned unwrapped, unlike
                // ClienteLlamarRegistrar.
                var objetoResponse = JsonConvert.DeserializeObject<BaseContainer>(json);

                if (objetoResponse == null)
                    throw new WebException("Null response");

                return objetoResponse;
            }
            catch (Exception ex)
            {
                return new BaseContainer()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    }
                };
            }
        }

        /// <summary>
        /// Recuperar Contraseña
        /// </summary>
        internal static async Task<BaseContainer> ClienteLlamarRecuperarContrasena(string correo)
        {
            try
            {
                // isCliente is sent as the string "true" because every form value is a string.
                var postObject = new Dictionary<string, string>
                {
                    {"correo", correo},
                    {"isCliente", "true"},
                };

                RestApiClient cliente = new RestApiClient("YOUR_REST_API_PUBLIC_KEY");

                string json = await cliente.Post(DortaVanApiConfig.clienteRecuperarContrasenaPath, postObject).ConfigureAwait(false);

                // The server's BaseContainer passes through, so its Estatus is the server's own
                // result for the recovery request.
                var objetoResponse = JsonConvert.DeserializeObject<BaseContainer>(json);

                if (objetoResponse == null)
                    throw new WebException("Null response");

                return objetoResponse;
            }
            catch (Exception ex)
            {
                return new BaseContainer()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    }
                };
            }
        }

        /// <summary>
        /// Validar Código de seguridad
        /// </summary>
        internal static async Task<BaseContainer<CodigoSeguridadContainer>> ClienteValidarCodigoSeguridad(string correo,
            string codigo)
        {
            try
            {
                // Sends the e-mail with the code the user entered, and the server's answer comes
                // back inside CodigoSeguridadContainer.
                var postObject = new Dictionary<string, string>
                {
                    {"correo", correo},
                    {"codigo", codigo},
                };

                RestApiClient cliente = new RestApiClient("YOUR_REST_API_PUBLIC_KEY");

                string json = await cliente.Post(DortaVanApiConfig.clienteValidarCodigoSeguridadPath, postObject).ConfigureAwait(false);

                var objetoResponse = JsonConvert.DeserializeObject<CodigoSeguridadContainer>(json);

                if (objetoResponse == null)
                    throw new WebException("Null response");

                // As with registration, CodigoOk here only says the reply parsed, and the server's
                // answer about the code must be read from Data.
                return new BaseContainer<CodigoSeguridadContainer>() { Data = objetoResponse, Estatus = new BaseModel() { Success = true, Message = "", ResponseCode = ResponseTypes.CodigoOk } };
            }
            catch (Exception ex)
            {
                return new BaseContainer<CodigoSeguridadContainer>()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    }
                };
            }
        }

        /// <summary>
        /// Obtener Código de seguridad
        /// </summary>
        internal static async Task<BaseContainer<ObtenerCodigoSeguridadContainer>>
            ClienteObtenerCodigoSeguridadRegistro(string telefono, string correo)
        {
            try
            {
                // The registration variant asks for a code using both phone and e-mail, while
                // ClienteObtenerCodigoSeguridadRecuperarPW sends only the phone to a different
                // path.
                var postObject = new Dictionary<string, string>
                {
                    {"telefono", telefono},
                    {"correo", correo}
                };

                RestApiClient cliente = new RestApiClient("YOUR_REST_API_PUBLIC_KEY");

                string json = await cliente.Post(DortaVanApiConfig.clienteObtenerCodigoSeguridadPath, postObject).ConfigureAwait(false);

                var objetoResponse = JsonConvert.DeserializeObject<ObtenerCodigoSeguridadContainer>(json);

                if (objetoResponse == null)
                    throw new WebException("Null response");

                // Any non-null reply is wrapped as a success, and the server's own result is
                // inside Data.
                return new BaseContainer<ObtenerCodigoSeguridadContainer>() { Data = objetoResponse, Estatus = new BaseModel() { Success = true, Message = "", ResponseCode = ResponseTypes.CodigoOk } };
            }
            catch (Exception ex)
            {
                return new BaseContainer<ObtenerCodigoSeguridadContainer>()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    }
                };
            }
        }

        /// <summary>
        /// Obtener Código de seguridad
        /// </summary>
        internal static async Task<BaseContainer<ObtenerCodigoSeguridadContainer>>
            ClienteObtenerCodigoSeguridadRecuperarPW(string telefono)
        {
            try
            {
                // Only telefono is sent, to clienteObtenerCodigoSeguridadRecuperarPWPath, and the
                // reply type is the same ObtenerCodigoSeguridadContainer as in the registration
                // variant.
                var postObject = new Dictionary<string, string>
                {
                    {"telefono", telefono},
                };

                RestApiClient cliente = new RestApiClient("YOUR_REST_API_PUBLIC_KEY");

                string json = await cliente.Post(DortaVanApiConfig.clienteObtenerCodigoSeguridadRecuperarPWPath, postObject).ConfigureAwait(false);

                var objetoResponse = JsonConvert.DeserializeObject<ObtenerCodigoSeguridadContainer>(json);

                if (objetoResponse == null)
                    throw new WebException("Null response");

                return new BaseContainer<ObtenerCodigoSeguridadContainer>() { Data = objetoResponse, Estatus = new BaseModel() { Success = true, Message = "", ResponseCode = ResponseTypes.CodigoOk } };
            }
            catch (Exception ex)
            {
                return new BaseContainer<ObtenerCodigoSeguridadContainer>()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    }
                };
            }
        }

        /// <summary>
        /// Service Recuperar Contrasena SMS App Cliente
        /// </summary>
        internal static async Task<BaseContainer<RecuperarContraseniaSMSContainer>> ClienteRecuperarContrasenaSMS(
            string telefono)
        {
            try
            {
                // Like ClienteLlamarRecuperarContrasena, this sends isCliente as "true", but it
                // names the account by phone rather than e-mail and posts to the SMS recovery
                // path.
                var postObject = new Dictionary<string, string>
                {
                    {"telefono", telefono},
                    {"isCliente", "true"},
                };

                RestApiClient cliente = new RestApiClient("YOUR_REST_API_PUBLIC_KEY");

                string json = await cliente.Post(DortaVanApiConfig.clienteRecuperarContrasenaSMSPath, postObject).ConfigureAwait(false);

                var objetoResponse = JsonConvert.DeserializeObject<RecuperarContraseniaSMSContainer>(json);

                if (objetoResponse == null)
                    throw new WebException("Null response");

                // The SMS result is wrapped with Success true and CodigoOk as soon as any non-null
                // reply parses.
                return new BaseContainer<RecuperarContraseniaSMSContainer>() { Data = objetoResponse, Estatus = new BaseModel() { Success = true, Message = "", ResponseCode = ResponseTypes.CodigoOk } };
            }
            catch (Exception ex)
            {
                // Failure again yields CodigoNoConexion with Data unset, the same fallback code
                // used by every other method in this class.
                return new BaseContainer<RecuperarContraseniaSMSContainer>()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    }
                };
            }
        }
    }
}
