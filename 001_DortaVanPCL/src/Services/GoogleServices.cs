/*
 * Fetches address autocomplete suggestions and geocode details for a typed address from the
 * backend and deserializes the JSON into AutoComplete or Geocode models. Both methods take the
 * same path: build the request path from DortaVanApiConfig, GET it, then deserialize. On a null
 * result or any exception they return a model with status UNKNOWN_ERROR and a fixed Spanish
 * message, so callers check status instead of catching.
 */
using Newtonsoft.Json;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Location;
using System;
using System.Net;
using System.Threading.Tasks;

namespace DortaVan.PCL.Services
{
    internal static class GoogleServices
    {
        public static async Task<AutoComplete> LlamarObtenerDireccionesGoogle(string direccion)
        {
            try
            {
                RestApiClient cliente = new RestApiClient("YOUR_REST_API_PUBLIC_KEY");

                string json = await cliente.Get(DortaVanApiConfig.clienteConsultarDireccionesAutoCompletePath(direccion)).ConfigureAwait(false);

                var objetoResponse = JsonConvert.DeserializeObject<AutoComplete>(json);

                // A body such as literal null deserializes to null, and throwing here sends that
                // case into the catch so it gets the same UNKNOWN_ERROR result as a network
                // failure.
                if (objetoResponse == null)
                    throw new WebException("Null response");

                return objetoResponse;
            }
            catch (Exception)
            {
                return new AutoComplete()
                {
                    status = ResponseGoogle.UNKNOWN_ERROR.ToString(),
                    error_message = "Hubo un problema al conectarse con la red de Google"
                };
            }
        }

        public static async Task<Geocode> LlamarObtenerDireccionDetalleGoogle(string direccion)
        {
            try
            {
                RestApiClient cliente = new RestApiClient("YOUR_REST_API_PUBLIC_KEY");

                string json = await cliente.Get(DortaVanApiConfig.clienteConsultarDireccionDetalleGeocodePath(direccion)).ConfigureAwait(false);

                var objetoResponse = JsonConvert.DeserializeObject<Geocode>(json);

                if (objetoResponse == null)
                    throw new WebException("Null response");

                return objetoResponse;
            }
            catch (Exception)
            {
                return new Geocode()
                {
                    status = ResponseGoogle.UNKNOWN_ERROR.ToString(),
                    error_message = "Hubo un problema al conectarse con la red de Google"
                };
            }
        }
    }
}
