using DortaVan.PCL.Models.Config;

namespace DortaVan.PCL.Models.Auth
{
    /// <summary>
    /// The client's account, as the login reply's "Datos" carries it (keys are the property
    /// names). Estatus is true for an active account, false for a blocked one.
    /// </summary>
    public class Profile
    {
        public int Id { get; set; }

        public string nombre { get; set; }

        public string paterno { get; set; }

        public string materno { get; set; }

        public string correo { get; set; }

        public string telefono { get; set; }

        public string password { get; set; }

        public string byteFoto { get; set; }

        public bool Estatus { get; set; }

        public AppConfiguration configuracionApp { get; set; }

        public string NombreCompleto
        {
            get { return string.Join(" ", new[] { nombre, paterno, materno }).Trim(); }
        }
    }
}
