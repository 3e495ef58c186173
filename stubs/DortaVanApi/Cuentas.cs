// Stands in for the ride service's backend: accounts, security codes, saved addresses, preferred drivers, cards.
public static partial class DortaVanApiServer
{
    static void MapCuentas(WebApplication app, Store s)
    {
        void P(string path, Func<F, object> h) => Post(app, s, path, h);
        object Perfil(Cliente c) => new
        {
            c.Id, nombre = c.Nombre, paterno = c.Paterno, materno = c.Materno, correo = c.Correo, telefono = c.Telefono,
            NombreCompleto = string.Join(" ", new[] { c.Nombre, c.Paterno, c.Materno }.Where(x => x != "")),
            byteFoto = c.Foto, Estatus = c.Activo, configuracionApp = new { }
        };
        Cliente Alta(string nombre, string paterno, string materno, string correo, string tel, string pass, string foto)
        {
            var c = new Cliente
            {
                Id = s.Clientes.Count + 1, Nombre = nombre.Trim(), Paterno = paterno.Trim(), Materno = materno.Trim(),
                Correo = correo.Trim(), Telefono = Store.Tel(tel), Pass = pass, Foto = foto == "" ? null : foto
            };
            s.Clientes.Add(c);
            return c;
        }
        string NuevaPass(Cliente c)
        {
            c.Pass = Random.Shared.Next(100000, 1000000).ToString();
            Store.Sms(c.Telefono, $"Tu contraseña temporal es {c.Pass}.");
            return $"Te enviamos una contraseña temporal por SMS al {c.Telefono}: {c.Pass}";
        }
        object Login(F f)
        {
            var u = f["sUsuario"];
            var c = s.PorCorreo(u) ?? s.PorTel(u);
            if (c == null || c.Pass != f["sPassword"]) return No("Usuario o contraseña incorrectos.", null);
            return Ok(c.Activo ? $"Bienvenido, {c.Nombre}." : "El usuario está bloqueado; comunícate con el administrador.", Perfil(c));
        }

        // Accounts
        P("/Autentificacion/LoginCliente", Login);
        P("/Autentificacion/LoginClienteFB_v2", f =>
        {
            var c = s.PorCorreo(f["sUsuario"]);
            return c == null ? No("No hay una cuenta con ese correo; regístrate primero.", null)
                : Ok(c.Activo ? $"Bienvenido, {c.Nombre}." : "El usuario está bloqueado; comunícate con el administrador.", Perfil(c));
        });
        P("/Autentificacion/RegistrarUsuarioCliente3", f =>
        {
            var correo = f["Email"].Trim();
            var tel = Store.Tel(f["Celular"]);
            if (f["Nombre"].Trim() == "" || !correo.Contains('@') || tel.Length < 7 || f["contrasenia"] == "")
                return No("Faltan datos: nombre, correo, celular y contraseña son obligatorios.", false);
            if (s.PorCorreo(correo) != null) return No("El correo ya está registrado.", false);
            if (s.PorTel(tel) != null) return No("El celular ya está registrado.", false);
            if (!s.Codes.TryGetValue(tel, out var code) || code != f.I("codigo")) return No("El código de seguridad no es correcto.", false);
            s.Codes.Remove(tel);
            var c = Alta(f["Nombre"], f["Paterno"], f["Materno"], correo, tel, f["contrasenia"], f["sFoto"]);
            return Ok($"Bienvenido, {c.Nombre}; tu cuenta fue creada.", true);
        });
        P("/Autentificacion/RegistrarUsuarioClienteFB", f =>
        {
            var correo = f["sUsuario"].Trim();
            if (!correo.Contains('@') || f["sPassword"] == "") return No("Faltan el correo o la contraseña.", false);
            if (s.PorCorreo(correo) != null) return No("El correo ya está registrado.", false);
            F i;
            try { i = F.FromJson(f["info"] == "" ? "{}" : f["info"]); }
            catch (System.Text.Json.JsonException) { return No("Los datos del perfil no son válidos.", false); }
            var c = Alta(i["first_name"], i["last_name"], "", correo, "", f["sPassword"], "");
            return Ok($"Bienvenido, {c.Nombre}; tu cuenta fue creada.", true);
        });
        P("/Autentificacion/ObtenerClienteCodigoSeguridad", f =>
        {
            var tel = Store.Tel(f["telefono"]);
            if (tel.Length < 7) return No("Escribe un número de celular válido.", 0);
            if (s.PorTel(tel) != null) return No("El celular ya está registrado.", 0);
            if (s.PorCorreo(f["correo"]) != null) return No("El correo ya está registrado.", 0);
            return Ok($"Te enviamos un código de seguridad por SMS al {tel}.", s.Codigo(tel, f["correo"]));
        });
        P("/Autentificacion/ObtenerClienteCodigoSeguridadRecuperarPW", f =>
        {
            var c = s.PorTel(f["telefono"]);
            if (c == null) return No("No hay una cuenta con ese número de celular.", 0);
            return Ok($"Te enviamos un código de seguridad por SMS al {c.Telefono}.", s.Codigo(c.Telefono, null));
        });
        P("/Autentificacion/ValidarCodigoSeguridad", f =>
        {
            var k = f["correo"].Trim().ToLowerInvariant();
            if (!s.Codes.TryGetValue(k, out var code) || code != f.I("codigo")) return No("El código de seguridad no es correcto.", false);
            s.Codes.Remove(k);
            return Ok("Código de seguridad correcto.", true);
        });
        P("/Autentificacion/RecuperacionContrasenaSMS", f =>
        {
            var c = s.PorTel(f["telefono"]);
            if (c == null) return No("No hay una cuenta con ese número de celular.", false);
            if (!s.Codes.Remove(c.Telefono)) return No("Primero solicita un código de seguridad.", false);
            return Ok(NuevaPass(c), true);
        });
        P("/Autentificacion/recuperacionContrasenaIsCliente", f =>
        {
            var c = s.PorCorreo(f["correo"]);
            if (c == null) return No("No hay una cuenta con ese correo.", false);
            if (c.Telefono == "") return No("La cuenta no tiene celular para enviar la contraseña.", false);
            return Ok(NuevaPass(c), true);
        });
        P("/Autentificacion/UpdateDatosGenerales", f =>
        {
            var c = s.Cli(f.I("usuarioId"));
            if (c == null) return No("Cliente no encontrado.", false);
            var correo = f["email"].Trim();
            var tel = Store.Tel(f["celular"]);
            if (f["nombre"].Trim() == "" || !correo.Contains('@') || tel.Length < 7)
                return No("Nombre, correo y celular son obligatorios.", false);
            if (s.PorCorreo(correo) is { } o && o != c) return No("El correo ya está registrado en otra cuenta.", false);
            if (s.PorTel(tel) is { } p && p != c) return No("El celular ya está registrado en otra cuenta.", false);
            (c.Nombre, c.Paterno, c.Materno, c.Correo, c.Telefono) = (f["nombre"].Trim(), f["paterno"].Trim(), f["materno"].Trim(), correo, tel);
            return Ok("Tus datos fueron actualizados.", true);
        });
        P("/Autentificacion/UpdateFoto", f =>
        {
            var c = s.Cli(f.I("usuarioId"));
            if (c == null) return No("Cliente no encontrado.", false);
            if (f["Foto"] == "") return No("No se recibió la foto.", false);
            c.Foto = f["Foto"];
            return Ok("Tu foto fue actualizada.", true);
        });
        P("/Autentificacion/UpdateContrasena", f =>
        {
            var c = s.PorCorreo(f["user"]);
            if (c == null || c.Pass != f["pass"]) return No("La contraseña actual no es correcta.", false);
            if (f["newPass"] == "") return No("Escribe la nueva contraseña.", false);
            c.Pass = f["newPass"];
            return Ok("Tu contraseña fue cambiada.", true);
        });
        P("/Autentificacion/ValidarTelefonoCliente2", f =>
        {
            var libre = Store.Tel(f["telefono"]).Length >= 7 && s.PorTel(f["telefono"]) == null;
            var e = Ok(libre ? "El celular está disponible." : "El celular no es válido o ya está registrado.", libre);
            e["response"] = libre;
            return e;
        });
        P("/Autentificacion/ValidarCorreoCliente", f =>
        {
            var libre = f["correo"].Contains('@') && s.PorCorreo(f["correo"]) == null;
            var e = Ok(libre ? "El correo está disponible." : "El correo no es válido o ya está registrado.", libre);
            e["response"] = libre;
            return e;
        });
        P("/Catalogos/ObtenerTimerCliente", f => Ok($"Tiempo de espera: {s.Seed.TimerSegundos} segundos.", s.Seed.TimerSegundos));
        P("/admin/bloquear", f =>
        {
            var c = s.PorCorreo(f["correo"]);
            if (c == null) return No("No hay una cuenta con ese correo.", false);
            c.Activo = f["bloquear"] != "" && !f.B("bloquear");
            return Ok(c.Activo ? $"La cuenta {c.Correo} está activa." : $"La cuenta {c.Correo} está bloqueada.", true);
        });

        // Saved addresses
        object Direcciones(F f)
        {
            var c = s.Cli(f.I("clienteId"));
            if (c == null) return No("Cliente no encontrado.", new List<Dir>());
            var l = s.Dirs.Where(d => d.ClienteID == c.Id).ToList();
            return Ok(l.Count == 0 ? "No tienes direcciones guardadas." : $"Tienes {l.Count} direcciones guardadas.", l);
        }
        P("/Catalogos/ObtenerDireccionesCliente", Direcciones);
        P("/Catalogos/getUbicacionesClienteV2", Direcciones);
        object Guardar(F f, Dir d)
        {
            double? lat = f.D("latitud"), lng = f.D("longitud");
            if (f["titulo"].Trim() == "" || f["direccion"].Trim() == "" || lat == null || lng == null)
                return No("Título, dirección y ubicación son obligatorios.", false);
            (d.Titulo, d.Direccion, d.Latitud, d.Longitud) = (f["titulo"].Trim(), f["direccion"].Trim(), lat.Value, lng.Value);
            if (d.IdClienteDirecciones == 0) { d.IdClienteDirecciones = s.NextDir(); s.Dirs.Add(d); }
            return Ok($"Dirección \"{d.Titulo}\" guardada.", true);
        }
        P("/Catalogos/RegistrarDireccionCliente", f =>
            s.Cli(f.I("clienteId")) is { } c ? Guardar(f, new Dir { ClienteID = c.Id }) : No("Cliente no encontrado.", false));
        P("/Catalogos/ActualizarDireccionCliente", f =>
            s.Dirs.FirstOrDefault(d => d.IdClienteDirecciones == f.I("clienteDireccionId") && d.ClienteID == f.I("clienteId")) is { } d
                ? Guardar(f, d) : No("Dirección no encontrada.", false));
        P("/Catalogos/EliminarDireccionCliente", f =>
            s.Dirs.RemoveAll(d => d.IdClienteDirecciones == f.I("clienteDireccionId")) > 0
                ? Ok("Dirección eliminada.", true) : No("Dirección no encontrada.", false));

        // Preferred drivers
        object Pref(Driver d, int link) => new
        {
            IdConductorPreferido = link, IdConductor = d.Id, nombreConductor = d.Nombre, telefonoConductor = d.Telefono,
            isSocio = d.Socio, fechaincripcion = d.Inscripcion, haveDocsRequeridos = d.Documentos.All(x => x.IsDocumentoValido),
            conductorFoto = d.Foto
        };
        List<(Fav f, Driver d)> Favoritos(int cliente) =>
            s.Favs.Where(x => x.ClienteId == cliente).Select(x => (x, s.Drv(x.ConductorId))).ToList();
        P("/Catalogos/obtenerListaDocumentosConductor", f =>
            s.Drv(f.I("conductorID")) is { } d ? Ok($"Documentos de {d.Nombre}.", d.Documentos) : No("Conductor no encontrado.", new List<Doc>()));
        P("/Catalogos/obtenerListaConductoresPreferidos_v2", f =>
        {
            var l = Favoritos(f.I("clienteID")).Select(x => Pref(x.d, x.f.Id)).ToList();
            return Ok(l.Count == 0 ? "No tienes conductores preferidos." : $"Tienes {l.Count} conductores preferidos.", l);
        });
        P("/Catalogos/obtenerListaConductoresPreferidosTiempo", f =>
        {
            double? lat = f.D("latitudInicio"), lng = f.D("longitudInicio");
            var l = Favoritos(f.I("clienteID")).Select(x => new
            {
                conductorID = x.d.Id, conductorNombre = x.d.Nombre, celular = x.d.Telefono, isSocio = x.d.Socio,
                fechaincripcion = x.d.Inscripcion, haveDocsRequeridos = x.d.Documentos.All(d => d.IsDocumentoValido), conductorFoto = x.d.Foto,
                tiempoLlegada = !s.Libre(x.d) ? "ocupado" : lat == null || lng == null ? "sin ubicación" : $"{s.EtaMin(x.d, lat.Value, lng.Value)} min"
            }).ToList();
            return Ok(l.Count == 0 ? "No tienes conductores preferidos." : "Tiempo de llegada de tus conductores preferidos.", l);
        });
        P("/Catalogos/obtenerListaConductoresPreferidosByTelefono", f =>
        {
            var t = Store.Tel(f["telefono"]);
            var l = t.Length < 4 ? [] : s.Seed.Conductores.Where(d => Store.Tel(d.Telefono).Contains(t)).Select(d =>
                Pref(d, s.Favs.FirstOrDefault(x => x.ClienteId == f.I("clienteID") && x.ConductorId == d.Id)?.Id ?? 0)).ToList();
            return Ok(l.Count == 0 ? "No se encontró un conductor con ese teléfono." : $"{l.Count} conductor(es) encontrado(s).", l);
        });
        P("/Catalogos/agregarConductorPreferido", f =>
        {
            var c = s.Cli(f.I("clienteID"));
            var d = s.Drv(f.I("conductorID"));
            if (c == null || d == null) return No("Cliente o conductor no encontrado.", false);
            if (s.Favs.Any(x => x.ClienteId == c.Id && x.ConductorId == d.Id)) return No($"{d.Nombre} ya es tu conductor preferido.", false);
            s.Favs.Add(new Fav { Id = s.NextFav(), ClienteId = c.Id, ConductorId = d.Id });
            return Ok($"{d.Nombre} se agregó a tus conductores preferidos.", true);
        });
        P("/Catalogos/eliminarConductorPreferido", f =>
            s.Favs.RemoveAll(x => x.Id == f.I("ConnductorFavoritoID")) > 0
                ? Ok("Conductor preferido eliminado.", true) : No("Conductor preferido no encontrado.", false));

        // Cards: the payment provider's token and the masked number the client sends.
        P("/Conekta/RegistrarTarjetaCK", f =>
        {
            var c = s.Cli(f.I("clienteId"));
            if (c == null) return No("Cliente no encontrado.", null);
            if (f["tokenId"].Trim() == "" || f["cardNumber"].Trim() == "") return No("Faltan los datos de la tarjeta.", null);
            var l = s.Cards.TryGetValue(c.Id, out var x) ? x : s.Cards[c.Id] = new();
            if (l.Any(k => k.TokenId == f["tokenId"])) return No("La tarjeta ya está registrada.", null);
            var card = new Card { TokenId = f["tokenId"], MaskedCardNumber = f["cardNumber"], HolderName = f["holderName"], Brand = f["brand"] };
            l.Add(card);
            return Ok($"Tarjeta {card.MaskedCardNumber} registrada.", card);
        });
        P("/Conekta/ListadoTarjetasCK", f =>
        {
            var l = s.Cards.GetValueOrDefault(f.I("clienteId")) ?? new();
            return Ok(l.Count == 0 ? "No tienes tarjetas registradas." : $"Tienes {l.Count} tarjeta(s).", l);
        });
        P("/Conekta/EliminarTarjetaCK", f =>
            s.Cards.GetValueOrDefault(f.I("clienteId"))?.RemoveAll(k => k.TokenId == f["tokenId"]) > 0
                ? Ok("Tarjeta eliminada.", true) : No("Tarjeta no encontrada.", false));
    }
}
