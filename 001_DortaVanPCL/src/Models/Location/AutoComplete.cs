/*
 * Maps an address-autocomplete JSON reply, shaped like the Google Places Autocomplete response,
 * onto plain classes that Newtonsoft.Json fills. AutoComplete holds the prediction list, and each
 * Prediction carries its full text, identifiers, matched ranges, terms and a main/secondary split
 * of the text. Each JsonProperty names the wire key, so C# names such as listaDirecciones or
 * descripcion can differ from the JSON without breaking binding.
 */
using System.Collections.Generic;
using DortaVan.PCL.Helpers;
using Newtonsoft.Json;

namespace DortaVan.PCL.Models.Location
{
    public class AutoComplete : BaseGoogleModel
    {
        /// <summary>
        /// A reply without a "predictions" key leaves this list null rather than empty, so check it
        /// before iterating.
        /// </summary>
        [JsonProperty("predictions")]
        public List<Prediction> listaDirecciones { get; set; }
    }
    public class Prediction
    {
        [JsonProperty("description")]
        public string descripcion { get; set; }
        [JsonProperty("id")]
        public string id { get; set; }
        [JsonProperty("matched_substrings")]
        public List<MatchedSubstring> matched_substrings { get; set; }
        [JsonProperty("place_id")]
        public string place_id { get; set; }
        [JsonProperty("reference")]
        public string referencia { get; set; }
        [JsonProperty("structured_formatting")]
        public StructuredFormatting structured_formatting { get; set; }
        [JsonProperty("terms")]
        public List<Term> terms { get; set; }
        [JsonProperty("types")]
        public List<string> tipos { get; set; }
    }
    public class MatchedSubstring
    {
        [JsonProperty("length")]
        public int length { get; set; }
        [JsonProperty("offset")]
        public int offset { get; set; }
    }
    public class StructuredFormatting
    {
        [JsonProperty("main_text")]
        public string main_text { get; set; }
        [JsonProperty("main_text_matched_substrings")]
        public List<MainTextMatchedSubstring> main_text_matched_substrings { get; set; }
        [JsonProperty("secondary_text")]
        public string secondary_text { get; set; }
    }
    public class Term
    {
        [JsonProperty("offset")]
        public int offset { get; set; }
        [JsonProperty("value")]
        public string value { get; set; }
    }
    /// <summary>
    /// This has the same offset/length shape as MatchedSubstring but is a separate type, bound only
    /// to the ranges inside main_text.
    /// </summary>
    public class MainTextMatchedSubstring
    {
        [JsonProperty("length")]
        public int length { get; set; }
        [JsonProperty("offset")]
        public int offset { get; set; }
    }
}
