/*
 * Checks the library's HTTP client against a one-shot local HttpListener, and how its JSON models
 * read replies. ServeOnce answers a single request and hands back the posted content type and
 * body, which are compared after the client call returns.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.Models.Ubicaciones;
using Newtonsoft.Json;
using Xunit;

namespace DortaVan.Tests
{
    public class LibraryRulesTests
    {
        /// <summary>
        /// Binding to port 0 lets the system pick a port; the listener is then stopped so the port
        /// can be reused.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Serves one request with the given status and body; returns what was posted.</summary>
        static async Task<(string url, Task<(string contentType, string body)> request)> ServeOnce(HttpStatusCode status, string reply)
        {
            // HttpListener prefixes must end with a slash.
            var url = $"http://127.0.0.1:{FreePort()}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // Completes after replying, so awaiting it yields what the client sent.
            var request = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                var contentType = context.Request.ContentType;
                context.Response.StatusCode = (int)status;
                var bytes = System.Text.Encoding.UTF8.GetBytes(reply);
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
                listener.Stop();
                return (contentType, body);
            });
            return (url, request);
        }

        [Fact]
        public async Task PostSendsTheFormAndReturnsTheBodyUnchanged()
        {
            var (url, request) = await ServeOnce(HttpStatusCode.OK, "true");
            // A 200,000-character field must reach the server in full.
            var photo = new string('A', 200000);

            var body = await new RestApiClient("key").Post(url + "Catalogos/x", new Dictionary<string, string> { { "nombre", "José Pérez" }, { "sFoto", null }, { "Foto", photo } });

            Assert.Equal("true", body);
            var (contentType, sent) = await request;
            Assert.StartsWith("application/x-www-form-urlencoded", contentType);
            // Values are UTF-8 percent-encoded with spaces as +, and a null value is sent as
            // empty.
            Assert.Equal("nombre=Jos%C3%A9+P%C3%A9rez&sFoto=&Foto=" + photo, sent);
        }

        [Fact]
        public async Task HttpErrorsAndRefusedConnectionsThrow()
        {
            var (url, _) = await ServeOnce(HttpStatusCode.InternalServerError, "{}");
            await Assert.ThrowsAsync<HttpRequestException>(() => new RestApiClient("key").Get(url));
            // Nothing listens on a fresh port, so the connection is refused.
            await Assert.ThrowsAsync<HttpRequestException>(() => new RestApiClient("key").Post($"http://127.0.0.1:{FreePort()}/x", new Dictionary<string, string>()));
        }

        [Fact]
        public void EstatusComesFromTheReplyOrCountsAsReceived()
        {
            // A reply with no Estatus counts as successful.
            var bare = JsonConvert.DeserializeObject<CheckTelefonoContainer>("{\"response\":true}");
            Assert.True(bare.Estatus.IsSuccessful);

            var refused = JsonConvert.DeserializeObject<CheckCorreoContainer>("{\"response\":false,\"Estatus\":{\"Success\":false,\"Message\":\"Correo registrado\",\"ResponseCode\":5000}}");
            Assert.False(refused.Estatus.IsSuccessful);
            Assert.Equal("Correo registrado", refused.Estatus.Message);

            // A no-connection code makes IsSuccessful false even when Success is true.
            Assert.False(new BaseModel { Success = true, ResponseCode = ResponseTypes.CodigoNoConexion }.IsSuccessful);
        }

        [Fact]
        public void SavedPlacesKeepTheirTextName()
        {
            // The list key in the JSON differs from the property name.
            var places = JsonConvert.DeserializeObject<MisUbicacionesContainer>("{\"ListaClasificacionUbicacion\":[{\"UbicacionDescr\":\"Casa\",\"Latitud\":32.6}]}");
            Assert.Equal("Casa", Assert.Single(places.ListaMisUbicaciones).UbicacionDescr);
        }
    }
}
