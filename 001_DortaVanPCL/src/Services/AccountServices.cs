/*
 * Sends account requests to the DortaVan server: profile and photo updates, a password change,
 * phone and e-mail checks, and a per-company timer value. Each method builds a string dictionary
 * of form fields, creates a new RestApiClient with cApiKey, posts to a path taken from
 * DortaVanApiConfig and deserializes the JSON reply with Newtonsoft.Json into its container type.
 * Any exception, including a null deserialization result, is caught and turned into a container
 * whose Estatus carries ResponseTypes.CodigoNoConexion and a network message, so callers check
 * Estatus instead of catching. The profile and photo calls identify the user only through
 * DortaVanApplication.Instance.IdCliente, so that value must already hold the signed-in client's
 * id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.Services;

namespace DortaVan.PCL.Services
{
    /// <summary>
    /// Holds no state besides the key constant; every call creates its own RestApiClient, and
    /// nothing is cached between calls in this class.
    /// </summary>
    static class AccountServices
    {
        /// <summary>
        /// Key handed to every RestApiClient this class creates; all six methods use this same
        /// value.
        /// </summary>
        private const string cApiKey = "YOUR_API_KEY";

        /// <summary>
        /// The user id is read from DortaVanApplication.Instance.IdCliente, not from perfil, so it
        /// always updates the signed-in client.
        /// </summary>
        internal static async Task<EditProfileContainer> ClienteActualizarPerfil(Profile perfil)
        {
            try
            {
                // Profile fields are mapped to the server's form names, so perfil.correo goes out
                // as "email" and perfil.telefono as "celular". A null perfil throws here and ends
                // in the no-connection result below, not in an exception for the caller.
                Dictionary<string, string> cPairCollection = new Dictionary<string, string>()
                {
                { "usuarioId", DortaVanApplication.Instance.IdCliente.ToString()},
				{ "nombre", perfil.nombre},
                { "paterno", perfil.paterno},
                { "materno", perfil.materno},
                { "email", perfil.correo},
                { "celular", perfil.telefono}
				};

                RestApiClient cApiClient = new RestApiClient(cApiKey);

                var cResponse = await cApiClient.Post(DortaVanApiConfig.clienteActualizarUsuarioPath, cPairCollection, false);

                // Newtonsoft returns null for an empty reply and throws on malformed JSON; both
                // cases reach the catch block.
                EditProfileContainer cResult = JsonConvert.DeserializeObject<EditProfileContainer>(cResponse);

                // Turns a null result into an exception so it takes the same fallback path as a
                // transport failure.
                if (cResult == null) throw new System.Net.WebException("Null response");

                return cResult;
            }
            catch (Exception e)
            {
                // Network errors, parse errors and a null perfil all collapse into this one
                // result. Only Estatus is filled, other members keep their defaults, and the
                // caught exception is neither logged nor returned.
                return new EditProfileContainer()
                {
                    Estatus = new BaseModel
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    },
                };
            }
        }

        /// <summary>
        /// The photo string is sent unchanged under "Foto"; whatever encoding the caller used is
        /// what the server receives.
        /// </summary>
        internal static async Task<EditProfilePicture> ClienteActualizarFotoPerfil(string foto)
        {
            try
            {
                Dictionary<string, string> cPairCollection = new Dictionary<string, string>()
                {
                { "usuarioId", DortaVanApplication.Instance.IdCliente.ToString()},
                { "Foto", foto}
				};

                RestApiClient cApiClient = new RestApiClient(cApiKey);

                var cResponse = await cApiClient.Post(DortaVanApiConfig.clienteActualizarFotoUsuarioPath, cPairCollection, false);

                EditProfilePicture cResult = JsonConvert.DeserializeObject<EditProfilePicture>(cResponse);

                if (cResult == null) throw new System.Net.WebException("Null response");

                return cResult;
            }
            catch (Exception e)
            {
                // Same fallback as the profile update; only Estatus is set.
                return new EditProfilePicture()
                {
                    Estatus = new BaseModel
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    },
                };
            }
        }

        /// <summary>
        /// Unlike the other methods, identifies the user by correo instead of IdCliente and wraps
        /// the parsed reply in a BaseContainer instead of returning it directly.
        /// </summary>
        internal static async Task<BaseContainer<ActualizarContrasenaContainer>> ClienteActualizarContrasena(string correo, string contrasenaActual, string contrasenaNueva)
        {
            try
            {
                Dictionary<string, string> cPairCollection = new Dictionary<string, string>()
                {
                    { "user", correo},
                    { "pass", contrasenaActual},
                    { "newPass", contrasenaNueva}              
                };

                RestApiClient cApiClient = new RestApiClient(cApiKey);

                var cResponse = await cApiClient.Post(DortaVanApiConfig.clienteCambiarContrasenaPath, cPairCollection, false);

                ActualizarContrasenaContainer cResult = JsonConvert.DeserializeObject<ActualizarContrasenaContainer>(cResponse);

                if (cResult == null) throw new System.Net.WebException("Null response");

                // Success and CodigoOk here only mean that a non-null reply was parsed; whether
                // the server accepted the new password stays inside Data for the caller to read.
                return new BaseContainer<ActualizarContrasenaContainer>()
                {
                    Data = cResult,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk
                    },
                };
            }
            catch (Exception e)
            {
                // Data is not set on failure, so callers must check Estatus before reading it.
                return new BaseContainer<ActualizarContrasenaContainer>()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    },
                };
            }
        }

        /// <summary>
        /// Sends the number exactly as given, with no trimming or format check, and returns the
        /// server's container as parsed.
        /// </summary>
        internal static async Task<CheckTelefonoContainer> ClienteCheckTelefono(string telefono)
        {
            try
            {
                Dictionary<string, string> cPairCollection = new Dictionary<string, string>()
                {
                { "telefono", telefono}
            };

                RestApiClient cApiClient = new RestApiClient(cApiKey);

                var cResponse = await cApiClient.Post(DortaVanApiConfig.clienteValidarTelefonoClientePath, cPairCollection, false);

                CheckTelefonoContainer cResult = JsonConvert.DeserializeObject<CheckTelefonoContainer>(cResponse);

                if (cResult == null) throw new System.Net.WebException("Null response");

                return cResult;

            }
            catch (Exception e)
            {
                return new CheckTelefonoContainer()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    },
                };
            }
        }

        /// <summary>
        /// Fetches a timer value for the company id in empresa. Unlike the other methods, its
        /// failure result also carries a payload value.
        /// </summary>
        internal static async Task<TimerCliente> ObtenerTimerCliente(string empresa)
        {
            try
            {
                var collection = new Dictionary<string, string>()
                {
                   { "empresaId", empresa},
                };

                var api = new RestApiClient(cApiKey);

                string response = await api.Post(DortaVanApiConfig.obtenerTimerClientePath, collection, false);

                TimerCliente cResult = JsonConvert.DeserializeObject<TimerCliente>(response);

                if (cResult == null) throw new System.Net.WebException("Null response");
                // Writes the raw reply and the parsed Datos to the console; this happens only on
                // success, since failures leave the try block earlier.
                Console.WriteLine("~ DortaVanCliente>ObtenerTimerCliente :" + response);
                Console.WriteLine("~ DortaVanCliente>resultado.Datos :" + cResult.Datos.ToString());
                return cResult;

            }
            catch (Exception e)
            {
                // Callers still get Datos = 92 while Estatus reports no connection, so code that
                // reads only Datos carries on with that value.
                return new TimerCliente()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    },
                    Datos = 92
                };
            }
        }

        /// <summary>
        /// Same pattern as ClienteCheckTelefono, with the address sent under "correo".
        /// </summary>
        internal static async Task<CheckCorreoContainer> ClienteCheckCorreo(string correo)
        {
            try
            {
                Dictionary<string, string> cPairCollection = new Dictionary<string, string>()
                {
                { "correo", correo}
            };

                RestApiClient cApiClient = new RestApiClient(cApiKey);

                var cResponse = await cApiClient.Post(DortaVanApiConfig.clienteValidarCorreoClientePath, cPairCollection, false);

                CheckCorreoContainer cResult = JsonConvert.DeserializeObject<CheckCorreoContainer>(cResponse);

                if (cResult == null) throw new System.Net.WebException("Null response");

                return cResult;

            }
            catch (Exception e)
            {
                return new CheckCorreoContainer()
                {
                    Estatus = new BaseModel()
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    },
                };
            }
        }

    }
}
