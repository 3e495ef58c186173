/*
 * Typed shapes for profile-related JSON replies, read through Newtonsoft. Three containers share
 * the same status keys (success, IsError, ErrMessage, totalCount, DatosString) and differ only in
 * what "Datos" holds: a Profile object, or a bool for an edit. The two check containers instead
 * read a single "response" key as a bool.
 */
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Auth
{
    public class ProfileContainer : BaseContainer
    {
        /// <summary>
        /// Datos is read as a nested Profile object, and it stays null when the key is missing.
        /// </summary>
        [JsonProperty("Datos")]
        public Profile Resultados { get; set; }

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

    public class EditProfileContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public bool Resultados { get; set; }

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

    public class EditProfilePicture : BaseContainer
    {
        /// <summary>
        /// Same key layout as EditProfileContainer, with Datos read as a bool.
        /// </summary>
        [JsonProperty("Datos")]
        public bool Resultados { get; set; }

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

    public class CheckTelefonoContainer : BaseContainer
    {
        /// <summary>
        /// Only the "response" key is mapped here, so the flag is false whenever that key is
        /// absent.
        /// </summary>
        [JsonProperty("response")]
        public bool IsTelefonoValido { get; set; }
    }

    public class CheckCorreoContainer: BaseContainer
    {
        [JsonProperty("response")]
        public bool IsCorreoValido { get; set; }
    }
}
