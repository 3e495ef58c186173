/*
 * Sends each client-side ride-service request to the DortaVan back end as an async call. Each call
 * builds a string dictionary of parameters, posts it through a new RestApiClient to a path from
 * DortaVanApiConfig, and turns the reply body into a typed model. Most methods deserialize the
 * body with Json.NET, while the rating and request-cancel calls read it as a bare boolean. A good
 * reply is wrapped in a BaseContainer whose Estatus is set locally to Success true and CodigoOk.
 * Any exception, including a null deserialization result, becomes a container with
 * CodigoNoConexion, a fixed network message and no Data. Client and company ids are read from
 * DortaVanApplication.Instance at call time, so they must be set before these methods run.
 */
using Newtonsoft.Json;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Servicios;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace DortaVan.PCL.Services
{
    /// <summary>
    /// Holds no fields, and no method calls another. The only state the methods share is the pair
    /// of ids on the application singleton, so callers alone decide the order of calls.
    /// </summary>
    internal static class ServicioServices
    {
        /// <summary>
        /// Registers a ride request by sending nineteen values: the client and company ids from the
        /// application instance plus seventeen fields of solicitudServicio. On success, Data holds
        /// the server's ServicioActualContainer. On any failure Data stays unset, so callers should
        /// check Estatus.ResponseCode before reading Data.
        /// </summary>
        internal static async Task<BaseContainer<ServicioActualContainer>> ClienteRegistrarServicio(SolicitudServicio solicitudServicio)
        {
            // The try also covers building the payload, so a null solicitudServicio raises a
            // NullReferenceException that is reported as the same no-connection status instead of
            // escaping to the caller.
            try
            {
                // Values must be strings because the dictionary maps string to string, so
                // coordinates, cost and passenger count travel as text, and a null member becomes
                // a JSON null. Keys are case-sensitive as written and mix casing, such as
                // ClienteId next to tarjetaId. A collection initializer calls Add, so a repeated
                // key would throw at run time and surface as a connection failure.
                Dictionary<string, string> parametrosJson = new Dictionary<string, string>
                {
                    { "ClienteId", DortaVanApplication.Instance.IdCliente.ToString() },
                    { "UbicacionInicio", solicitudServicio.direccionInicio },
                    { "UbicacionFin", solicitudServicio.direccionFin },
                    { "Detalles", solicitudServicio.detalle },
                    { "tarjetaId", solicitudServicio.tarjetaId },
                    { "generoId", solicitudServicio.generoId},
                    { "idiomaId", solicitudServicio.idiomaId},
                    { "choferId", solicitudServicio.choferId},
                    { "tipoVehiculoId", solicitudServicio.tipoVehiculoId},
                    { "empresaId", DortaVanApplication.Instance.IdEmpresaCliente.ToString()},
                    { "costoEsimado", solicitudServicio.costoEstimado},
                    { "ClienteCorporativoId", solicitudServicio.clienteCorporativoId},
                    { "promocionId", solicitudServicio.promocionId},
                    { "FormaPagoId", solicitudServicio.formaPagoId},
                    { "LatitudInicio", solicitudServicio.latitudUbicacionInicio},
                    { "LongitudInicio", solicitudServicio.longitudUbicacionInicio},
                    { "LatitudFin", solicitudServicio.latitudUbicacionFin},
                    { "LongitudFin", solicitudServicio.longitudUbicacionFin},
                    { "cantidadPasajeros", solicitudServicio.CantidadPasajeros}
                };

                // The request is nested: the nineteen fields are serialized to one JSON text and
                // sent as the single parameter info, for example info =
                // {"ClienteId":"12","UbicacionInicio":"...",...}. A new field belongs in
                // parametrosJson, not here.
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "info", JsonConvert.SerializeObject(parametrosJson) }
                };

                // A new client is created for every call, so nothing from one request carries over
                // to the next.
                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                // Every call in this class passes false as the third argument of Post.
                string respuesta = await clienteRest.Post(DortaVanApiConfig.clienteRegistrarServicioPath, parametros, false);
                // Malformed JSON throws here directly. An empty body or the literal null makes
                // DeserializeObject return null, which the next check turns into an exception, so
                // both cases end in the catch.
                ServicioActualContainer container = JsonConvert.DeserializeObject<ServicioActualContainer>(respuesta);


                // Throwing instead of returning reuses the catch below, so an empty reply is
                // reported exactly like a network failure.
                if (container == null)
                    throw new WebException("Null response");


                // Estatus is built locally rather than read from the reply. Success true therefore
                // only means a non-null body was parsed, not that the server accepted the request.
                return new BaseContainer<ServicioActualContainer>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                // Every exception type lands here, including JSON errors and the null-response
                // WebException. The exception itself is discarded, Data is left unset and Success
                // is not assigned, so ResponseCode CodigoNoConexion is the signal callers can
                // test.
                return new BaseContainer<ServicioActualContainer>()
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
        /// Sends the same nineteen-field info payload as ClienteRegistrarServicio and wraps the
        /// reply the same way. Only the endpoint path differs, and the raw reply is also written to
        /// the console.
        /// </summary>
        internal static async Task<BaseContainer<ServicioActualContainer>> ClienteRegistrarServicioMulti(SolicitudServicio solicitudServicio)
        {
            try
            {
                // Built field for field like the single-service payload. The two dictionaries are
                // separate, so a change to one is not picked up by the other.
                Dictionary<string, string> parametrosJson = new Dictionary<string, string>
                {
                    { "ClienteId", DortaVanApplication.Instance.IdCliente.ToString() },
                    { "UbicacionInicio", solicitudServicio.direccionInicio },
                    { "UbicacionFin", solicitudServicio.direccionFin },
                    { "Detalles", solicitudServicio.detalle },
                    { "tarjetaId", solicitudServicio.tarjetaId },
                    { "generoId", solicitudServicio.generoId},
                    { "idiomaId", solicitudServicio.idiomaId},
                    { "choferId", solicitudServicio.choferId},
                    { "tipoVehiculoId", solicitudServicio.tipoVehiculoId},
                    { "empresaId", DortaVanApplication.Instance.IdEmpresaCliente.ToString()},
                    { "costoEsimado", solicitudServicio.costoEstimado},
                    { "ClienteCorporativoId", solicitudServicio.clienteCorporativoId},
                    { "promocionId", solicitudServicio.promocionId},
                    { "FormaPagoId", solicitudServicio.formaPagoId},
                    { "LatitudInicio", solicitudServicio.latitudUbicacionInicio},
                    { "LongitudInicio", solicitudServicio.longitudUbicacionInicio},
                    { "LatitudFin", solicitudServicio.latitudUbicacionFin},
                    { "LongitudFin", solicitudServicio.longitudUbicacionFin},
                    { "cantidadPasajeros", solicitudServicio.CantidadPasajeros}
                };

                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "info", JsonConvert.SerializeObject(parametrosJson) }
                };

                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                // Posts to clienteRegistrarServicioPathMulti instead of the single-service path.
                string respuesta = await clienteRest.Post(DortaVanApiConfig.clienteRegistrarServicioPathMulti, parametros, false);
                // Writes the raw body to standard output before parsing, so the reply is visible
                // even when deserialization fails on the next line.
                Console.WriteLine("~ DortaVanCliente>ClienteRegistrarServicioMulti : " + respuesta);
                ServicioActualContainer container = JsonConvert.DeserializeObject<ServicioActualContainer>(respuesta);


                if (container == null)
                    throw new WebException("Null response");


                return new BaseContainer<ServicioActualContainer>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<ServicioActualContainer>()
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
        /// Fetches the current client's service history. Only the client id is sent, under the key
        /// clienteId with a lowercase c, unlike ClienteId in the registration payload.
        /// </summary>
        internal static async Task<BaseContainer<List<HistorialServicio>>> ClienteObtenerHistorialServicio()
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    {"clienteId",DortaVanApplication.Instance.IdCliente.ToString()}
                };
                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                // Deserializes straight from the awaited Post. A JSON array becomes the list, and
                // an empty array gives an empty list that still counts as success. An empty or
                // null body fails the check below.
                List<HistorialServicio> container = JsonConvert.DeserializeObject<List<HistorialServicio>>(await clienteRest.Post(DortaVanApiConfig.clienteObtenerHistorialServicioPath, parametros, false));
                if (container == null)
                    throw new WebException("Null response");

                return new BaseContainer<List<HistorialServicio>>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<List<HistorialServicio>>()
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
        /// Fetches the detail of one past service. The id is sent under the key servicio and is not
        /// checked here, so a null servicioId goes out as a null value.
        /// </summary>
        internal static async Task<BaseContainer<HistorialServicioDetalle>> ClienteObtenerHistorialServicioDetalle(string servicioId)
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    {"servicio",servicioId}
                };
                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                // The reply must be a JSON object. An array or plain text makes deserialization
                // throw, and the call then reports CodigoNoConexion.
                HistorialServicioDetalle container = JsonConvert.DeserializeObject<HistorialServicioDetalle>(await clienteRest.Post(DortaVanApiConfig.clienteObtenerHistorialServicioDetallePath, parametros, false));
                if (container == null)
                    throw new WebException("Null response");

                return new BaseContainer<HistorialServicioDetalle>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<HistorialServicioDetalle>()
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
        /// Reads the state of a service in progress. The key here is servicioID with uppercase ID,
        /// while other methods use servicioId, so keys cannot be copied between methods without
        /// checking each one.
        /// </summary>
        internal static async Task<BaseContainer<ServicioEnCursoContainer>> ClienteObtenerServicioEnCurso(string servicioId)
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    {"servicioID",servicioId}
                };
                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                ServicioEnCursoContainer container = JsonConvert.DeserializeObject<ServicioEnCursoContainer>(await clienteRest.Post(DortaVanApiConfig.clienteObtenerServicioEnCursoPath, parametros, false));
                if (container == null)
                    throw new WebException("Null response");

                return new BaseContainer<ServicioEnCursoContainer>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<ServicioEnCursoContainer>()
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
        /// Checks whether the current client has a debt. Unlike the other methods, it returns the
        /// deserialized ClienteTieneAdeudoContainer itself, so on success its Estatus comes from
        /// the server's JSON rather than being set to CodigoOk here.
        /// </summary>
        internal static async Task<ClienteTieneAdeudoContainer> ClienteObtenerTieneAdeudo()
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "clienteId", DortaVanApplication.Instance.IdCliente.ToString() }
                };

                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                // Deserialized directly into the returned type, so the server's field names,
                // Estatus included, map onto ClienteTieneAdeudoContainer's properties.
                ClienteTieneAdeudoContainer container = JsonConvert.DeserializeObject<ClienteTieneAdeudoContainer>(await clienteRest.Post(DortaVanApiConfig.clienteCheckTieneAdeudoPath, parametros, false));
                if (container == null)
                    throw new WebException("Null response");

                // Returned unchanged. If the reply has no Estatus object, the caller gets whatever
                // the type leaves there after construction.
                return container;
            }
            catch (Exception)
            {
                // Uses the same code and message as the wrapped methods, but sets them on the
                // container's own Estatus.
                return new ClienteTieneAdeudoContainer()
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
        /// Submits a driver rating. All values are sent as plain parameters, not nested in info,
        /// and servicioBueno is converted by bool.ToString to "True" or "False".
        /// </summary>
        internal static async Task<BaseContainer<ServicioCalificacion>> ClienteRegistrarCalificacionConductor(string servicioId, string calificacion, string comentario, bool servicioBueno, string queja)
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "servicioId", servicioId },
                    { "calificacion", calificacion },
                    { "comentario", comentario },
                    { "servicioBueno", servicioBueno.ToString() },
                    { "queja", queja }
                };

                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                // The reply is treated as bare boolean text, not as JSON.
                string respuesta = await clienteRest.Post(DortaVanApiConfig.clienteRegistrarCalificacionPath, parametros, false);
                // Created before parsing, so Data is non-null on success even when the reply is
                // not a boolean.
                ServicioCalificacion calificacionResponse = new ServicioCalificacion();
                bool boolResult;


                // bool.TryParse accepts true or false in any letter case, so a body of true sets
                // Calificado to true. Any other body, such as a JSON-quoted "true" or an object,
                // leaves Calificado as construction set it, and the call still reports success.
                if (bool.TryParse(respuesta, out boolResult))
                {
                    calificacionResponse.Calificado = boolResult;
                }


                if (calificacionResponse == null)
                    throw new WebException("Null response");


                // The parse result is not checked, so CodigoOk here means only that the request
                // completed. Calificado is the field that carries the server's answer.
                return new BaseContainer<ServicioCalificacion>()
                {
                    Data = calificacionResponse,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<ServicioCalificacion>()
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
        /// Validates a scanned driver QR code against a service and a driver. The three strings are
        /// forwarded without trimming or checks, and the server's ConductorQRValidarContainer is
        /// returned in Data.
        /// </summary>
        internal static async Task<BaseContainer<ConductorQRValidarContainer>> ClienteValidarConductorQR(string codeQR, string servicioID, string conductorId)
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "codeQR", codeQR },
                    { "servicioID", servicioID },
                    { "conductorId", conductorId }
                };

                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                ConductorQRValidarContainer container = JsonConvert.DeserializeObject<ConductorQRValidarContainer>(await clienteRest.Post(DortaVanApiConfig.clienteCheckConductorQRPath, parametros, false));


                if (container == null)
                    throw new WebException("Null response");

                return new BaseContainer<ConductorQRValidarContainer>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<ConductorQRValidarContainer>()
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
        /// Sends only servicioID to clienteCheckConductorQROmitirPath, with no code and no driver
        /// id, and parses the reply into the same ConductorQRValidarContainer type as the QR
        /// validation.
        /// </summary>
        internal static async Task<BaseContainer<ConductorQRValidarContainer>> ClienteValidarConductorQROmitir(string servicioID)
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "servicioID", servicioID }
                };

                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                ConductorQRValidarContainer container = JsonConvert.DeserializeObject<ConductorQRValidarContainer>(await clienteRest.Post(DortaVanApiConfig.clienteCheckConductorQROmitirPath, parametros, false));


                if (container == null)
                    throw new WebException("Null response");

                return new BaseContainer<ConductorQRValidarContainer>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<ConductorQRValidarContainer>()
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
        /// Asks the server for the status of a service by id and returns the
        /// ServicioCheckEstatusContainer. Each call is a separate POST with a new client, so
        /// checking again means calling again.
        /// </summary>
        internal static async Task<BaseContainer<ServicioCheckEstatusContainer>> ClienteCheckIsServicioAceptado(string servicioId)
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "servicioId", servicioId }
                };

                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                ServicioCheckEstatusContainer container = JsonConvert.DeserializeObject<ServicioCheckEstatusContainer>(await clienteRest.Post(DortaVanApiConfig.clienteCheckEstatusServicioPath, parametros, false));


                if (container == null)
                    throw new WebException("Null response");

                return new BaseContainer<ServicioCheckEstatusContainer>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<ServicioCheckEstatusContainer>()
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
        /// Cancels a service request for the current client by sending the service id and the
        /// client id. The reply is read as a bare boolean.
        /// </summary>
        internal static async Task<BaseContainer<ServicioCanceladoContainer>> ClienteCancelarSolicitudServicio(string servicioID)
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "servicioId", servicioID },
                    { "clienteId", DortaVanApplication.Instance.IdCliente.ToString() }
                };

                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                string respuesta = await clienteRest.Post(DortaVanApiConfig.clienteCancelarSolicitudServicioPath, parametros, false);
                ServicioCanceladoContainer servicioCancelado = new ServicioCanceladoContainer();
                bool boolResult;


                // A body of true or false in any letter case sets IsCancelado. Anything else sets
                // it to false explicitly, so an unreadable reply looks like a refused cancellation
                // while Estatus still reports CodigoOk.
                if (bool.TryParse(respuesta, out boolResult))
                {
                    servicioCancelado.IsCancelado = boolResult;
                }
                else
                {
                    servicioCancelado.IsCancelado = false;
                }


                if (servicioCancelado == null)
                    throw new WebException("Null response");


                return new BaseContainer<ServicioCanceladoContainer>()
                {
                    Data = servicioCancelado,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<ServicioCanceladoContainer>()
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
        /// Cancels a service by a different path from ClienteCancelarSolicitudServicio. It also
        /// sends the company id, and the reply is JSON parsed into ServicioActualCanceladoContainer
        /// instead of a boolean.
        /// </summary>
        internal static async Task<BaseContainer<ServicioActualCanceladoContainer>> ClienteCancelarServicio(string servicioID)
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "empresaId", DortaVanApplication.Instance.IdEmpresaCliente.ToString() },
                    { "servicioId", servicioID },
                    { "clienteId", DortaVanApplication.Instance.IdCliente.ToString() }
                };

                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                ServicioActualCanceladoContainer container = JsonConvert.DeserializeObject<ServicioActualCanceladoContainer>(await clienteRest.Post(DortaVanApiConfig.clienteCancelarServicioPorClientePath, parametros, false));


                if (container == null)
                    throw new WebException("Null response");

                return new BaseContainer<ServicioActualCanceladoContainer>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<ServicioActualCanceladoContainer>()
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
        /// Changes the start point of a service. Latitude, longitude and address are taken as
        /// strings and forwarded as given, so their formatting, such as the decimal separator, is
        /// set by the caller.
        /// </summary>
        internal static async Task<BaseContainer<ActualizarPuntoInicioContainer>> ClienteActualizarPuntoInicio(string servicioId, string latitud, string longitud, string direccion)
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "servicioId", servicioId },
                    {"latitud",latitud },
                    {"longitud",longitud },
                    {"direccion",direccion }
                };

                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                ActualizarPuntoInicioContainer container = JsonConvert.DeserializeObject<ActualizarPuntoInicioContainer>(await clienteRest.Post(DortaVanApiConfig.clienteActualizarPuntoInicioPath, parametros, false));


                if (container == null)
                    throw new WebException("Null response");

                return new BaseContainer<ActualizarPuntoInicioContainer>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<ActualizarPuntoInicioContainer>()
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
        /// Asks the server for another driver for a service. It sends the given driver id and a
        /// timeout as text, plus the client and company ids from the application instance. The
        /// timeout is forwarded unchanged and not used locally.
        /// </summary>
        internal static async Task<BaseContainer<ObtenerNuevoConductorContainer>> ClienteObtenerNuevoConductor(string servicioId, string conductorId, string timeout)
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "servicioId", servicioId },
                    { "empresaId", DortaVanApplication.Instance.IdEmpresaCliente.ToString() },
                    { "conductorId", conductorId },
                    { "timeout", timeout },
                    {"clienteId", DortaVanApplication.Instance.IdCliente.ToString() }
                };

                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                ObtenerNuevoConductorContainer container = JsonConvert.DeserializeObject<ObtenerNuevoConductorContainer>(await clienteRest.Post(DortaVanApiConfig.clienteObtenerNuevoConductorPath, parametros, false));


                if (container == null)
                    throw new WebException("Null response");

                return new BaseContainer<ObtenerNuevoConductorContainer>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<ObtenerNuevoConductorContainer>()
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
        /// Gets the estimated time for the driver to reach the service's start point. Only the
        /// service id is sent, and the EstimacionConductorPuntoA reply is returned in Data.
        /// </summary>
        internal static async Task<BaseContainer<EstimacionConductorPuntoA>> ClienteObtenerTiempoEstimadoConductorPuntoInicio(string servicioId)
        {
            try
            {
                Dictionary<string, string> parametros = new Dictionary<string, string>
                {
                    { "servicioId", servicioId }
                };

                RestApiClient clienteRest = new RestApiClient("YOUR_API_KEY");
                EstimacionConductorPuntoA container = JsonConvert.DeserializeObject<EstimacionConductorPuntoA>(await clienteRest.Post(DortaVanApiConfig.clienteObtenerEstimacionConductorPuntoAPath, parametros, false));


                if (container == null)
                    throw new WebException("Null response");

                return new BaseContainer<EstimacionConductorPuntoA>()
                {
                    Data = container,
                    Estatus = new BaseModel()
                    {
                        Success = true,
                        Message = "",
                        ResponseCode = ResponseTypes.CodigoOk,
                    }
                };
            }
            catch (Exception)
            {
                return new BaseContainer<EstimacionConductorPuntoA>()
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
