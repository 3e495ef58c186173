/*
 * Rewrites the request's URI in SendAsync and then lets the base handler send it; the key given at
 * construction is added only when the query has no "key=" text yet.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DortaVanCliente.Droid.Util
{
    /// <summary>
    /// Image requests to Google's map hosts carry the maps key; other image URLs go unchanged.
    /// </summary>
    public class AuthenticatedHttpImageClientHandler : HttpClientHandler
    {
        private readonly string apiKey;

        public AuthenticatedHttpImageClientHandler(string apiKey)
        {
            this.apiKey = apiKey;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var uri = request.RequestUri;
            // The separator follows the existing query: ?size=1x1 gains &key=K, and an empty query
            // gains ?key=K.
            if (uri.Host.EndsWith("googleapis.com") && !uri.Query.Contains("key="))
                request.RequestUri = new Uri(uri + (uri.Query.Length > 0 ? "&" : "?") + "key=" + apiKey);
            return base.SendAsync(request, cancellationToken);
        }
    }
}
