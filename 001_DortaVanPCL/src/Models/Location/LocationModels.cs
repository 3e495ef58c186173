/*
 * Location types: a plain latitude and longitude Point, an empty Direction, and the
 * geometry.location part of a Google reply with its lat and lng keys.
 */
using Newtonsoft.Json;

namespace DortaVan.PCL.Models.Location
{
    public class Point
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public class Direction
    {
    }

    public class Geometry
    {
        [JsonProperty("location")]
        public Location location { get; set; }
    }

    public class Location
    {
        [JsonProperty("lat")]
        public double lat { get; set; }

        [JsonProperty("lng")]
        public double lng { get; set; }
    }
}
