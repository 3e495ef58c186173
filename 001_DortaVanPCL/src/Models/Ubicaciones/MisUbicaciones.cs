using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Ubicaciones
{
    /// <summary>
    /// Derives from BaseContainer, so each entry also carries the status members.
    /// </summary>
    public class MisUbicaciones : BaseContainer
    {

		/// <summary>
		/// Clasificacion de la ubicacion de cliente id
		/// </summary>
		/// <value>The clasificacion de la ubicacion de cliente id.</value>
		[JsonProperty("ClienteUbicacionId")]
		public int ClienteUbicacionId { get; set; }

		/// <summary>
		/// Cliente id
		/// </summary>
		/// <value>The cliente id.</value>
		[JsonProperty("ClienteId")]
		public int ClienteId { get; set; }

		/// <summary>
		/// Nombre de la ubicación
		/// </summary>
		/// <value>The ubicacion descr.</value>
		[JsonProperty("UbicacionDescr")]
		public string UbicacionDescr { get; set; }

		/// <summary>
		/// Latitud
		/// </summary>
		/// <value>The latitud.</value>
		[JsonProperty("Latitud")]
		public double Latitud { get; set; }

		/// <summary>
		/// Longitud
		/// </summary>
		/// <value>The longitud.</value>
		[JsonProperty("Longitud")]
		public double Longitud { get; set; }

		/// <summary>
		/// Nombre de la colonia o zona
		/// </summary>
		/// <value>The zona.</value>
		[JsonProperty("Zona")]
		public string Zona { get; set; }

		/// <summary>
		/// Clasificacion de la ubicacion
		/// </summary>
		/// <value>The clasif ubicacion id.</value>
		[JsonProperty("ClasifUbicacionId")]
		public int ClasifUbicacionId { get; set; }

		/// <summary>
		/// Descripcion de la clasificacion
		/// </summary>
		/// <value>The clasif ubicacion descr.</value>
		[JsonProperty("ClasifUbicacionDescr")]
		public string ClasifUbicacionDescr { get; set; }

		/// <summary>
		/// Gets or sets the class style.
		/// </summary>
		/// <value>The class style.</value>
        [JsonProperty("classStyle")]
		public string classStyle { get; set; }
    }
}
