/*
 * Result of the ride acceptance check; HomeActivity refreshes the ride when result or isError is
 * true.
 */
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.EventArgs
{
    public class EstatusServicioEventArgs : BaseEventArgs
    {
        public bool result { get; set; }

        public bool isError { get; set; }

        public bool isException { get; set; }
    }
}
