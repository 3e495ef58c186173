/*
 * Maps the JSON reply of a password update onto a typed object; each JsonProperty attribute ties a
 * property to its JSON key, whatever the C# name.
 */
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Auth
{
    public class ActualizarContrasenaContainer : BaseContainer
    {
        /// <summary>
        /// Stays false when the reply has no Datos key.
        /// </summary>
        [JsonProperty("Datos")]
        public bool contrasenaActualizada { get; set; }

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
