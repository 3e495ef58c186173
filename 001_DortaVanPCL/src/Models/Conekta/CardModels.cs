/*
 * Card data and the card reply containers. CardContainer reads "Datos" into Resultados, and
 * TarjetasViewModel copies that list into its Tarjetas when Estatus is successful.
 * AddCardContainer carries only the envelope, so adding a card returns no card. CardResponse has
 * no key attributes, so Json.NET matches its keys to the property names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Conekta
{
    /// <summary>
    /// A stored card: the provider's token and the masked number the client registered.
    /// </summary>
    public class CardResponse
    {
        public string TokenId { get; set; }

        public string MaskedCardNumber { get; set; }

        public string HolderName { get; set; }

        public string Brand { get; set; }
    }

    public class AddCardContainer : BaseContainer
    {
        [JsonProperty("success")]
        public bool ApiSuccess { get; set; }

        [JsonProperty("IsError")]
        public bool ApiIsError { get; set; }

        [JsonProperty("ErrMessage")]
        public string ApiErrMessage { get; set; }

        [JsonProperty("totalCount")]
        public int ApiTotalCount { get; set; }

        [JsonProperty("DatosString")]
        public string ApiDatosString { get; set; }
    }

    public class CardContainer : BaseContainer
    {
        /// <summary>
        /// When "Datos" is absent this stays null, and ObtenerTarjetas then clears Tarjetas and
        /// adds nothing, leaving an empty list on a successful reply.
        /// </summary>
        [JsonProperty("Datos")]
        public List<CardResponse> Resultados { get; set; }

        [JsonProperty("success")]
        public bool ApiSuccess { get; set; }

        [JsonProperty("IsError")]
        public bool ApiIsError { get; set; }

        [JsonProperty("ErrMessage")]
        public string ApiErrMessage { get; set; }

        [JsonProperty("totalCount")]
        public int ApiTotalCount { get; set; }

        [JsonProperty("DatosString")]
        public string ApiDatosString { get; set; }
    }
}
