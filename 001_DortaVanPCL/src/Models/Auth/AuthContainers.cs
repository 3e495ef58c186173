/*
 * Reply containers for account calls. TimerCliente reads an integer from "Datos", and the other
 * two map the backend envelope's success, IsError, ErrMessage, totalCount and DatosString keys
 * under Api-prefixed names. Estatus comes from BaseContainer and reads as success on any reply
 * without an "Estatus" key, whatever ApiSuccess holds.
 */
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Auth
{
    public class TimerCliente : BaseContainer
    {
        [JsonProperty("Datos")]
        public int Datos { get; set; }
    }

    public class RegistroContainer : BaseContainer
    {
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

    public class CodigoSeguridadContainer : BaseContainer
    {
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
