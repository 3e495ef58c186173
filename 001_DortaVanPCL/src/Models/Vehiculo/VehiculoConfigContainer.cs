/*
 * Maps the server's vehicle fare reply: the Datos key becomes a VehiculoConfig, alongside the
 * common success and error fields.
 */
using Newtonsoft.Json;

using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Vehiculo
{
    public class VehiculoConfigContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public VehiculoConfig Resultados { get; set; }

        #region Datos generales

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

        #endregion
    }

    /// <summary>
    /// Fare rates are decimal; the JSON keys tarifaKm and tarifaRecorrido map to tarifaPorKm and
    /// tarifaPorRecorrido, so renaming a property must keep its attribute.
    /// </summary>
    public class VehiculoConfig
    {
        [JsonProperty("tarifaMinima")]
        public decimal tarifaMinima { get; set; }

        [JsonProperty("tarifaKm")]
        public decimal tarifaPorKm { get; set; }

        [JsonProperty("tarifaRecorrido")]
        public decimal tarifaPorRecorrido { get; set; }
    }
}
