/*
 * Reads and edits the client's saved addresses and map locations on the server. Every method posts
 * form parameters through a new RestApiClient, deserializes the reply with Json.NET and returns
 * that container directly. Any exception in the try is replaced by a container whose Estatus holds
 * CodigoNoConexion, and no retry is made.
 */
using System;
using System.Collections.Generic;
using System.Net;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Ubicaciones;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DortaVan.PCL.Services
{
	internal static class UbicacionesServices
	{
		internal static async Task<MisUbicacionesContainer> ClienteObtenerDirecciones()
		{
			try
			{
				var parameters = new Dictionary<string, string>
				{
					{ "clienteId", DortaVanApplication.Instance.IdCliente.ToString() }
				};

				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.clienteObtenerDireccionesPath, parameters, false);
				// MisUbicacionesContainer fills ListaDireccionCliente from the Datos key,
				// ListaClasificacionUbicacion from respuesta and ListaMisUbicaciones from
				// ListaClasificacionUbicacion. Any key missing from the body leaves its list null.
				var response = JsonConvert.DeserializeObject<MisUbicacionesContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				return response;
			}
			catch (Exception ex)
			{
				// All three lists stay null in this fallback, so callers must check Estatus or
				// null before iterating.
				return new MisUbicacionesContainer
				{
					Estatus = new BaseModel
					{
						ResponseCode = ResponseTypes.CodigoNoConexion,
						Message = "Hubo un problema al conectarse con la red de DortaVan"
					}
				};
			}
		}

		internal static async Task<UbicacionGuardarContainer> ClienteGuardarDirecciones(string titulo, string direccion, string latitud, string longitud)
		{
			try
			{
				// Latitude and longitude arrive as strings and are sent unchanged, so their
				// decimal format is set by the caller.
				var parameters = new Dictionary<string, string>
				{
					{ "clienteId", DortaVanApplication.Instance.IdCliente.ToString() },
					{ "titulo", titulo },
					{ "direccion", direccion },
					{ "latitud", latitud },
					{ "longitud", longitud }
				};

				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.clienteRegistrarDireccionesPath, parameters, false);
				var response = JsonConvert.DeserializeObject<UbicacionGuardarContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				// The outcome flag is ubicacionGuardar, read from the Datos key; it is false when
				// that key is absent.
				return response;
			}
			catch (Exception ex)
			{
				// ubicacionGuardar stays false here, so a failed request reads as not saved.
				return new UbicacionGuardarContainer
				{
					Estatus = new BaseModel
					{
						ResponseCode = ResponseTypes.CodigoNoConexion,
						Message = "Hubo un problema al conectarse con la red de DortaVan"
					}
				};
			}
		}

		internal static async Task<UbicacionGuardarContainer> ClienteActualizarDirecciones(int clienteDireccionId, string titulo, string direccion, string latitud, string longitud)
		{
			try
			{
				// The update names the row by clienteDireccionId and also sends the client id,
				// together with every address field.
				var parameters = new Dictionary<string, string>
				{
					{ "clienteDireccionId", clienteDireccionId.ToString() },
					{ "clienteId", DortaVanApplication.Instance.IdCliente.ToString() },
					{ "titulo", titulo },
					{ "direccion", direccion },
					{ "latitud", latitud },
					{ "longitud", longitud }
				};

				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.clienteActualizarDireccionesPath, parameters, false);
				var response = JsonConvert.DeserializeObject<UbicacionGuardarContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				return response;
			}
			catch (Exception ex)
			{
				return new UbicacionGuardarContainer
				{
					Estatus = new BaseModel
					{
						ResponseCode = ResponseTypes.CodigoNoConexion,
						Message = "Hubo un problema al conectarse con la red de DortaVan"
					}
				};
			}
		}

		internal static async Task<UbicacionGuardarContainer> ClienteEliminarDirecciones(int clienteDireccionId)
		{
			try
			{
				// Deletion sends only the address id; no client id is attached.
				var parameters = new Dictionary<string, string>
				{
					{ "clienteDireccionId", clienteDireccionId.ToString() }
				};

				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.clienteEliminarDireccionesPath, parameters, false);
				var response = JsonConvert.DeserializeObject<UbicacionGuardarContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				return response;
			}
			catch (Exception ex)
			{
				return new UbicacionGuardarContainer
				{
					Estatus = new BaseModel
					{
						ResponseCode = ResponseTypes.CodigoNoConexion,
						Message = "Hubo un problema al conectarse con la red de DortaVan"
					}
				};
			}
		}

		/// <summary>
		/// Ubicaciones para el Mapa, obtener la clasificación y el nombre de las ubicaciones
		/// </summary>
		/// <returns>Las ubicaciones del cliente.</returns>
		internal static async Task<MisUbicacionesContainer> ClienteObtenerMisUbicacionesMapa()
		{
			try
			{
				// This has the same request shape as ClienteObtenerDirecciones but posts to a
				// different path. Which of the container's lists gets filled depends on the keys
				// this endpoint returns.
				var parameters = new Dictionary<string, string>
				{
					{ "clienteId", DortaVanApplication.Instance.IdCliente.ToString() }
				};

				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.clienteObtenerrMisUbicacionesMapaPath, parameters, false);
				var response = JsonConvert.DeserializeObject<MisUbicacionesContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				return response;
			}
			catch (Exception ex)
			{
				return new MisUbicacionesContainer
				{
					Estatus = new BaseModel
					{
						ResponseCode = ResponseTypes.CodigoNoConexion,
						Message = "Hubo un problema al conectarse con la red de DortaVan"
					}
				};
			}
		}
	}
}
