/*
 * Payloads of the two Google place lookups: the autocomplete search status and the chosen place's
 * full address and coordinates.
 */
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.EventArgs
{
    public class GoogleDireccionEventArgs : BaseEventArgs
    {
        public string status { get; set; }

        public string error_message { get; set; }

        /// <summary>
        /// HomeActivity reads IsEmpty only when Success is true, and then shows its no-results
        /// message instead of the list.
        /// </summary>
        public bool IsEmpty { get; set; }

        public int ResultCount { get; set; }
    }

    public class GoogleDireccionDetalleEventArgs : BaseEventArgs
    {
        public string status { get; set; }

        public string error_message { get; set; }

        /// <summary>
        /// On success HomeActivity passes direccionCompleta, latitud and longitud straight to
        /// Destino.
        /// </summary>
        public string direccionCompleta { get; set; }

        public double latitud { get; set; }

        public double longitud { get; set; }
    }
}
