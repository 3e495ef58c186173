using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Ubicaciones
{
    /// <summary>
    /// Classification of a saved place; the ID is an int even though the example shows a string.
    /// </summary>
    public class ClasificacionUbicacion 
    {
		/// <summary>
		/// Id,
		/// <ejemplo>id = "8",</ejemplo>
		/// </summary>
		/// <value>The identifier.</value>
		[JsonProperty("ClasifUbicacionId")]
		public int ID{ get; set; }

		/// <summary>
		/// Descripcion - nombre del lugar.
		/// <ejemplo>Descripcion = "CASA,"</ejemplo>
		/// </summary>
		/// <value>The descripcion.</value>
		[JsonProperty("ClasifUbicacionDescr")]
		public string Descripcion { get; set; }
    }
}
