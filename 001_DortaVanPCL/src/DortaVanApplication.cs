/*
 * Holds session-wide state in one lazily created object: the logged-in profile and its app
 * configuration, device and app information, and the last known location. The view models write
 * Usuario and configuration after login and read Usuario back, for example when storing a new
 * profile photo.
 */
using System;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.Models.Config;
using DortaVan.PCL.Models.Location;

namespace DortaVan.PCL
{
    public class DortaVanApplication
    {
        static DortaVanApplication _instance;

        public static DortaVanApplication Instance
        {
            // Built on first read; after Destroy, the next read builds a fresh instance with every
            // member reset.
            get { return _instance ?? (_instance = new DortaVanApplication()); }
        }

        public static void Destroy()
        {
            _instance = null;
        }

        public bool IsLoggedIn
        {
            get { return Usuario != null; }
        }

        public int IdCliente
        {
            // Returns 0 while Usuario is null, so no session reads as client id 0.
            get
            {
                if (Usuario == null)
                    return 0;

                return Usuario.Id;
            }
        }

        public int IdEmpresaCliente = 1;

        public Point UltimaUbicacionConocida { get; set; }

        public Direction UltimaDireccionConocida { get; set; }

        public Profile Usuario { get; set; }

        public AppConfiguration configuration { get; set; }

        public Device DeviceInformation { get; set; }

        public AppInfo applicationInformation { get; set; }

        public DateTime? lastGetLocationDate { get; set; }

        public double lastGeoLocationLatitude { get; set; }

        public double lastGeoLocationLongitude { get; set; }

        /// <summary>
        /// These two are static, so unlike the instance members they keep their values through
        /// Destroy.
        /// </summary>
        static public float LatitudMapa { get; set; }

        static public float LongitudMapa { get; set; }
    }
}
