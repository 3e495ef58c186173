/*
 * Maps the JSON reply of an SMS password recovery onto a typed object: "Datos" becomes a bool
 * flag, and the other keys become the status, error message, count and string payload.
 */
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Auth
{
    public class RecuperarContraseniaSMSContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public bool contrasenaCambiada { get; set; }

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
