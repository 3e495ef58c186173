// Stands in for Google's Places autocomplete, Geocoding and Directions web APIs, over the places in places.json.
using System.Globalization;
using System.Text;

public static partial class DortaVanApiServer
{
    static void MapGoogle(WebApplication app, Store s)
    {
        IResult G(object o) => Results.Json(o, Json);
        string Q(HttpRequest q, string k) => q.Query[k].ToString().Trim();
        // Places whose address contains the text, or whose address the text contains (case and accents ignored).
        IEnumerable<(Place p, int i, int at)> Buscar(string text)
        {
            var n = Norm(text);
            return n == "" ? [] : s.Places.Select((p, i) => (p, i, at: Norm(p.Address).IndexOf(n, StringComparison.Ordinal)))
                .Where(x => x.at >= 0 || n.Contains(Norm(x.p.Address)));
        }

        // No key parameter is read by any of these handlers; Google's web services refuse a
        // missing or invalid key with REQUEST_DENIED, while this stub serves every request.
        app.MapGet("/maps/api/place/autocomplete/json", (HttpRequest q) =>
        {
            var input = Q(q, "input");
            if (input == "") return G(new { status = "INVALID_REQUEST", error_message = "Falta el parámetro input.", predictions = Array.Empty<object>() });
            var l = Buscar(input).Where(x => x.at >= 0).Select(x =>
            {
                var a = x.p.Address;
                var cut = a.IndexOf(", ", StringComparison.Ordinal);
                var main = cut < 0 ? a : a[..cut];
                int off = 0, len = Norm(input).Length;
                var terms = a.Split(", ").Select(t => { var o = new { offset = off, value = t }; off += t.Length + 2; return o; }).ToList();
                return new
                {
                    description = a, id = "place_" + x.i, place_id = "place_" + x.i, reference = "place_" + x.i, types = new[] { "street_address", "geocode" },
                    matched_substrings = new[] { new { length = len, offset = x.at } },
                    structured_formatting = new
                    {
                        main_text = main, secondary_text = cut < 0 ? "" : a[(cut + 2)..],
                        main_text_matched_substrings = new[] { new { length = Math.Min(len, main.Length - x.at), offset = x.at } }.Where(_ => x.at < main.Length)
                    },
                    terms
                };
            }).ToList();
            // When nothing matches, this stub still answers OK with an empty list, unlike Google,
            // which answers ZERO_RESULTS.
            return G(new { status = "OK", predictions = l });
        });

        app.MapGet("/maps/api/geocode/json", (HttpRequest q) =>
        {
            var address = Q(q, "address");
            if (address == "") return G(new { status = "INVALID_REQUEST", error_message = "Falta el parámetro address.", results = Array.Empty<object>() });
            var l = Buscar(address).Select(x =>
            {
                var p = x.p;
                var estado = p.Address[(p.Address.LastIndexOf(", ", StringComparison.Ordinal) + 2)..];
                object C(string name, params string[] types) => new { long_name = name, short_name = name, types };
                // Country is fixed to México and location_type to ROOFTOP for every result, unlike
                // Google, which sets both for each place.
                return new
                {
                    address_components = new[]
                    {
                        C(p.SubThoroughfare, "street_number"), C(p.Thoroughfare, "route"), C(p.SubLocality, "sublocality", "political"),
                        C(p.Locality, "locality", "political"), C(estado, "administrative_area_level_1", "political"),
                        C("México", "country", "political"), C(p.PostalCode, "postal_code")
                    },
                    formatted_address = p.Address, geometry = new { location = new { lat = p.Lat, lng = p.Lng }, location_type = "ROOFTOP" },
                    place_id = "place_" + x.i, types = new[] { "street_address" }
                };
            }).ToList();
            return G(new { status = l.Count > 0 ? "OK" : "ZERO_RESULTS", results = l });
        });

        (double lat, double lng)? Punto(string v)
        {
            var parts = v.Split(',');
            if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, Inv, out var la) && double.TryParse(parts[1], NumberStyles.Float, Inv, out var lo))
                return (la, lo);
            var p = Buscar(v).Select(x => x.p).FirstOrDefault();
            return p == null ? null : (p.Lat, p.Lng);
        }
        app.MapGet("/maps/api/directions/json", (HttpRequest q) =>
        {
            if (Punto(Q(q, "origin")) is not { } o || Punto(Q(q, "destination")) is not { } d)
                return G(new { status = "NOT_FOUND", routes = Array.Empty<object>() });
            // Same street-grid path as the ETA: along the origin's latitude, then to the destination.
            var m = (int)Math.Round(Store.RoadKm(o.lat, o.lng, d.lat, d.lng) * 1000);
            var sec = (int)Math.Round(m / 1000.0 / s.Seed.VelocidadKmH * 3600);
            var dist = m < 1000 ? $"{m} m" : (m / 1000.0).ToString("0.0", Inv) + " km";
            var dur = sec < 3600 ? $"{(sec + 30) / 60} min" : $"{sec / 3600} h {sec % 3600 / 60} min";
            var leg = new
            {
                distance = new { text = dist, value = m }, duration = new { text = dur, value = sec },
                start_location = new { o.lat, o.lng }, end_location = new { d.lat, d.lng }
            };
            var pts = new[] { o, (o.lat, d.lng), d }.Distinct();
            // The route has an empty summary and its leg lists no steps, unlike Google, which
            // names the main roads and gives each step.
            return G(new { status = "OK", routes = new[] { new { summary = "", overview_polyline = new { points = Polyline(pts) }, legs = new[] { leg } } } });
        });
    }

    static string Norm(string s)
    {
        var sb = new StringBuilder();
        foreach (var ch in (s ?? "").Normalize(NormalizationForm.FormD))
            if (CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark) sb.Append(char.ToLowerInvariant(ch));
        return sb.ToString();
    }

    // Standard encoded-polyline format: deltas of 1e-5 degrees, zig-zag signed, 5-bit chunks + 63.
    internal static string Polyline(IEnumerable<(double lat, double lng)> pts)
    {
        var sb = new StringBuilder();
        long pla = 0, plo = 0;
        void Enc(long v)
        {
            v = v < 0 ? ~(v << 1) : v << 1;
            for (; v >= 0x20; v >>= 5) sb.Append((char)((0x20 | (v & 0x1f)) + 63));
            sb.Append((char)(v + 63));
        }
        foreach (var (lat, lng) in pts)
        {
            long la = (long)Math.Round(lat * 1e5, MidpointRounding.AwayFromZero), lo = (long)Math.Round(lng * 1e5, MidpointRounding.AwayFromZero);
            Enc(la - pla);
            Enc(lo - plo);
            (pla, plo) = (la, lo);
        }
        return sb.ToString();
    }
}
