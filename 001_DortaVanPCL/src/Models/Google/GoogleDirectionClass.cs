using System.Collections.Generic;

namespace DortaVan.PCL.Models.Google
{
    /// <summary>
    /// Directions reply; the keys are Google's.
    /// </summary>
    public class GoogleDirectionClass
    {
        public List<Route> routes { get; set; }
    }

    public class Route
    {
        public OverviewPolyline overview_polyline { get; set; }
    }

    public class OverviewPolyline
    {
        public string points { get; set; }
    }
}
