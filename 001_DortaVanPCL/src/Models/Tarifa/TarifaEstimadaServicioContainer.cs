/*
 * Binds the estimated-fare reply: the usual envelope plus a "Datos" object whose "TotalTarifa"
 * value becomes tarifaEstimada.
 */
using System;
using Newtonsoft;
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Tarifa
{
    public class TarifaEstimadaServicioContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public TarifaEstimadaServicio tarifaEstimadaServicio { get; set; }
        [JsonProperty("success")]
        public Boolean ApiSuccess { get; set; }
        [JsonProperty("IsError")]
        public Boolean ApiIsError { get; set; }
        [JsonProperty("ErrMessage")]
        public String ApiErrMessage { get; set; }
        [JsonProperty("totalCount")]
        public Int32 ApiTotalCount { get; set; }
        [JsonProperty("DatosString")]
        public String ApiDatosString { get; set; }
    }

    public class TarifaEstimadaServicio
    {
        /// <summary>
        /// A non-nullable Double, so a missing key yields 0.0, which looks like a free ride, and a
        /// JSON null makes deserialization fail; check ApiSuccess before trusting the value.
        /// </summary>
        [JsonProperty("TotalTarifa")]
        public Double tarifaEstimada { get; set; }
    }
}
