// Stands in for the ride service's backend and Google's web APIs: host, path clean-up, form reading, reply envelope.
using System.Collections;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;

public static partial class DortaVanApiServer
{
    internal static readonly JsonSerializerOptions Json = new()
    {
        IncludeFields = true, PropertyNameCaseInsensitive = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };
    internal static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static WebApplication Build(string[] args)
    {
        var b = WebApplication.CreateBuilder(args);
        b.Logging.SetMinimumLevel(LogLevel.Warning);
        var st = new Store(AppContext.BaseDirectory);
        b.Services.AddSingleton(st);
        var app = b.Build();
        // A remote server's reply never arrives before the app's call returns: a short network delay.
        app.Use(async (c, next) => { await Task.Delay(10); await next(c); });
        // The library builds "{base}/Catalogos/..." from a base ending in "/", so paths may start with "//".
        app.Use((c, next) =>
        {
            var p = c.Request.Path.Value ?? "";
            if (p.Contains("//")) c.Request.Path = new PathString(Regex.Replace(p, "/{2,}", "/"));
            return next(c);
        });
        app.UseRouting();
        MapCuentas(app, st);
        MapServicios(app, st);
        MapGoogle(app, st);
        return app;
    }

    static void Post(WebApplication app, Store st, string path, Func<F, object> h) =>
        app.MapPost(path, async (HttpContext c) =>
        {
            var f = await F.Read(c);
            object r;
            lock (st) r = h(f);
            return r switch
            {
                null => Results.Text("null", "application/json"),
                bool x => Results.Text(x ? "true" : "false", "text/plain"),
                _ => Results.Json(r, Json)
            };
        });

    static Dictionary<string, object> Env(bool ok, string msg, object datos) => new()
    {
        ["success"] = ok, ["IsError"] = !ok, ["ErrMessage"] = msg, ["totalCount"] = datos is IList c ? c.Count : 0,
        ["DatosString"] = msg, ["Datos"] = datos,
        ["Estatus"] = new { Success = ok, Message = msg, ResponseCode = ok ? 2000 : 5000 }
    };
    static Dictionary<string, object> Ok(string msg, object datos) => Env(true, msg, datos);
    static Dictionary<string, object> No(string msg, object datos) => Env(false, msg, datos);

    internal static string Money(double x) => "$" + x.ToString("0.00", Inv);
}

// Form fields (or query values); a missing field reads as "".
sealed class F(Func<string, string> get)
{
    public static async Task<F> Read(HttpContext c)
    {
        var form = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : null;
        var q = c.Request.Query;
        return new F(k => form != null && form.TryGetValue(k, out var v) ? v.ToString() : q.TryGetValue(k, out var w) ? w.ToString() : "");
    }

    public static F FromJson(string json)
    {
        var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        using var doc = JsonDocument.Parse(json);
        foreach (var p in doc.RootElement.EnumerateObject())
            d[p.Name] = p.Value.ValueKind switch
            {
                JsonValueKind.String => p.Value.GetString(), JsonValueKind.Null => "", _ => p.Value.GetRawText()
            };
        return new F(k => d.GetValueOrDefault(k));
    }

    public string this[string k] => get(k) ?? "";
    public int I(string k) => int.TryParse(this[k].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : 0;
    public double? D(string k) => Num(this[k]);
    public bool B(string k) => bool.TryParse(this[k].Trim(), out var b) ? b : this[k].Trim() == "1";

    // First number in the text; ',' is taken as the decimal separator too.
    public static double? Num(string s)
    {
        var m = Regex.Match(s ?? "", @"-?\d+(?:[.,]\d+)?");
        return m.Success ? double.Parse(m.Value.Replace(',', '.'), CultureInfo.InvariantCulture) : null;
    }
}
