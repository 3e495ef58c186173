/*
 * Manages the client's stored payment cards on the server: registering a tokenized card, listing
 * cards and removing one. Each method posts form parameters and deserializes the reply into its
 * own container type with Json.NET. It returns that container as is, so the status callers see
 * comes from the body. Failures inside the try become a container whose Estatus holds
 * CodigoNoConexion.
 */
using System;
using System.Collections.Generic;
using System.Net;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Conekta;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DortaVan.PCL.Services
{
	internal static class TarjetaServices
	{
		#region Peticion Api RegistrarTarjetaNueva Conekta

		public static async Task<AddCardContainer> RegistrarTarjetaNueva(string token, string sessionId, string holderName, string maskedNumber, string brand)
		{
			// The parameter dictionary is built before the try, so an exception while reading the
			// client id escapes to the caller instead of becoming the no-connection status.
			var parameters = new Dictionary<string, string>
			{
				{ "tokenId", token },
				{ "deviceSesionId", sessionId },
				{ "clienteId", DortaVanApplication.Instance.IdCliente.ToString() },
				{ "holderName", holderName},
				{ "cardNumber", maskedNumber},
				{ "brand", brand},
			};

			try
			{
				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.RegistarTarjetaPath, parameters, false);
				var response = JsonConvert.DeserializeObject<AddCardContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				// The server's own status is returned unchanged; no CodigoOk is set here, unlike
				// the wrapped calls in the fare and support services.
				return response;
			}
			catch (Exception ex)
			{
				return new AddCardContainer
				{
					Estatus = new BaseModel
					{
						ResponseCode = ResponseTypes.CodigoNoConexion,
						Message = "Hubo un problema al conectarse con la red DortaVan"
					}
				};
			}
		}

		#endregion

		#region Peticion Api ObtenerTarjetas Conekta

		public static async Task<CardContainer> ObtenerTarjetas()
		{
			var parameters = new Dictionary<string, string>
			{
				{ "clienteId", DortaVanApplication.Instance.IdCliente.ToString()}
			};

			try
			{
				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.ObtenerTarjetasPath, parameters, false);
				var response = JsonConvert.DeserializeObject<CardContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				return response;
			}
			catch (Exception ex)
			{
				return new CardContainer
				{
					Estatus = new BaseModel
					{
						ResponseCode = ResponseTypes.CodigoNoConexion,
						Message = "Hubo un problema al conectarse con la red DortaVan"
					}
				};
			}
		}

		#endregion

		#region Peticion Api RemoverTarjeta Conekta

		/// <summary>
		/// Removal is keyed by the card token plus the client id. The reply is read as a bare
		/// BaseContainer, so only its status comes back.
		/// </summary>
		public static async Task<BaseContainer> RemoverTarjeta(string token)
		{
			var parameters = new Dictionary<string, string>
			{
				{ "tokenId", token },
				{ "clienteId", DortaVanApplication.Instance.IdCliente.ToString() }
			};

			try
			{
				var apiClient = new RestApiClient("API_KEY_PLACEHOLDER");
				var apiResult = await apiClient.Post(DortaVanApiConfig.RemoverTarjetasPath, parameters, false);
				var response = JsonConvert.DeserializeObject<BaseContainer>(apiResult);
				if (response == null)
				{
					throw new WebException("Null response");
				}

				return response;
			}
			catch (Exception ex)
			{
				return new BaseContainer
				{
					Estatus = new BaseModel
					{
						ResponseCode = ResponseTypes.CodigoNoConexion,
						Message = "Hubo un problema al conectarse con la red DortaVan"
					}
				};
			}
		}

		#endregion
	}
}
