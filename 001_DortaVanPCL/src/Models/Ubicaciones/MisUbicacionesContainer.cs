using System.Collections.Generic;
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Ubicaciones
{
	/// <summary>
	/// JSON names do not match property names: "respuesta" fills the classifications and
	/// "ListaClasificacionUbicacion" fills the saved places list.
	/// </summary>
	public class MisUbicacionesContainer : BaseContainer
    {
		/// <summary>
		/// Gets or sets the list clasificacion ubicacion.
		/// </summary>
		/// <value>The list clasificacion ubicacion.</value>
		[JsonProperty("respuesta")]
		public List<ClasificacionUbicacion> ListaClasificacionUbicacion { get; set; }

        /// <summary>
		/// Gets or sets the list mis ubicaciones.
		/// </summary>
		/// <value>The list mis ubicaciones.</value>
		[JsonProperty("ListaClasificacionUbicacion")]
		public List<MisUbicaciones> ListaMisUbicaciones { get; set; }

		/// <summary>
		/// Direcciones y/o ubicaciones de cliente, usado actulamente en 'Ubicaciones'
		/// </summary>
		/// <value>The list direccion cliente.</value>
		[JsonProperty("Datos")]
		public List<DireccionCliente> ListaDireccionCliente { get; set; }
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
	/// "Datos" deserializes into a bool, so the payload for save, update and delete must be a JSON
	/// boolean.
	/// </summary>
	public class UbicacionGuardarContainer : BaseContainer
    {
		[JsonProperty("Datos")]
		public bool ubicacionGuardar { get; set; }
		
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
}
