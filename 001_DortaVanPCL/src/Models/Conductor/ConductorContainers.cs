/*
 * Reply containers for the driver calls. The three list containers read "Datos" into Resultados,
 * typed per call: a driver's documents, the client's preferred drivers, or preferred drivers with
 * arrival times. Save and delete replies carry only the backend envelope. Every container also
 * maps success, IsError, ErrMessage, totalCount and DatosString under Api-prefixed names. Estatus
 * comes from BaseContainer, which fills in a success status when the reply has no "Estatus" key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Conductor
{
    public class DocumentoConductorContainer : BaseContainer
    {
        /// <summary>
        /// Stays null when the reply has no "Datos" key, so a reader must allow for null as well as
        /// for an empty list.
        /// </summary>
        [JsonProperty("Datos")]
        public List<DocumentoConductor> Resultados { get; set; }

        [JsonProperty("success")]
        public bool ApiSuccess { get; set; }

        [JsonProperty("IsError")]
        public bool ApiIsError { get; set; }

        [JsonProperty("ErrMessage")]
        public string ApiErrMessage { get; set; }

        /// <summary>
        /// Defaults to 0 when the key is absent; nothing here checks it against the length of
        /// Resultados.
        /// </summary>
        [JsonProperty("totalCount")]
        public int ApiTotalCount { get; set; }

        [JsonProperty("DatosString")]
        public string ApiDatosString { get; set; }
    }

    public class ConductorPreferidoContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public List<ConductorPreferido> Resultados { get; set; }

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

    public class ConductorPreferidoTiempoContainer : BaseContainer
    {
        /// <summary>
        /// Each entry pairs a driver with an arrival time string; the list keeps the order of the
        /// reply's array.
        /// </summary>
        [JsonProperty("Datos")]
        public List<ConductorPreferidoTiempo> Resultados { get; set; }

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

    /// <summary>
    /// Save reply: only the envelope fields, with no data list, so the outcome is read from the
    /// status fields alone.
    /// </summary>
    public class ConductorPreferidoGuardar : BaseContainer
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

    public class ConductorPreferidoEliminar : BaseContainer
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
