/*
 * Fetches the ride fare configuration (minimum fare, per-km and per-trip rates) from the server.
 * It returns the deserialized container as is, or a CodigoNoConexion status on any exception.
 */
using System;
using System.Collections.Generic;
using System.Net;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Vehiculo;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DortaVan.PCL.Services
{
	internal static class VehiculoServices
	{
		/// <summary>
		/// Cliente, obtener vehículo
		/// </summary>
		/// <returns>La configuración de tarifas del vehículo.</returns>
		internal static async Task<VehiculoConfigContainer> ClienteObtenerVehiculoRideConfig()
		{
			try
			{
				// The endpoint takes no parameters, so an empty dictionary is posted.
				var parameters = new Dictionary<string, string>
				{

				};

				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.clienteObtenerTipoVehiculoServicioPath, parameters, false);
				var response = JsonConvert.DeserializeObject<VehiculoConfigContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				return response;

			}
			catch (Exception ex)
			{
				// Resultados is null in this fallback, so read the rates only after checking
				// Estatus.
				return new VehiculoConfigContainer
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
