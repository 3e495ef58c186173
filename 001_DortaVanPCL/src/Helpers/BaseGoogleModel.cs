using Newtonsoft.Json;

namespace DortaVan.PCL.Helpers
{
    /// <summary>
    /// Status fields every Google reply carries. ZERO_RESULTS is not a success: the geocode path
    /// reads results[0].
    /// </summary>
    public class BaseGoogleModel
    {
        [JsonProperty("status")]
        public string status { get; set; }

        [JsonProperty("error_message")]
        public string error_message { get; set; }

        public bool IsSuccessful
        {
            get { return status == ResponseGoogle.OK.ToString(); }
        }
    }
}
