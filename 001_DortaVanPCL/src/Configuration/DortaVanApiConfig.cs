/*
 * Builds the server URLs the client calls, using a base address chosen at run time. Two server
 * bases and a Google Maps base are read once from environment variables, and each falls back to a
 * built-in address when its variable is unset. Call SetUrlAPI with 1 or 2 before reading the path
 * properties. SetUrlAPI copies one of the two server bases into URL_API, and almost every path
 * property prefixes URL_API each time it is read. The two Google builders join URL_API_GOOGLE, a
 * query and the key constant, while the private Route constants hold relative route strings.
 */
namespace DortaVan.PCL.Configuration
{
    public class DortaVanApiConfig
    {
        /// <summary>
        /// Holds the last number passed to SetUrlAPI, even a number the switch does not handle, so
        /// it can differ from the base actually in use. It is 0 until the first call.
        /// </summary>
        public static int URL_API_NUMBER = 0;
        /// <summary>
        /// Every path property prefixes this base, except the _MEXICALI and _TIJUANA login paths
        /// and the two Google builders. Only SetUrlAPI assigns it, and only for 1 or 2.
        /// </summary>
        private static string URL_API = "";

        // Each base can be pointed at another server through its environment variable.
        private static string URL_API_MEXICALI = System.Environment.GetEnvironmentVariable("DORTAVAN_API_URL_1") ?? "http://api1.example/";
        /// <summary>
        /// GetEnvironmentVariable returns null for an unset variable, so ?? picks the built-in
        /// address. These are static initializers, so they run once when the class is first used,
        /// and changing a variable later has no effect on the running process.
        /// </summary>
        private static string URL_API_TIJUANA = System.Environment.GetEnvironmentVariable("DORTAVAN_API_URL_2") ?? "http://api2.example/";
        /// <summary>
        /// Has no trailing slash, because both builders write their own slash before place or
        /// geocode. An override should also end without one.
        /// </summary>
        private static string URL_API_GOOGLE = System.Environment.GetEnvironmentVariable("DORTAVAN_GOOGLE_API_URL") ?? "https://maps.googleapis.com/maps/api";
        /// <summary>
        /// A read-only view of the resolved Google base, so outside code sees the same value the
        /// builders use, including any environment override.
        /// </summary>
        public static string UrlApiGoogle => URL_API_GOOGLE;

        /// <summary>
        /// Selects the server base by number. For example, SetUrlAPI(2) stores 2 in URL_API_NUMBER
        /// and copies URL_API_TIJUANA into URL_API, so a later read of clienteLoginPath gives that
        /// base followed by /Autentificacion/LoginCliente.
        /// </summary>
        public static void SetUrlAPI(int urlApiNumber)
        {
            URL_API_NUMBER = urlApiNumber;
            // There is no default case. A call such as SetUrlAPI(3) stores 3 in URL_API_NUMBER but
            // leaves URL_API holding whatever it held before, so the number and the base can
            // disagree.
            switch (urlApiNumber)
            {
                case 1:

                    URL_API = URL_API_MEXICALI;
                    break;
                case 2:
                    URL_API = URL_API_TIJUANA;
                    break;
            }
        }

        // AppSecret
        public const string AppSecret = "YOUR_APP_SECRET";

        /// <summary>
        /// Because it is a public const, its value is copied into any assembly compiled against it.
        /// Both Google builders place it directly after keyRouth.
        /// </summary>
        public const string ClienteGoogleApiKey = "YOUR_GOOGLE_API_KEY";

        #region Metodos 
            /// <summary>
            /// Each property here is expression-bodied, so URL_API is read again on every access. A
            /// path read after SetUrlAPI reflects the new base, while a string a caller stored
            /// earlier keeps the old one. Each property adds its own slash between the base and the
            /// route.
            /// </summary>
            internal static string obtenerTimerClientePath => $"{URL_API}/Catalogos/ObtenerTimerCliente";
            internal static string clienteRegistrarUsuarioFBPath => $"{URL_API}/Autentificacion/RegistrarUsuarioClienteFB";
            internal static string clienteLoginFBPath => $"{URL_API}/Autentificacion/LoginClienteFB_v2";
            internal static string clienteLoginPath => $"{URL_API}/Autentificacion/LoginCliente";
            internal static string clienteRecuperarContrasenaPath => $"{URL_API}/Autentificacion/recuperacionContrasenaIsCliente";
            internal static string clienteRecuperarContrasenaSMSPath => $"{URL_API}/Autentificacion/RecuperacionContrasenaSMS";
            internal static string clienteCambiarContrasenaPath => $"{URL_API}/Autentificacion/UpdateContrasena";
            internal static string clienteRegistrarUsuarioPath => $"{URL_API}/Autentificacion/RegistrarUsuarioCliente3";
            internal static string clienteValidarCodigoSeguridadPath => $"{URL_API}/Autentificacion/ValidarCodigoSeguridad";
            internal static string clienteObtenerCodigoSeguridadPath => $"{URL_API}/Autentificacion/ObtenerClienteCodigoSeguridad";
            internal static string clienteObtenerCodigoSeguridadRecuperarPWPath => $"{URL_API}/Autentificacion/ObtenerClienteCodigoSeguridadRecuperarPW";
            /// <summary>
            /// These two always use their named base, whatever SetUrlAPI selected, so a login can
            /// be sent to either server without changing URL_API or URL_API_NUMBER.
            /// </summary>
            internal static string clienteLoginPath_MEXICALI => $"{URL_API_MEXICALI}/Autentificacion/LoginCliente";
            internal static string clienteLoginPath_TIJUANA => $"{URL_API_TIJUANA}/Autentificacion/LoginCliente";

            internal static string clienteObtenerUsuarioSesionPath => $"{URL_API}/Autentificacion/llenarSessionUsuario";
            internal static string clienteActualizarUsuarioPath => $"{URL_API}/Autentificacion/UpdateDatosGenerales";
            internal static string clienteActualizarFotoUsuarioPath => $"{URL_API}/Autentificacion/UpdateFoto";
            internal static string clienteValidarTelefonoClientePath => $"{URL_API}/Autentificacion/ValidarTelefonoCliente2";
            internal static string clienteValidarCorreoClientePath => $"{URL_API}/Autentificacion/ValidarCorreoCliente";

            internal static string clienteCompartirUbicacionPath => $"{URL_API}/Servicios/obtenerUsuariosCompartir";
            internal static string clienteObtenerMisUbicacionesPath => $"{URL_API}/Catalogos/getUbicacionesCliente";
            internal static string clienteObtenerrMisUbicacionesMapaPath => $"{URL_API}/Catalogos/getUbicacionesClienteV2";
            internal static string clienteObtenerChoferesCercanosPath => $"{URL_API}/Catalogos/getChoferesCercanos_v2";
            internal static string clienteObtenerDistanciaPermitidaSolicitarServicioPath => $"{URL_API}/Catalogos/ObtenerDistanciaPermitidaSolicitarServicio";
            // Direcciones
            internal static string clienteObtenerDireccionesPath => $"{URL_API}/Catalogos/ObtenerDireccionesCliente";
            internal static string clienteRegistrarDireccionesPath => $"{URL_API}/Catalogos/RegistrarDireccionCliente";
            internal static string clienteActualizarDireccionesPath => $"{URL_API}/Catalogos/ActualizarDireccionCliente";
            internal static string clienteEliminarDireccionesPath => $"{URL_API}/Catalogos/EliminarDireccionCliente";

            internal static string clienteObtenerDocumentosConductorPath => $"{URL_API}/Catalogos/obtenerListaDocumentosConductor";
            internal static string clienteObtenerConductoresPreferidosByTelefonoPath => $"{URL_API}/Catalogos/obtenerListaConductoresPreferidosByTelefono";
            internal static string clienteObtenerConductoresPreferidosPath => $"{URL_API}/Catalogos/obtenerListaConductoresPreferidos_v2";
            internal static string clienteObtenerConductoresPreferidosTiempoPath => $"{URL_API}/Catalogos/obtenerListaConductoresPreferidosTiempo";

            internal static string clienteAgregarConductoresPreferidosPath => $"{URL_API}/Catalogos/agregarConductorPreferido";
            internal static string clienteEliminarConductoresPreferidosPath => $"{URL_API}/Catalogos/eliminarConductorPreferido";

            internal static string clienteObtenerTipoVehiculoServicioPath => $"{URL_API}/Catalogos/getTipoVehiculoRide";



            /// <summary>
            /// The first route segment is spelled servicios here and Servicios below. Each string
            /// is sent exactly as written, so the casing must match what the server accepts.
            /// </summary>
            internal static string clienteObtenerHistorialServicioDetallePath => $"{URL_API}/servicios/obtenerHistorialServicioDetalle_v2";
            internal static string clienteCompartirServicioPath => $"{URL_API}/servicios/EnvioRespuestaCompartirServicio";
            internal static string clienteObtenerHistorialServicioPath => $"{URL_API}/Servicios/obtenerHistorialServicios";
            internal static string clienteCompartirTaxiPath => $"{URL_API}/Servicios/CompartirTaxi";

            internal static string clienteObtenerPromocionValidaPath => $"{URL_API}/Servicios/obtenerPromocionValida";
            internal static string clienteObtenerServicioPath => $"{URL_API}/Servicios/obtenerServicio";
            /// <summary>
            /// These two sit under Catalogos even though the routes around them are under
            /// Servicios. The segment has to match the server's route, not the grouping in this
            /// file.
            /// </summary>
            internal static string clienteObtenerSiguienteConductorPath => $"{URL_API}/Catalogos/getChoferSiguiente";
            internal static string clienteObtenerConductorServicioActualPath => $"{URL_API}/Catalogos/obtenerServicioBuscarChofer";
            internal static string clienteCancelarServicioPath => $"{URL_API}/Servicios/cancelarServicioEnCurso";

            internal static string clienteRegistrarServicioPath => $"{URL_API}/Catalogos/registrarServicio3";
            internal static string clienteRegistrarServicioPathMulti => $"{URL_API}/Catalogos/registrarServicio4";

            internal static string clienteRegistrarCalificacionPath => $"{URL_API}/Servicios/saveChoferCalificacion_V2";

            internal static string clienteActualizarPuntoInicioPath => $"{URL_API}/Catalogos/ActualizarPuntoInicioServicio";
            internal static string clienteCheckEstatusTerminadoServicioPath => $"{URL_API}/Servicios/CheckEstatusTerminadoServicio";

            internal static string clienteExisteServicioActivoPath => $"{URL_API}/Servicios/existeServicioActivo";

            internal static string clienteCheckConductorQRPath => $"{URL_API}/Servicios/validarConductorQR";
            internal static string clienteCheckConductorQROmitirPath => $"{URL_API}/Servicios/validarConductorQROmitir";
            internal static string clienteCheckEstatusServicioPath => $"{URL_API}/Servicios/CheckIsServicioAceptado";
            internal static string clienteCancelarSolicitudServicioPath => $"{URL_API}/Servicios/cancelarServicioCliente";
            internal static string clienteObtenerServicioEnCursoPath => $"{URL_API}/Servicios/ObtenerServicioEnCurso_v2";
            internal static string clienteCancelarServicioPorClientePath => $"{URL_API}/Servicios/CancelarServicioPorCliente";

            internal static string clienteObtenerNuevoConductorPath => $"{URL_API}/Servicios/BuscarOtroConductor_v2";

            internal static string clienteObtenerEstimacionConductorPuntoAPath => $"{URL_API}/Servicios/ObtenerEstimacionConductorPuntoA";

            /// <summary>
            /// The three card routes share the Conekta segment and, like the rest, follow the base
            /// that SetUrlAPI selected.
            /// </summary>
            internal static string RegistarTarjetaPath => $"{URL_API}/Conekta/RegistrarTarjetaCK";
            internal static string ObtenerTarjetasPath => $"{URL_API}/Conekta/ListadoTarjetasCK";
            internal static string RemoverTarjetasPath => $"{URL_API}/Conekta/EliminarTarjetaCK";

            internal static string clienteCompartirTarifaPath => $"{URL_API}/Servicios/obtenerUsuariosCompartirTarifa";
            internal static string clienteObtenerCostoServicioLatLonPath => $"{URL_API}/Catalogos/ObtenerCostoServicioLatLon";
            internal static string clienteCompartirTarifaResPath => $"{URL_API}/Servicios/compartirTarifaRes";

            internal static string clienteCheckTieneAdeudoPath => $"{URL_API}/Servicios/getTieneAdeudoUsuario";
            internal static string clienteObtenerTarifaServicioPath => $"{URL_API}/Servicios/ObtenerResumenTarifaServicioParaCliente_v3";
            internal static string clienteObtenerTarifaEstimadaServicioPath => $"{URL_API}/Servicios/ObtenerTarifaEstimada";

            internal static string clienteObtenerTerminosConducionesPath => $"{URL_API}/Catalogos/ObtenerTerminosCondicionesTexto";
            internal static string clienteObtenerAvisoPrivacidadPath => $"{URL_API}/Catalogos/ObtenerAvisoPrivacidad";
            internal static string clienteAgregarQuejaPath => $"{URL_API}/Catalogos/agregarQueja";
            internal static string clienteAgregarObjetoPerdidoPath => $"{URL_API}/Catalogos/agregarObjPerdido";
            internal static string clienteObtenerConfiguracionPath => $"{URL_API}/Catalogos/ObtenerConfiguracion";
            /// <summary>
            /// The version check is also built on URL_API, so it goes to the selected server rather
            /// than to a fixed one.
            /// </summary>
            internal static string clienteCheckVersionCliente2Path => $"{URL_API}/Autentificacion/CheckVersionCliente2";

            /// <summary>
            /// Builds an autocomplete request from URL_API_GOOGLE, the route, direccion exactly as
            /// passed, restrictionRouth, then keyRouth and the key. For direccion "Centro", the
            /// query reads
            /// input=Centro&amp;location=32.624536,%20-115.452626&amp;radius=20000&amp;key=
            /// followed by ClienteGoogleApiKey.
            /// </summary>
            internal static string clienteConsultarDireccionesAutoCompletePath(string direccion) => $"{URL_API_GOOGLE}/place/autocomplete/json?input={direccion}{restrictionRouth}{keyRouth}{ClienteGoogleApiKey}";

            /// <summary>
            /// Built the same way as the autocomplete request, but with address= instead of input=
            /// and without restrictionRouth. For "Centro", the query is address=Centro&amp;key=
            /// followed by the key.
            /// </summary>
            internal static string clienteConsultarDireccionDetalleGeocodePath(string direccion) => $"{URL_API_GOOGLE}/geocode/json?address={direccion}{keyRouth}{ClienteGoogleApiKey}";


        #endregion


        #region Endpoints
        // Pasajero API Endpoints
        private const string clienteRegistrarUsuarioFBRoute = "Autentificacion/RegistrarUsuarioClienteFB";
        /// <summary>
        /// The private Route constants here hold relative routes with no base and no leading slash.
        /// The Path properties above instead prepend a base and a slash themselves.
        /// </summary>
        private const string clienteLoginFBRoute = "Autentificacion/LoginClienteFB_v2";
        private const string clienteLoginRoute = "Autentificacion/LoginCliente";
        private const string clienteRecuperarContrasenaRoute = "Autentificacion/recuperacionContrasenaIsCliente";
        private const string clienteRecuperarContrasenaSMSRoute = "Autentificacion/RecuperacionContrasenaSMS";
        private const string clienteCambiarContrasenaRoute = "Autentificacion/UpdateContrasena";
        private const string clienteRegistrarUsuarioRoute = "Autentificacion/RegistrarUsuarioCliente3";
        private const string clienteValidarCodigoSeguridadRoute = "Autentificacion/ValidarCodigoSeguridad";
        private const string clienteObtenerCodigoSeguridadRoute = "Autentificacion/ObtenerClienteCodigoSeguridad";
        private const string clienteObtenerCodigoSeguridadRecuperarPWRoute = "Autentificacion/ObtenerClienteCodigoSeguridadRecuperarPW";


        private const string clienteObtenerUsuarioSesionRoute = "Autentificacion/llenarSessionUsuario";
        private const string clienteActualizarUsuarioRoute = "Autentificacion/UpdateDatosGenerales";
        private const string clienteActualizarFotoUsuarioRoute = "Autentificacion/UpdateFoto";
        private const string clienteValidarTelefonoClienteRoute = "Autentificacion/ValidarTelefonoCliente2";
        private const string clienteValidarCorreoClienteRoute = "Autentificacion/ValidarCorreoCliente";

        private const string clienteCompartirUbicacionRoute = "Servicios/obtenerUsuariosCompartir";
        private const string clienteObtenerMisUbicacionesRoute = "Catalogos/getUbicacionesCliente";
        private const string clienteObtenerMisUbicacionesMapaRoute = "Catalogos/getUbicacionesClienteV2";
        private const string clienteObtenerChoferesCercanosRoute = "Catalogos/getChoferesCercanos_v2";
        private const string clienteObtenerDistanciaPermitidaSolicitarServicioRoute = "Catalogos/ObtenerDistanciaPermitidaSolicitarServicio";
        //Direcciones
        private const string clienteObtenerDireccionesRoute = "Catalogos/ObtenerDireccionesCliente";
        private const string clienteRegistrarDireccionesRoute = "Catalogos/RegistrarDireccionCliente";
        private const string clienteActualizarDireccionesRoute = "Catalogos/ActualizarDireccionCliente";
        private const string clienteEliminarDireccionesRoute = "Catalogos/EliminarDireccionCliente";

        private const string clienteObtenerHistorialServicioDetalleRoute = "servicios/obtenerHistorialServicioDetalle_v2";
        private const string clienteCompartirServicioRoute = "servicios/EnvioRespuestaCompartirServicio";
        private const string clienteObtenerHistorialServicioRoute = "Servicios/obtenerHistorialServicios";
        private const string clienteCompartirTaxiRoute = "Servicios/CompartirTaxi";

        private const string clienteObtenerPromocionValidaRoute = "Servicios/obtenerPromocionValida";
        private const string clienteObtenerServicioRoute = "Servicios/obtenerServicio";
        private const string clienteObtenerSiguienteConductorRoute = "Catalogos/getChoferSiguiente";
        private const string clienteObtenerConductorServicioActualRoute = "Catalogos/obtenerServicioBuscarChofer";
        private const string clienteCancelarServicioRoute = "Servicios/cancelarServicioEnCurso";

        private const string clienteRegistrarServicioRoute = "Catalogos/registrarServicio3";
        private const string clienteRegistrarServicioRouteMulti = "Catalogos/registrarServicio4";

        private const string clienteRegistrarCalificacionRoute = "Servicios/saveChoferCalificacion_V2";

        private const string clienteActualizarPuntoInicioRoute = "Catalogos/ActualizarPuntoInicioServicio";
        private const string clienteCheckEstatusTerminadoServicioRoute = "Servicios/CheckEstatusTerminadoServicio";

        private const string clienteExisteServicioActivoRoute = "Servicios/existeServicioActivo";

        private const string clienteCheckConductorQRRoute = "Servicios/validarConductorQR";
        private const string clienteCheckConductorQROmitirRoute = "Servicios/validarConductorQROmitir";
        private const string clienteCheckEstatusServicioRoute = "Servicios/CheckIsServicioAceptado";
        private const string clienteCancelarSolicitudServicioRoute = "Servicios/cancelarServicioCliente";
        private const string clienteObtenerServicioEnCursoRoute = "Servicios/ObtenerServicioEnCurso_v2";
        private const string clienteCancelarServicioPorClienteRoute = "Servicios/CancelarServicioPorCliente";

        private const string clienteObtenerNuevoConductorRoute = "Servicios/BuscarOtroConductor_v2";

        private const string clienteObtenerEstimacionConductorPuntoARoute = "Servicios/ObtenerEstimacionConductorPuntoA";


        /// <summary>
        /// Its name lacks the Route suffix, but it holds the same route that
        /// obtenerTimerClientePath appends.
        /// </summary>
        private const string obtenerTimerCliente = "Catalogos/ObtenerTimerCliente";


        private const string RegistarTarjetaRoute = "Conekta/RegistrarTarjetaCK";
        private const string ObtenerTarjetasRoute = "Conekta/ListadoTarjetasCK";
        private const string RemoverTarjetasRoute = "Conekta/EliminarTarjetaCK";

        private const string clienteCompartirTarifaRoute = "Servicios/obtenerUsuariosCompartirTarifa";
        private const string clienteObtenerCostoServicioLatLonRoute = "Catalogos/ObtenerCostoServicioLatLon";
        private const string clienteCompartirTarifaResRoute = "Servicios/compartirTarifaRes";

        private const string clienteCheckTieneAdeudoRoute = "Servicios/getTieneAdeudoUsuario";

        private const string clienteObtenerTarifaServicioRoute = "Servicios/ObtenerResumenTarifaServicioParaCliente_v3";
        private const string clienteObtenerTarifaEstimadaServicioRoute = "Servicios/ObtenerTarifaEstimada";

        private const string clienteObtenerTerminosConducionesRoute = "Catalogos/ObtenerTerminosCondicionesTexto";
        private const string clienteObtenerAvisoPrivacidadRoute = "Catalogos/ObtenerAvisoPrivacidad";
        private const string clienteAgregarQuejaRoute = "Catalogos/agregarQueja";
        private const string clienteAgregarObjetoPerdidoRoute = "Catalogos/agregarObjPerdido";
        private const string clienteObtenerConfiguracionRoute = "Catalogos/ObtenerConfiguracion";
        private const string clienteCheckVersionCliente2Route = "Autentificacion/CheckVersionCliente2";

        private const string clienteObtenerDocumentosConductorRoute = "Catalogos/obtenerListaDocumentosConductor";
        private const string clienteObtenerConductoresPreferidosRoute = "Catalogos/obtenerListaConductoresPreferidos_v2";
        private const string clienteObtenerConductoresPreferidosTiempoRoute = "Catalogos/obtenerListaConductoresPreferidosTiempo";
        private const string clienteObtenerConductoresPreferidosByTelefonoRoute = "Catalogos/obtenerListaConductoresPreferidosByTelefono";
        private const string clienteAgregarConductoresPreferidosRoute = "Catalogos/agregarConductorPreferido";
        private const string clienteEliminarConductoresPreferidosRoute = "Catalogos/eliminarConductorPreferido";

        /// <summary>
        /// Its name drops the Servicio part found in clienteObtenerTipoVehiculoServicioPath, though
        /// both hold getTipoVehiculoRide.
        /// </summary>
        private const string clienteObtenerTipoVehiculoRoute = "Catalogos/getTipoVehiculoRide";

        /// <summary>
        /// Starts with &amp; because it always follows an earlier parameter: restrictionRouth in
        /// the autocomplete builder, and address in the geocode builder.
        /// </summary>
        private const string keyRouth = "&key=";
        /// <summary>
        /// Only the autocomplete builder appends this. In the Places API, location is a
        /// latitude,longitude pair and radius is in meters, so suggestions are biased toward points
        /// within 20000 meters of that location.
        /// </summary>
        private const string restrictionRouth = "&location=32.624536,%20-115.452626&radius=20000";
        /// <summary>
        /// This constant and the geocode one after it repeat the route text that the builders write
        /// inline after URL_API_GOOGLE and its slash.
        /// </summary>
        private const string clienteConsultarDireccionesAutoCompleteRouth = "place/autocomplete/json?input=";
        private const string clienteConsultarDireccionDetalleGeocodeRouth = "geocode/json?address=";

        #endregion


    }
}
