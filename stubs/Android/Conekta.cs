// Stands in for the card provider's tokenizer SDK: it turns a card into a token on the device, with no network.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Conekta
{
    public class CardToken
    {
        public string Id { get; set; }
        public string MaskedNumber { get; set; }
        public string Brand { get; set; }
    }

    public static class Tokenizer
    {
        /// <summary>The token is made from the number and expiry, so the same card always gives the same token.</summary>
        public static Task<CardToken> CreateToken(string number, int expMonth, int expYear, string cvc)
        {
            var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes($"{number}|{expMonth:D2}/{expYear}")));
            return Task.FromResult(new CardToken
            {
                Id = "tok_" + hash.Substring(0, 24).ToLowerInvariant(),
                MaskedNumber = "**** **** **** " + number.Substring(number.Length - 4),
                Brand = number[0] switch { '4' => "visa", '2' or '5' => "mastercard", '3' => "amex", _ => "" },
            });
        }
    }
}
