// Stands in for the ride service's backend: rides, driver actions, fares, history, catalogues.
public static partial class DortaVanApiServer
{
    static void MapServicios(WebApplication app, Store s)
    {
        void P(string path, Func<F, object> h) => Post(app, s, path, h);
        Ride Viaje(F f) => s.Ride(f.I("servicioId")) is { } r && (f.I("clienteId") <= 0 || f.I("clienteId") == r.ClienteId) ? r : null;
        string Eta(Ride r) => r.Estatus switch { 200 or 300 => $"{s.EtaMin(s.Drv(r.DriverId), r.LatI, r.LngI)} min", 400 => "0 min", _ => "" };
        void Cancelar(Ride r, bool cargo)
        {
            (r.Estatus, r.Cargo, r.Terminado) = (700, cargo, DateTime.Now);
            if (cargo) s.Cli(r.ClienteId).Adeudo += s.Seed.Tarifas.TarifaCancelacion;
        }

        object Registrar(F f)
        {
            F i;
            try { i = F.FromJson(f["info"]); }
            catch (System.Text.Json.JsonException) { return No("La solicitud no es válida.", null); }
            var c = s.Cli(i.I("ClienteId"));
            if (c == null) return No("Inicia sesión para solicitar un servicio.", null);
            if (!c.Activo) return No("Tu cuenta está bloqueada.", null);
            if (s.Rides.Any(r => r.ClienteId == c.Id && Store.Activo(r))) return No("Ya tienes un servicio en curso.", null);
            double? lat = i.D("LatitudInicio"), lng = i.D("LongitudInicio");
            if (lat == null || lng == null) return No("Indica el punto de inicio.", null);
            Driver d;
            if (i.I("choferId") > 0)
            {
                d = s.Drv(i.I("choferId"));
                if (d == null) return No("El conductor elegido no existe.", null);
                if (!s.Libre(d)) return No($"{d.Nombre} está ocupado; elige otro conductor.", null);
            }
            else if ((d = s.Cercano(lat.Value, lng.Value, null)) == null) return No("No hay conductores disponibles cerca de tu ubicación.", null);
            var r = new Ride
            {
                Id = s.Rides.Count + 1, ClienteId = c.Id, DriverId = d.Id, Inicio = i["UbicacionInicio"], Fin = i["UbicacionFin"],
                LatI = lat.Value, LngI = lng.Value, LatF = i.D("LatitudFin"), LngF = i.D("LongitudFin"), TarjetaId = i["tarjetaId"]
            };
            r.Probados.Add(d.Id);
            s.Rides.Add(r);
            return Ok($"Servicio solicitado a {d.Nombre}; espera a que lo acepte.", s.Sa(r));
        }
        P("/Catalogos/registrarServicio3", Registrar);
        P("/Catalogos/registrarServicio4", Registrar);

        P("/Servicios/CheckIsServicioAceptado", f =>
        {
            var r = Viaje(f);
            if (r == null) return No("Servicio no encontrado.", false);
            var e = Ok(Store.Desc(r.Estatus), r.Estatus is >= 300 and <= 600);
            e["IsError"] = r.Estatus >= 700;
            return e;
        });
        P("/Servicios/ObtenerServicioEnCurso_v2", f =>
        {
            var r = Viaje(f);
            if (r == null) return No("Servicio no encontrado.", null);
            var o = s.Sa(r);
            o["estimacionLlegadaPuntoInicio"] = Eta(r);
            o["ListaDocumentosConductor"] = s.Drv(r.DriverId).Documentos;
            return Ok(Store.Desc(r.Estatus), o);
        });
        P("/Servicios/ObtenerEstimacionConductorPuntoA", f =>
        {
            var r = Viaje(f);
            if (r == null || r.Estatus is < 200 or > 400) return No("El servicio no espera a un conductor.", null);
            return Ok($"Tu conductor llega en {Eta(r)}.", new { response = Eta(r) });
        });
        P("/Servicios/cancelarServicioCliente", f =>
        {
            var r = Viaje(f);
            if (r == null || r.Estatus != 200) return false;
            Cancelar(r, false);
            return true;
        });
        P("/Servicios/CancelarServicioPorCliente", f =>
        {
            var r = Viaje(f);
            if (r == null || !Store.Activo(r)) return No("No hay un servicio activo que cancelar.", false);
            var cargo = r.Estatus >= 300;
            Cancelar(r, cargo);
            return Ok(cargo ? $"Servicio cancelado; se cobrará un cargo de cancelación de {Money(s.Seed.Tarifas.TarifaCancelacion)} en tu próximo viaje."
                : "Servicio cancelado sin cargo.", true);
        });
        P("/Catalogos/ActualizarPuntoInicioServicio", f =>
        {
            var r = Viaje(f);
            double? lat = f.D("latitud"), lng = f.D("longitud");
            if (r == null || r.Estatus is < 200 or > 400) return No("El servicio ya no admite cambios del punto de inicio.", false);
            if (lat == null || lng == null) return No("La ubicación no es válida.", false);
            (r.LatI, r.LngI) = (lat.Value, lng.Value);
            if (f["direccion"].Trim() != "") r.Inicio = f["direccion"].Trim();
            return Ok("Punto de inicio actualizado.", true);
        });
        P("/Servicios/BuscarOtroConductor_v2", f =>
        {
            var r = Viaje(f);
            if (r == null || r.Estatus != 200) return No("El servicio ya no espera conductor.", null);
            r.Probados.Add(f.I("conductorId"));
            var d = s.Cercano(r.LatI, r.LngI, r.Probados);
            if (d == null) return No("No hay otro conductor disponible.", null);
            r.DriverId = d.Id;
            r.Probados.Add(d.Id);
            return Ok($"Servicio enviado a {d.Nombre}.", new { conductorId = d.Id, conductorNombre = d.Nombre, conductorTelefono = d.Telefono, conductorFoto = d.Foto });
        });
        P("/Servicios/validarConductorQR", f =>
        {
            var r = s.Ride(f.I("servicioID"));
            if (r == null || r.Estatus is < 300 or > 500) return No("El servicio no tiene un conductor asignado en camino.", false);
            var ok = f["codeQR"].Trim() == s.Drv(r.DriverId).Qr;
            r.Qr |= ok;
            return Ok(ok ? "Conductor verificado." : "El código QR no corresponde al conductor asignado.", ok);
        });
        P("/Servicios/validarConductorQROmitir", f =>
        {
            var r = s.Ride(f.I("servicioID"));
            if (r == null || r.Estatus is < 300 or > 500) return No("El servicio no tiene un conductor asignado en camino.", false);
            r.Qr = true;
            return Ok("Verificación del conductor omitida.", true);
        });

        // Driver's side (no driver app exists): each call moves the ride one step.
        object Mover(F f, int desde, int hacia, string msg, Action<Ride> extra = null)
        {
            var r = s.Ride(f.I("servicioId"));
            if (r == null) return No("Servicio no encontrado.", null);
            if (r.Estatus != desde) return No($"El servicio está en estado \"{Store.Desc(r.Estatus)}\"; se esperaba \"{Store.Desc(desde)}\".", s.Sa(r));
            r.Estatus = hacia;
            extra?.Invoke(r);
            return Ok(msg, s.Sa(r));
        }
        P("/conductor/aceptar", f => Mover(f, 200, 300, "Servicio aceptado."));
        P("/conductor/llegar", f => Mover(f, 300, 400, "El conductor llegó al punto de inicio."));
        P("/conductor/iniciar", f => Mover(f, 400, 500, "Viaje iniciado.", r => r.Iniciado = DateTime.Now));
        P("/conductor/terminar", f =>
        {
            double? km = f.D("kilometros"), min = f.D("minutos");
            if (km is null or < 0 || min is null or < 0) return No("Indica los kilómetros y minutos recorridos.", null);
            return Mover(f, 500, 600, "Viaje terminado.", r =>
            {
                (r.Km, r.Min, r.Terminado) = (km.Value, min.Value, DateTime.Now);
                var c = s.Cli(r.ClienteId);
                (r.Adeudo, c.Adeudo) = (c.Adeudo, 0);
                if (r.LatF is { } la && r.LngF is { } lo) (s.Drv(r.DriverId).Lat, s.Drv(r.DriverId).Lng) = (la, lo);
            });
        });

        // Fares, rating, history
        P("/Servicios/ObtenerResumenTarifaServicioParaCliente_v3", f =>
        {
            var r = Viaje(f);
            if (r == null || r.Estatus < 600) return No("El servicio aún no termina.", null);
            var t = s.Tarifa(r);
            var d = s.Drv(r.DriverId);
            return Ok($"Total del servicio: {Money(t.Total)}.", new
            {
                resumenTarifa_V3 = new
                {
                    kilometros = t.Km, minutos = t.Min, t.TiempoReal, t.CostoReal, t.TiempoExcedente, t.CostoExcedente,
                    DescuentoPromocion = 0.0, TotalServicio = t.Total, TotalPagadoServicio = Math.Round(t.Total + r.Adeudo, 2),
                    ChoferFoto = d.Foto, Chofer = d.Nombre, latitudFin = r.LatF ?? 0, longitudFin = r.LngF ?? 0
                },
                tiposQueja = s.Seed.TiposQueja
            });
        });
        P("/Servicios/ObtenerTarifaEstimada", f =>
        {
            var km = f.D("distancia");
            if (km is null or < 0) return No("La distancia no es válida.", null);
            var t = s.Calc(km.Value, f.D("tiempo") ?? km.Value / s.Seed.VelocidadKmH * 60);
            return Ok($"Tarifa estimada: {Money(t.Total)}.", new { TotalTarifa = t.Total });
        });
        P("/Servicios/saveChoferCalificacion_V2", f =>
        {
            var r = s.Ride(f.I("servicioId"));
            var n = f.I("calificacion");
            var queja = f["queja"].Trim();
            var bueno = f.B("servicioBueno");
            if (r == null || r.Estatus != 600 || r.Estrellas != null || n is < 1 or > 5) return false;
            if (!bueno && queja != "" && !s.Seed.TiposQueja.Any(q => string.Equals(q.descripcion, queja, StringComparison.OrdinalIgnoreCase))) return false;
            (r.Estrellas, r.Comentario, r.Queja) = (n, f["comentario"], bueno ? "" : queja);
            return true;
        });
        P("/Servicios/getTieneAdeudoUsuario", f =>
        {
            var c = s.Cli(f.I("clienteId"));
            if (c == null) return No("Cliente no encontrado.", false);
            return Ok(c.Adeudo > 0 ? $"Tienes un adeudo de {Money(c.Adeudo)} por cancelación; se cobrará en tu próximo viaje." : "No tienes adeudos.", c.Adeudo > 0);
        });
        string Fecha(DateTime? t, string fmt) => t?.ToString(fmt, Inv) ?? "";
        P("/Servicios/obtenerHistorialServicios", f => s.Rides.Where(r => r.ClienteId == f.I("clienteId") && r.Estatus >= 600)
            .OrderByDescending(r => r.Id).Select(r =>
            {
                var d = s.Drv(r.DriverId);
                var t = s.Tarifa(r).Total;
                return new
                {
                    ServicioId = r.Id, FechaMovil = Fecha(r.Creado, "dd/MM/yyyy HH:mm"), FechaTerminadoFormato = Fecha(r.Terminado, "dd/MM/yyyy HH:mm"),
                    CostoTotal = t, sCostoTotal = Money(t), d.Vehiculo.Marca, d.Vehiculo.Modelo, ChoferNombre = d.Nombre, ChoferFoto = d.Foto,
                    ServicioEstatusDescr = Store.Desc(r.Estatus)
                };
            }).ToList());
        P("/servicios/obtenerHistorialServicioDetalle_v2", f =>
        {
            var r = s.Ride(f.I("servicio"));
            if (r == null || r.Estatus < 600) return null;
            var d = s.Drv(r.DriverId);
            var t = s.Tarifa(r);
            var card = s.Cards.GetValueOrDefault(r.ClienteId)?.FirstOrDefault(k => k.TokenId == r.TarjetaId);
            var l = s.Conceptos(r);
            return new
            {
                Foto = d.Foto, Nombre = d.Nombre, Telefono = d.Telefono, VehiculoMarca = d.Vehiculo.Marca, VehiculoModelo = d.Vehiculo.Modelo,
                VehiculoPlacas = d.Vehiculo.Placas, r.Estrellas, Tarjeta = card?.MaskedCardNumber ?? "Efectivo", ImgTarjeta = card?.Brand ?? "",
                CostoTotal = t.Total, lsResumenTarifaConcepto = l.Select(x => x.Item1), lsResumenTarifaCosto = l.Select(x => Money(x.Item2)),
                Fecha = Fecha(r.Creado, "dd/MM/yyyy"), HoraIniFin = $"{Fecha(r.Iniciado ?? r.Creado, "HH:mm")} - {Fecha(r.Terminado, "HH:mm")}",
                ServicioEstatusId = r.Estatus, Estatus = Store.Desc(r.Estatus), Kilometros = t.Km, Minutos = t.Min,
                LatitudInicio = r.LatI, LongitudInicio = r.LngI, UbicacionInicio = r.Inicio, LatitudFin = r.LatF, LongitudFin = r.LngF,
                UbicacionFin = r.Fin, t.TiempoReal, t.CostoReal, t.TiempoExcedente, t.CostoExcedente
            };
        });

        // Catalogues
        P("/Catalogos/getTipoVehiculoRide", f => Ok("Configuración de tarifas.",
            new { tarifaMinima = s.Seed.Tarifas.TarifaMinima, tarifaKm = s.Seed.Tarifas.TarifaKm, tarifaRecorrido = s.Seed.Tarifas.TarifaRecorrido }));
        object Textos(F f) => Ok("Textos legales.", new { TerminosCondiciones = s.Seed.Terminos, AvisoPrivacidad = s.Seed.Aviso });
        P("/Catalogos/ObtenerTerminosCondicionesTexto", Textos);
        P("/Catalogos/ObtenerAvisoPrivacidad", Textos);
        P("/Autentificacion/CheckVersionCliente2", f =>
        {
            // The client sends its app version under "platform" (and the platform under "version").
            Version V(string x) => Version.TryParse(x.Contains('.') ? x.Trim() : x.Trim() + ".0", out var v) ? v : null;
            var app = V(f["platform"]) ?? V(f["version"]);
            var actual = app != null && app >= V(s.Seed.VersionApp);
            var e = Ok(actual ? "La aplicación está actualizada." : $"Hay una nueva versión ({s.Seed.VersionApp}); actualiza la aplicación.", actual);
            e["response"] = actual;
            return e;
        });
    }
}
