using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace DortaVan.PCL.Helpers
{
    /// <summary>
    /// Form posts to the backend and GETs to Google. A transport failure or an HTTP error status
    /// throws; every caller catches it and reports CodigoNoConexion.
    /// </summary>
    public class RestApiClient
    {
        static HttpClient _httpClient;

        static HttpClient Http
        {
            get { return _httpClient ?? (_httpClient = new HttpClient()); }
        }

        /// <summary>
        /// No request in the code shows where the key travels, so it is not sent.
        /// </summary>
        public RestApiClient(string apiKey)
        {
        }

        /// <summary>
        /// Posts the pairs as application/x-www-form-urlencoded (a null value goes as "") and
        /// returns the body unchanged. Every caller passes false for the last argument, the plain
        /// form post.
        /// </summary>
        public async Task<string> Post(string url, Dictionary<string, string> form, bool option = false)
        {
            using (var content = new FormUrlEncodedContent(form))
            using (var response = await Http.PostAsync(url, content).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }

        public async Task<string> Get(string url)
        {
            using (var response = await Http.GetAsync(url).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }
    }
}
