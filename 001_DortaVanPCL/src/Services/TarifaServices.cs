/*
 * Requests fare data for a ride from the server: the final receipt of a finished or cancelled
 * service, and an estimate before the ride. Both methods post form parameters and deserialize with
 * Json.NET. They wrap the result in a BaseContainer with a CodigoOk status. Any exception instead
 * yields a CodigoNoConexion status and no Data.
 */
using System;
using System.Collections.Generic;
using System.Net;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Tarifa;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DortaVan.PCL.Services
{
	internal static class TarifaServices
	{
		internal static async Task<BaseContainer<ReciboServicioContainer>> ClienteObtenerTarifaServicio(string servicioId, string isServicioCancelado)
		{
			try
			{
				// All arguments are sent as given; isCancelacion is a string, so the caller
				// chooses its exact text. The client id is read from the shared application
				// instance.
				var parameters = new Dictionary<string, string>
				{
					{ "servicioId", servicioId },
					{ "isCancelacion", isServicioCancelado },
					{ "clienteId", DortaVanApplication.Instance.IdCliente.ToString() }
				};

				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.clienteObtenerTarifaServicioPath, parameters, false);
				var response = JsonConvert.DeserializeObject<ReciboServicioContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				// For a receipt the fare figures sit at Data.reciboTarifa.tarifa, for example
				// Data.reciboTarifa.tarifa.totalServicio; reciboTarifa is null when the body has
				// no Datos key.
				return new BaseContainer<ReciboServicioContainer>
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
				return new BaseContainer<ReciboServicioContainer>
				{
					Estatus = new BaseModel
					{
						ResponseCode = ResponseTypes.CodigoNoConexion,
						Message = "Hubo un problema al conectarse con la red de DortaVan"
					}
				};
			}
		}

		internal static async Task<BaseContainer<TarifaEstimadaServicioContainer>> ClienteObtenerTarifaEstimadaServicio(string distanciaGoogleKM, string tiempo, string tipoVehiculo)
		{
			try
			{
				// Distance and time are passed through as text, so the number format the caller
				// produces is exactly what the server receives.
				var parameters = new Dictionary<string, string>
				{
					{ "empresaId", DortaVanApplication.Instance.IdEmpresaCliente.ToString() },
					{ "distancia", distanciaGoogleKM },
					{ "tiempo", tiempo },
					{ "tipoVehiculoId", tipoVehiculo }
				};

				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.clienteObtenerTarifaEstimadaServicioPath, parameters, false);
				var response = JsonConvert.DeserializeObject<TarifaEstimadaServicioContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				return new BaseContainer<TarifaEstimadaServicioContainer>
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
				return new BaseContainer<TarifaEstimadaServicioContainer>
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
