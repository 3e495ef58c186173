/*
 * Maps a geocoding JSON reply onto classes for Newtonsoft.Json: Geocode holds a list of Result
 * entries, and each Result splits its address into AddressComponent parts alongside the formatted
 * text, geometry and place id.
 */
using System.Collections.Generic;
using DortaVan.PCL.Helpers;
using Newtonsoft.Json;

namespace DortaVan.PCL.Models.Location
{
    public class Geocode : BaseGoogleModel
    {
        [JsonProperty("results")]
        public List<Result> results { get; set; }
    }
    public class Result
    {
        [JsonProperty("address_components")]
        public List<AddressComponent> address_components { get; set; }
        [JsonProperty("formatted_address")]
        public string formatted_address { get; set; }
        [JsonProperty("geometry")]
        public Geometry geometry { get; set; }
        [JsonProperty("place_id")]
        public string place_id { get; set; }
        [JsonProperty("types")]
        public List<string> types { get; set; }
    }
    public class AddressComponent
    {
        [JsonProperty("long_name")]
        public string long_name { get; set; }
        [JsonProperty("short_name")]
        public string short_name { get; set; }
        /// <summary>
        /// A component's type tags arrive as a list, and a missing key leaves it null.
        /// </summary>
        [JsonProperty("types")]
        public List<string> types { get; set; }
    }
}
