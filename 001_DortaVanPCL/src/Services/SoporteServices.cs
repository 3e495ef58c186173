/*
 * Fetches support data from the server: the app version check, the terms and conditions, and the
 * privacy notice. Each method reads values from the shared DortaVanApplication.Instance, posts
 * them as form parameters through a new RestApiClient, and deserializes the reply with Json.NET.
 * Any exception inside the try becomes a container whose Estatus holds CodigoNoConexion and a
 * fixed message. That includes a network failure, a JSON error or the null-body check, so callers
 * test Estatus rather than catch.
 */
using System;
using System.Collections.Generic;
using System.Net;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Soporte;
using DortaVan.PCL.Models.Tarifa;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DortaVan.PCL.Services
{
	internal static class SoporteServices
	{
		/// <summary>
		/// Cliente, verificar si existe una versión nueva de la aplicación
		/// </summary>
		/// <returns>La información de la versión de la aplicación.</returns>
		internal static async Task<VersionAppContainer> ClienteCheckVersionApp()
		{
			try
			{
				// Values are read from the shared application instance at call time, so its
				// company id, platform and app version must be set before this runs.
				var parameters = new Dictionary<string, string>
				{
					{ "empresaId", DortaVanApplication.Instance.IdEmpresaCliente.ToString() },
					{ "version", DortaVanApplication.Instance.DeviceInformation.DevicePlatform },
					{ "platform", DortaVanApplication.Instance.applicationInformation.AppVersion }
				};

				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.clienteCheckVersionCliente2Path, parameters, false);
				// An empty body yields null, which is sent through the catch as a no-connection
				// status, as the other calls do.
				var response = JsonConvert.DeserializeObject<VersionAppContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				return response;
			}
			catch (Exception ex)
			{
				// Only Estatus is set here, and every other field keeps its default, so callers
				// must check ResponseCode before reading version data.
				return new VersionAppContainer
				{
					Estatus = new BaseModel
					{
						ResponseCode = ResponseTypes.CodigoNoConexion,
						Message = "Hubo un problema al conectarse con la red de DortaVan"
					}
				};
			}
		}

		internal static async Task<BaseContainer<SoporteContainer>> ClienteObtenerTerminosCondiciones()
		{
			try
			{
				var parameters = new Dictionary<string, string>
				{
					{ "EmpresaId", DortaVanApplication.Instance.IdEmpresaCliente.ToString() }
				};

				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.clienteObtenerTerminosConducionesPath, parameters, false);
				var response = JsonConvert.DeserializeObject<SoporteContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				// The success status is built here, not read from the body: any body that
				// deserializes to a non-null SoporteContainer is reported as Success with
				// CodigoOk. Whatever the body held travels inside Data.
				return new BaseContainer<SoporteContainer>
				{
					Data = response,
					Estatus = new BaseModel
					{
						Success = true,
						Message = "",
						ResponseCode = ResponseTypes.CodigoOk
					}
				};
			}
			catch (Exception ex)
			{
				// Data is left unset on failure, so callers must check Estatus before touching
				// Data.
				return new BaseContainer<SoporteContainer>
				{
					Estatus = new BaseModel
					{
						ResponseCode = ResponseTypes.CodigoNoConexion,
						Message = "Hubo un problema al conectarse con la red de DortaVan"
					}
				};
			}
		}

		internal static async Task<BaseContainer<SoporteContainer>> ClienteObtenerAvisoPrivacidad()
		{
			try
			{
				var parameters = new Dictionary<string, string>
				{
					{ "EmpresaId", DortaVanApplication.Instance.IdEmpresaCliente.ToString() }
				};

				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.clienteObtenerAvisoPrivacidadPath, parameters, false);
				var response = JsonConvert.DeserializeObject<SoporteContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				// This uses the same wrapping as the terms call: the status comes from reaching
				// this line, not from the body's contents.
				return new BaseContainer<SoporteContainer>
				{
					Data = response,
					Estatus = new BaseModel
					{
						Success = true,
						Message = "",
						ResponseCode = ResponseTypes.CodigoOk
					}
				};
			}
			catch (Exception ex)
			{
				return new BaseContainer<SoporteContainer>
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
