using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using DortaVan.PCL;
using DortaVan.PCL.Configuration;
using DortaVan.PCL.Models.Config;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DortaVan.Tests
{
    /// <summary>
    /// The backend stand-in, started once in this process on a free loopback port, with the
    /// library's settings pointed at it before the library reads them.
    /// </summary>
    public static class Backend
    {
        static readonly Lazy<string> url = new Lazy<string>(() =>
        {
            Console.SetOut(new SmsRecorder(Console.Out));
            var app = DortaVanApiServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
            app.StartAsync().GetAwaiter().GetResult();
            var u = app.Urls.First().TrimEnd('/') + "/";
            Environment.SetEnvironmentVariable("DORTAVAN_API_URL_1", u);
            Environment.SetEnvironmentVariable("DORTAVAN_API_URL_2", u);
            Environment.SetEnvironmentVariable("DORTAVAN_GOOGLE_API_URL", u + "maps/api");
            return u;
        });

        public static string Url => url.Value;

        static readonly List<string> sms = new List<string>();

        /// <summary>The text of the last SMS the stand-in sent to this phone.</summary>
        public static string LastSms(string phone)
        {
            lock (sms) return sms.LastOrDefault(l => l.StartsWith("SMS " + phone + ": "))?.Substring(phone.Length + 6);
        }

        /// <summary>Keeps the "SMS phone: text" lines the stand-in writes to its console.</summary>
        sealed class SmsRecorder : TextWriter
        {
            readonly TextWriter inner;
            public SmsRecorder(TextWriter inner) { this.inner = inner; }
            public override Encoding Encoding => inner.Encoding;
            public override void WriteLine(string value)
            {
                if (value != null && value.StartsWith("SMS ")) lock (sms) sms.Add(value);
                inner.WriteLine(value);
            }
        }

        /// <summary>Posts a form to the stand-in (its own routes too) and returns the reply body.</summary>
        public static string Post(string path, params (string key, string value)[] form)
        {
            using var http = new HttpClient();
            var reply = http.PostAsync(Url + path, new FormUrlEncodedContent(form.Select(f => new KeyValuePair<string, string>(f.key, f.value)))).Result;
            reply.EnsureSuccessStatusCode();
            return reply.Content.ReadAsStringAsync().Result;
        }

        /// <summary>An account made on the backend, with password secreto1.</summary>
        public static (string email, string phone) Account()
        {
            var (phone, email) = NewContact();
            var code = System.Text.Json.JsonDocument.Parse(Post("Autentificacion/ObtenerClienteCodigoSeguridad", ("telefono", phone), ("correo", email))).RootElement.GetProperty("Datos");
            Post("Autentificacion/RegistrarUsuarioCliente3", ("codigo", code.ToString()), ("Nombre", "Ana"), ("Paterno", "López"), ("Materno", "Ruiz"),
                ("Email", email), ("Celular", phone), ("contrasenia", "secreto1"));
            return (email, phone);
        }

        static int counter;

        /// <summary>A phone number and e-mail no other test uses.</summary>
        public static (string phone, string email) NewContact()
        {
            var n = Interlocked.Increment(ref counter) + Environment.TickCount % 100000 * 100;
            return ($"686{n:D7}", $"cliente{n}@correo.mx");
        }

        /// <summary>Points the library at a loopback port that refuses connections, until disposed.</summary>
        public static IDisposable Offline()
        {
            var url = typeof(DortaVanApiConfig).GetField("URL_API", BindingFlags.NonPublic | BindingFlags.Static);
            var old = url.GetValue(null);
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            url.SetValue(null, $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/");
            port.Stop();
            return new Restore(() => url.SetValue(null, old));
        }

        sealed class Restore : IDisposable
        {
            readonly Action undo;
            public Restore(Action undo) { this.undo = undo; }
            public void Dispose() => undo();
        }

        /// <summary>Points the library at the stand-in as the app's start does.</summary>
        public static void UseLibrary()
        {
            _ = Url;
            DortaVanApiConfig.SetUrlAPI(1);
            DortaVanApplication.Instance.DeviceInformation = new Device { DevicePlatform = "Android", DeviceId = "test", UUID = "test" };
            DortaVanApplication.Instance.applicationInformation = new AppInfo { AppName = "DortaVan", AppVersion = "1.0" };
        }
    }
}
