/*
 * Holds one saved client address; with no JsonProperty attributes, Json.NET matches JSON keys to
 * these property names, ignoring case.
 */
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Ubicaciones
{
    public class DireccionCliente
    {
		public int IdClienteDirecciones { get; set; }

        public int ClienteID { get; set; }

        public string Titulo { get; set; }

        public string Direccion { get; set; }

        public double Latitud { get; set; }

        public double Longitud { get; set; }
    }
}
