/*
 * Binds the support replies: the legal texts under "Datos", an app-version check flag under
 * "response", and TipoQueja entries pairing an Id, kept as a string, with a descripcion.
 */
using System;
using Newtonsoft;
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Soporte
{
    public class SoporteContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public Soporte Resultados { get; set; }
    }
    public class Soporte
    {
        [JsonProperty("AvisoPrivacidad")]
        public String AvisoPrivacidad { get; set; }
        [JsonProperty("TerminosCondiciones")]
        public String TerminosCondiciones { get; set; }
    }
    public class VersionAppContainer : BaseContainer
    {
        /// <summary>
        /// A reply without "response" reads as false.
        /// </summary>
        [JsonProperty("response")]
        public Boolean IsAppVersionActual { get; set; }
    }
    public class TipoQueja
    {
        [JsonProperty("Id")]
        public String Id { get; set; }
        [JsonProperty("descripcion")]
        public String descripcion { get; set; }
    }
}
