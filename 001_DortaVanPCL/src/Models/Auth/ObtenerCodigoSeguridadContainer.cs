/*
 * Maps the JSON reply that returns a security code; the "Datos" key is read as an int, and the
 * other keys as status, error and count fields.
 */
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Auth
{
    public class ObtenerCodigoSeguridadContainer : BaseContainer
    {
        /// <summary>
        /// Stays 0 if Datos is absent.
        /// </summary>
        [JsonProperty("Datos")]
        public int codigoSeguridad { get; set; }

        [JsonProperty("success")]
        public bool ApiSuccess { get; set; }

        [JsonProperty("IsError")]
        public bool ApiIsError { get; set; }

        [JsonProperty("ErrMessage")]
        public string ApiErrMessage { get; set; }

        [JsonProperty("totalCount")]
        public int ApiTotalCount { get; set; }

        [JsonProperty("DatosString")]
        public string ApiDatosString { get; set; }
    }
}
