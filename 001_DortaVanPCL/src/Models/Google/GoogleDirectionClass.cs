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
        public List<Leg> legs { get; set; }
    }

    public class Leg
    {
        public LegValue distance { get; set; }
        public LegValue duration { get; set; }
    }

    /// <summary>
    /// In metres for a distance, in seconds for a duration.
    /// </summary>
    public class LegValue
    {
        public double value { get; set; }
    }

    public class OverviewPolyline
    {
        public string points { get; set; }
    }
}
