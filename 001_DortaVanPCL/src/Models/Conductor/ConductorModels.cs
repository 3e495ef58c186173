/*
 * Driver data as the driver replies carry it: a document's name and whether it is valid, a
 * client's preferred driver, and a preferred driver with an arrival time. Fields such as
 * fechaincripcion and tiempoLlegada stay the server's strings and are not parsed here.
 */
namespace DortaVan.PCL.Models.Conductor
{
    public class DocumentoConductor
    {
        public string nombreDocumento { get; set; }

        public bool IsDocumentoValido { get; set; }
    }

    /// <summary>
    /// IdConductorPreferido is the id of the client's link to the driver; IdConductor is the
    /// driver's own id.
    /// </summary>
    public class ConductorPreferido
    {
        public int IdConductorPreferido { get; set; }

        public int IdConductor { get; set; }

        public string nombreConductor { get; set; }

        public string telefonoConductor { get; set; }

        public bool isSocio { get; set; }

        public string fechaincripcion { get; set; }

        public bool haveDocsRequeridos { get; set; }

        public string conductorFoto { get; set; }
    }

    public class ConductorPreferidoTiempo
    {
        /// <summary>
        /// The driver's id in the arrival-time reply, which carries no id of the client's
        /// preferred-driver link.
        /// </summary>
        public int conductorID { get; set; }

        public string conductorNombre { get; set; }

        public string tiempoLlegada { get; set; }

        public string celular { get; set; }

        public bool isSocio { get; set; }

        public string fechaincripcion { get; set; }

        public bool haveDocsRequeridos { get; set; }

        public string conductorFoto { get; set; }
    }
}
