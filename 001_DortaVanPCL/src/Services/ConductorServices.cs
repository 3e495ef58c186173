/*
 * Calls the DortaVan server for driver data: one driver's documents, and the signed-in client's
 * preferred drivers as a plain list, a list queried with a start coordinate, a lookup by phone,
 * and add and remove calls. Each method packs its arguments into a string dictionary, posts it
 * through a new RestApiClient built with cApiKey to a path from DortaVanApiConfig, and
 * deserializes the JSON reply with Newtonsoft.Json. A null reply is raised as a WebException, and
 * every exception is caught and replaced by a container whose Estatus holds
 * ResponseTypes.CodigoNoConexion and a network message. All methods except the documents and
 * delete calls send DortaVanApplication.Instance.IdCliente as clienteID, so that id must be set
 * first.
 */
using Newtonsoft.Json;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Conductor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DortaVan.PCL.Services
{
    /// <summary>
    /// Holds no state besides the key; each of the six methods creates its own RestApiClient per
    /// call.
    /// </summary>
    static class ConductorServices
    {
        /// <summary>
        /// Key passed to every RestApiClient in this class; all six methods share this value.
        /// </summary>
        private const string cApiKey = "YOUR_API_KEY";

        /// <summary>
        /// Only conductorID is sent, so this call does not read IdCliente and can run before a
        /// client id is set.
        /// </summary>
        internal static async Task<DocumentoConductorContainer> ClienteObtenerDocumentosConductor(string conductorID)
        {
            try
            {
                Dictionary<string, string> cPairCollection = new Dictionary<string, string>()
                {
                    { "conductorID", conductorID}
                };

                RestApiClient cApiClient = new RestApiClient(cApiKey);
                var cResponse = await cApiClient.Post(DortaVanApiConfig.clienteObtenerDocumentosConductorPath, cPairCollection, false);
                // An empty reply deserializes to null and malformed JSON throws; both end in the
                // catch block below.
                DocumentoConductorContainer cResult = JsonConvert.DeserializeObject<DocumentoConductorContainer>(cResponse);

                // Sends a null result down the same fallback path as a transport failure.
                if (cResult == null) throw new System.Net.WebException("Null response");

                return cResult;
            }
            catch (Exception e)
            {
                // Network, parse and null-reply failures all produce this result. Only Estatus is
                // filled, and the caught exception is not kept.
                return new DocumentoConductorContainer()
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
        /// Lists preferred drivers for the signed-in client, read from
        /// DortaVanApplication.Instance.IdCliente.
        /// </summary>
        internal static async Task<ConductorPreferidoContainer> ClienteObtenerConductorPreferido()
        {
            try
            {
                Dictionary<string, string> cPairCollection = new Dictionary<string, string>()
                {
                    { "clienteID", DortaVanApplication.Instance.IdCliente.ToString()}
                };

                RestApiClient cApiClient = new RestApiClient(cApiKey);
                var cResponse = await cApiClient.Post(DortaVanApiConfig.clienteObtenerConductoresPreferidosPath, cPairCollection, false);
                ConductorPreferidoContainer cResult = JsonConvert.DeserializeObject<ConductorPreferidoContainer>(cResponse);

                if (cResult == null) throw new System.Net.WebException("Null response");

                return cResult;
            }
            catch (Exception e)
            {
                // Only Estatus is set, so any list member keeps its default; callers must check
                // Estatus before reading it.
                return new ConductorPreferidoContainer()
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
        /// Sends the same clienteID as ClienteObtenerConductorPreferido plus the start coordinate,
        /// and parses the reply into its own container type.
        /// </summary>
        internal static async Task<ConductorPreferidoTiempoContainer> ClienteObtenerConductorPreferidoTiempo(double latitudInicio, double longitudInicio)
        {
            try
            {
                // The coordinates go out in the invariant culture, so 19.43 is sent as "19.43"
                // whatever the device culture.
                Dictionary<string, string> cPairCollection = new Dictionary<string, string>()
                {
                    { "clienteID", DortaVanApplication.Instance.IdCliente.ToString()},
                    { "latitudInicio", latitudInicio.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    { "longitudInicio", longitudInicio.ToString(System.Globalization.CultureInfo.InvariantCulture)}
                };

                RestApiClient cApiClient = new RestApiClient(cApiKey);
                var cResponse = await cApiClient.Post(DortaVanApiConfig.clienteObtenerConductoresPreferidosTiempoPath, cPairCollection, false);
                ConductorPreferidoTiempoContainer cResult = JsonConvert.DeserializeObject<ConductorPreferidoTiempoContainer>(cResponse);

                if (cResult == null) throw new System.Net.WebException("Null response");

                return cResult;
            }
            catch (Exception e)
            {
                // Same fallback shape as the other calls: only Estatus is populated.
                return new ConductorPreferidoTiempoContainer()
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
        /// Sends the phone together with the signed-in client's id and reuses
        /// ConductorPreferidoContainer, so its reply can be handled like the plain preferred-driver
        /// list.
        /// </summary>
        internal static async Task<ConductorPreferidoContainer> ClienteObtenerConductorPreferidoByTelefono(string telefono)
        {
            try
            {
                Dictionary<string, string> cPairCollection = new Dictionary<string, string>()
                {
                    { "telefono", telefono},
                    { "clienteID", DortaVanApplication.Instance.IdCliente.ToString()},
                };

                RestApiClient cApiClient = new RestApiClient(cApiKey);
                var cResponse = await cApiClient.Post(DortaVanApiConfig.clienteObtenerConductoresPreferidosByTelefonoPath, cPairCollection, false);
                ConductorPreferidoContainer cResult = JsonConvert.DeserializeObject<ConductorPreferidoContainer>(cResponse);

                if (cResult == null) throw new System.Net.WebException("Null response");

                return cResult;
            }
            catch (Exception e)
            {
                // On failure the caller gets an empty container with the no-connection code, the
                // same as from the plain list.
                return new ConductorPreferidoContainer()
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
        /// Sends the signed-in client's id and the driver id under "conductorID". Calling twice
        /// with the same id sends two identical requests; only the server's reply in Estatus shows
        /// how it treats the repeat.
        /// </summary>
        internal static async Task<ConductorPreferidoGuardar> ClienteAgregarConductorPreferido(string idConductor)
        {
            try
            {
                Dictionary<string, string> cPairCollection = new Dictionary<string, string>()
                {
                    { "clienteID", DortaVanApplication.Instance.IdCliente.ToString()},
                    { "conductorID", idConductor},
                };

                RestApiClient cApiClient = new RestApiClient(cApiKey);
                var cResponse = await cApiClient.Post(DortaVanApiConfig.clienteAgregarConductoresPreferidosPath, cPairCollection, false);
                ConductorPreferidoGuardar cResult = JsonConvert.DeserializeObject<ConductorPreferidoGuardar>(cResponse);

                if (cResult == null) throw new System.Net.WebException("Null response");

                return cResult;
            }
            catch (Exception e)
            {
                // Only Estatus is filled here, so a failed add returns no data from the server.
                return new ConductorPreferidoGuardar()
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
        /// Sends a single value under "ConnductorFavoritoID", a different key from the
        /// "conductorID" used when adding, and sends no clienteID.
        /// </summary>
        internal static async Task<ConductorPreferidoEliminar> ClienteEliminarConductorPreferido(string conductorPreferidoID)
        {
            try
            {
                Dictionary<string, string> cPairCollection = new Dictionary<string, string>()
                {
                    { "ConnductorFavoritoID", conductorPreferidoID}
                };

                RestApiClient cApiClient = new RestApiClient(cApiKey);
                var cResponse = await cApiClient.Post(DortaVanApiConfig.clienteEliminarConductoresPreferidosPath, cPairCollection, false);
                ConductorPreferidoEliminar cResult = JsonConvert.DeserializeObject<ConductorPreferidoEliminar>(cResponse);

                if (cResult == null) throw new System.Net.WebException("Null response");

                return cResult;
            }
            catch (Exception e)
            {
                // A failed removal returns this same no-connection status as every other call in
                // this class.
                return new ConductorPreferidoEliminar()
                {
                    Estatus = new BaseModel
                    {
                        ResponseCode = ResponseTypes.CodigoNoConexion,
                        Message = "Hubo un problema al conectarse con la red de DortaVan"
                    },
                };
            }
        }

    }
}
