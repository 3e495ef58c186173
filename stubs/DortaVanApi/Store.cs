// Stands in for the ride service's backend: in-memory state, seed data, driver choice, ETA and the one fare formula.
using System.Text.Json;

class Seed
{
    public string VersionApp, Terminos, Aviso;
    public int TimerSegundos;
    public double VelocidadKmH, RadioKm;
    public Tarifas Tarifas;
    public List<Queja> TiposQueja;
    public List<Driver> Conductores;
}
class Tarifas { public double TarifaMinima, TarifaKm, TarifaRecorrido, TarifaMinuto, MinutosIncluidos, TarifaMinutoExcedente, TarifaCancelacion; }
class Queja { public string Id, descripcion; }
class Doc { public string nombreDocumento; public bool IsDocumentoValido; }
class Vehiculo { public string Marca, Modelo, Placas; }
class Driver
{
    public int Id;
    public string Nombre, Telefono, Foto, Inscripcion, Qr;
    public bool Socio;
    public Vehiculo Vehiculo;
    public List<Doc> Documentos;
    public double Lat, Lng;
}
class Place { public string Address, Locality, PostalCode, Thoroughfare, SubThoroughfare, SubLocality; public double Lat, Lng; }

class Cliente
{
    public int Id;
    public string Nombre, Paterno, Materno, Correo, Telefono, Pass, Foto;
    public bool Activo = true;
    public double Adeudo;
}
class Dir { public int IdClienteDirecciones, ClienteID; public string Titulo, Direccion; public double Latitud, Longitud; }
class Card { public string TokenId, MaskedCardNumber, HolderName, Brand; }
class Fav { public int Id, ClienteId, ConductorId; }
class Ride
{
    public int Id, ClienteId, DriverId, Estatus = 200;
    public string Inicio, Fin, TarjetaId, Comentario, Queja;
    public double LatI, LngI, Km, Min, Adeudo;
    public double? LatF, LngF;
    public bool Qr, Cargo;
    public int? Estrellas;
    public DateTime Creado = DateTime.Now;
    public DateTime? Iniciado, Terminado;
    public HashSet<int> Probados = new();
}
record Fare(double Km, double Min, double TiempoReal, double CostoReal, double TiempoExcedente, double CostoExcedente,
    double Banderazo, double CostoKm, double Ajuste, double Total);

class Store
{
    public readonly Seed Seed;
    public readonly List<Place> Places;
    public readonly List<Cliente> Clientes = new();
    public readonly List<Dir> Dirs = new();
    public readonly List<Fav> Favs = new();
    public readonly List<Ride> Rides = new();
    public readonly Dictionary<int, List<Card>> Cards = new();
    public readonly Dictionary<string, int> Codes = new();
    int dirSeq, favSeq;

    public Store(string dir)
    {
        Seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(dir, "seed.json")), DortaVanApiServer.Json);
        Places = JsonSerializer.Deserialize<List<Place>>(File.ReadAllText(Path.Combine(dir, "places.json")), DortaVanApiServer.Json);
    }

    public int NextDir() => ++dirSeq;
    public int NextFav() => ++favSeq;

    public static string Tel(string s)
    {
        var d = new string((s ?? "").Where(char.IsDigit).ToArray());
        return d.Length > 10 ? d[^10..] : d;
    }
    public Cliente Cli(int id) => Clientes.FirstOrDefault(c => c.Id == id);
    public Cliente PorCorreo(string correo) =>
        Clientes.FirstOrDefault(c => c.Correo != "" && string.Equals(c.Correo, correo?.Trim(), StringComparison.OrdinalIgnoreCase));
    public Cliente PorTel(string tel)
    {
        var t = Tel(tel);
        return t.Length < 7 ? null : Clientes.FirstOrDefault(c => c.Telefono == t);
    }
    public Driver Drv(int id) => Seed.Conductores.FirstOrDefault(d => d.Id == id);
    public Ride Ride(int id) => Rides.FirstOrDefault(r => r.Id == id);
    public static bool Activo(Ride r) => r.Estatus is >= 200 and <= 500;
    public bool Libre(Driver d) => !Rides.Any(r => r.DriverId == d.Id && Activo(r));

    // Nearest free driver within the seeded radius, skipping the ones given.
    public Driver Cercano(double lat, double lng, ICollection<int> sin) =>
        Seed.Conductores.Where(d => Libre(d) && (sin == null || !sin.Contains(d.Id)))
            .Select(d => (d, km: RoadKm(d.Lat, d.Lng, lat, lng))).Where(x => x.km <= Seed.RadioKm)
            .OrderBy(x => x.km).Select(x => x.d).FirstOrDefault();

    public static double Km(double la1, double lo1, double la2, double lo2)
    {
        double r = Math.PI / 180, a = Math.Pow(Math.Sin((la2 - la1) * r / 2), 2) +
            Math.Cos(la1 * r) * Math.Cos(la2 * r) * Math.Pow(Math.Sin((lo2 - lo1) * r / 2), 2);
        return 12742 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
    }
    // Street-grid distance: along the origin's latitude to the destination's longitude, then north/south.
    public static double RoadKm(double la1, double lo1, double la2, double lo2) => Km(la1, lo1, la1, lo2) + Km(la1, lo2, la2, lo2);
    public int EtaMin(Driver d, double lat, double lng) =>
        Math.Max(1, (int)Math.Ceiling(RoadKm(d.Lat, d.Lng, lat, lng) / Seed.VelocidadKmH * 60));

    public int Codigo(string tel, string correo)
    {
        var code = Random.Shared.Next(1000, 10000);
        Codes[tel] = code;
        if (!string.IsNullOrWhiteSpace(correo)) Codes[correo.Trim().ToLowerInvariant()] = code;
        Sms(tel, $"Tu código de seguridad es {code}.");
        return code;
    }
    public static void Sms(string tel, string text) => Console.WriteLine($"SMS {tel}: {text}");

    static double R2(double x) => Math.Round(x, 2, MidpointRounding.AwayFromZero);
    public Fare Calc(double km, double min)
    {
        var t = Seed.Tarifas;
        km = Math.Round(km, 3);
        min = Math.Round(min, 2);
        double real = Math.Min(min, t.MinutosIncluidos), exc = Math.Max(0, min - t.MinutosIncluidos);
        double cr = R2(real * t.TarifaMinuto), ce = R2(exc * t.TarifaMinutoExcedente), ck = R2(km * t.TarifaKm);
        var sum = R2(t.TarifaRecorrido + ck + cr + ce);
        var total = Math.Max(sum, t.TarifaMinima);
        return new(km, min, real, cr, exc, ce, t.TarifaRecorrido, ck, R2(total - sum), total);
    }
    // Finished rides pay the formula; cancelled ones the cancellation fee when it applied.
    public Fare Tarifa(Ride r) => r.Estatus == 700
        ? new(0, 0, 0, 0, 0, 0, 0, 0, 0, r.Cargo ? Seed.Tarifas.TarifaCancelacion : 0)
        : Calc(r.Km, r.Min);

    public List<(string, double)> Conceptos(Ride r)
    {
        var t = Tarifa(r);
        if (r.Estatus == 700) return [(r.Cargo ? "Cargo por cancelación" : "Cancelado sin cargo", t.Total)];
        var l = new List<(string, double)> { ("Banderazo", t.Banderazo), (FormattableString.Invariant($"Distancia ({t.Km:0.###} km)"), t.CostoKm),
            (FormattableString.Invariant($"Tiempo ({t.TiempoReal} min)"), t.CostoReal) };
        if (t.TiempoExcedente > 0) l.Add((FormattableString.Invariant($"Tiempo excedente ({t.TiempoExcedente} min)"), t.CostoExcedente));
        if (t.Ajuste > 0) l.Add(("Ajuste a tarifa mínima", t.Ajuste));
        return l;
    }

    public static string Desc(int estatus) => estatus switch
    {
        200 => "Solicitado", 300 => "Aceptado", 400 => "Conductor en el punto de inicio", 500 => "En proceso",
        600 => "Terminado", 700 => "Cancelado", 800 => "Ignorado", _ => "Sin servicio"
    };

    // ServicioActual keys (ServicioEnCurso adds two more).
    public Dictionary<string, object> Sa(Ride r)
    {
        var d = Drv(r.DriverId);
        return new()
        {
            ["ServicioId"] = r.Id, ["UbicacionInicio"] = r.Inicio, ["UbicacionILatitud"] = r.LatI, ["UbicacionILongitud"] = r.LngI,
            ["UbicacionFin"] = r.Fin, ["UbicacionFLatitud"] = r.LatF, ["UbicacionFLongitud"] = r.LngF,
            ["ServicioEstatusId"] = r.Estatus, ["tipoEstatusServicio"] = r.Estatus, ["QREscaneado"] = r.Qr,
            ["ChoferId"] = d.Id, ["ChoferNombre"] = d.Nombre, ["ChoferFoto"] = d.Foto, ["ChoferTelefono"] = d.Telefono,
            ["Marca"] = d.Vehiculo.Marca, ["Modelo"] = d.Vehiculo.Modelo, ["Placas"] = d.Vehiculo.Placas, ["QUEUE"] = false
        };
    }
}
