/*
 * Holds the ride-request and ride-reply shapes. SolicitudServicio is a flat, all-string set of
 * request fields. Each *Container class derives from BaseContainer and binds one reply, with the
 * payload under "Datos" or "respuesta". Most of them also repeat the envelope fields success,
 * IsError, ErrMessage, totalCount and DatosString. ServicioActual and ServicioEnCurso describe the
 * current ride with nearly the same keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft;
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Conductor;
using DortaVan.PCL.Models.Location;

namespace DortaVan.PCL.Models.Servicios
{
    /// <summary>
    /// Declares no members and, having no access modifier, is internal to this assembly.
    /// </summary>
    class ServicioContainer
    {
    }

    /// <summary>
    /// Carries no JsonProperty attributes, so by default Newtonsoft writes and reads keys exactly
    /// as spelled here, mixed case included (CantidadPasajeros). Every value is a string,
    /// coordinates and counts included, and nothing here parses or validates them.
    /// </summary>
    public class SolicitudServicio
    {
        public String direccionInicio { get; set; }
        public String direccionFin { get; set; }
        public String detalle { get; set; }
        public String tarjetaId { get; set; }
        public String generoId { get; set; }
        public String idiomaId { get; set; }
        public String choferId { get; set; }
        public String tipoVehiculoId { get; set; }
        public String costoEstimado { get; set; }
        public String clienteCorporativoId { get; set; }
        public String promocionId { get; set; }
        public String formaPagoId { get; set; }
        /// <summary>
        /// The caller picks the text form of each coordinate; formatting with a culture whose
        /// decimal separator is a comma puts a comma in the value.
        /// </summary>
        public String latitudUbicacionInicio { get; set; }
        public String longitudUbicacionInicio { get; set; }
        public String latitudUbicacionFin { get; set; }
        public String longitudUbicacionFin { get; set; }
        public String CantidadPasajeros { get; set; }
    }

    /// <summary>
    /// The current ride comes under "Datos", and the other properties are the reply envelope.
    /// ApiSuccess and ApiIsError read as false when their keys are missing, and ApiTotalCount as 0.
    /// </summary>
    public class ServicioActualContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public ServicioActual servicioActual { get; set; }
        [JsonProperty("success")]
        public Boolean ApiSuccess { get; set; }
        [JsonProperty("IsError")]
        public Boolean ApiIsError { get; set; }
        [JsonProperty("ErrMessage")]
        public String ApiErrMessage { get; set; }
        [JsonProperty("totalCount")]
        public Int32 ApiTotalCount { get; set; }
        [JsonProperty("DatosString")]
        public String ApiDatosString { get; set; }
    }
    /// <summary>
    /// Same envelope as ServicioActualContainer, with the payload bound as ServicioEnCurso.
    /// </summary>
    public class ServicioEnCursoContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public ServicioEnCurso servicioEnCurso { get; set; }
        [JsonProperty("success")]
        public Boolean ApiSuccess { get; set; }
        [JsonProperty("IsError")]
        public Boolean ApiIsError { get; set; }
        [JsonProperty("ErrMessage")]
        public String ApiErrMessage { get; set; }
        [JsonProperty("totalCount")]
        public Int32 ApiTotalCount { get; set; }
        [JsonProperty("DatosString")]
        public String ApiDatosString { get; set; }
    }
    /// <summary>
    /// Mirrors ServicioActual key for key and adds estimacionLlegadaPuntoInicio and
    /// ListaDocumentosConductor, so a change to a shared key must be made in both classes.
    /// </summary>
    public class ServicioEnCurso
    {

        [JsonProperty("ServicioId")]
        public Int32 servicioId { get; set; }
        [JsonProperty("UbicacionInicio")]
        public String direccionInicio { get; set; }
        /// <summary>
        /// The coordinates are nullable, so a missing or null value arrives as null; check HasValue
        /// before using one.
        /// </summary>
        [JsonProperty("UbicacionILatitud")]
        public Double? ubicacionInicioLatitud { get; set; }
        [JsonProperty("UbicacionILongitud")]
        public Double? ubicacionInicioLongitud { get; set; }
        [JsonProperty("UbicacionFin")]
        public String direccionFin { get; set; }
        [JsonProperty("UbicacionFLatitud")]
        public Double? ubicacionFinalLatitud { get; set; }
        [JsonProperty("UbicacionFLongitud")]
        public Double? ubicacionFinalLongitud { get; set; }
        [JsonProperty("ServicioEstatusId")]
        public Int32? servicioEstatusId { get; set; }
        /// <summary>
        /// A plain Boolean, so a missing key reads as false, the same as an explicit false.
        /// </summary>
        [JsonProperty("QREscaneado")]
        public Boolean QREscaneado { get; set; }
        [JsonProperty("ChoferId")]
        public Int32? conductorId { get; set; }
        [JsonProperty("ChoferNombre")]
        public String conductorNombre { get; set; }
        [JsonProperty("ChoferFoto")]
        public String conductorFoto { get; set; }
        [JsonProperty("ChoferTelefono")]
        public String conductorTelefono { get; set; }
        [JsonProperty("Marca")]
        public String Marca { get; set; }
        [JsonProperty("Modelo")]
        public String Modelo { get; set; }
        [JsonProperty("Placas")]
        public String Placas { get; set; }
        [JsonProperty("QUEUE")]
        public Boolean ServicioInQUEUE { get; set; }
        /// <summary>
        /// Kept as the server's text; no numeric form is produced here.
        /// </summary>
        [JsonProperty("estimacionLlegadaPuntoInicio")]
        public String tiempoEstimadoPuntoInicio { get; set; }

        [JsonProperty("ListaDocumentosConductor")]
        public List<DocumentoConductor> DocumentosConductor { get; set; }

        /// <summary>
        /// Has no JsonProperty, so Newtonsoft binds it only from a key named like the property
        /// itself; otherwise it stays at its default unless assigned in code.
        /// </summary>
        public TipoEstatusServicio tipoEstatusServicio { get; set; }
    }
    public class ServicioActual
    {
        [JsonProperty("ServicioId")]
        public Int32 servicioId { get; set; }
        [JsonProperty("UbicacionInicio")]
        public String direccionInicio { get; set; }
        [JsonProperty("UbicacionILatitud")]
        public Double? ubicacionInicioLatitud { get; set; }
        [JsonProperty("UbicacionILongitud")]
        public Double? ubicacionInicioLongitud { get; set; }
        [JsonProperty("UbicacionFin")]
        public String direccionFin { get; set; }
        [JsonProperty("UbicacionFLatitud")]
        public Double? ubicacionFinalLatitud { get; set; }
        [JsonProperty("UbicacionFLongitud")]
        public Double? ubicacionFinalLongitud { get; set; }
        [JsonProperty("ServicioEstatusId")]
        public Int32? servicioEstatusId { get; set; }
        [JsonProperty("QREscaneado")]
        public Boolean QREscaneado { get; set; }
        [JsonProperty("ChoferNombre")]
        public String conductorNombre { get; set; }
        [JsonProperty("ChoferFoto")]
        public String conductorFoto { get; set; }
        [JsonProperty("ChoferTelefono")]
        public String conductorTelefono { get; set; }
        [JsonProperty("ChoferId")]
        public Int32? conductorId { get; set; }

        [JsonProperty("Marca")]
        public String Marca { get; set; }
        [JsonProperty("Modelo")]
        public String Modelo { get; set; }
        [JsonProperty("Placas")]
        public String Placas { get; set; }
        [JsonProperty("QUEUE")]
        public Boolean ServicioInQUEUE { get; set; }

        public TipoEstatusServicio tipoEstatusServicio { get; set; }
    }

    /// <summary>
    /// The flag is the bare Boolean in "Datos", so a reply without it reads as false.
    /// </summary>
    public class ClienteTieneAdeudoContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public Boolean tieneAdeudo { get; set; }
    }

    /// <summary>
    /// Unlike most containers here, the flag comes from "respuesta", not "Datos".
    /// </summary>
    public class ServicioCalificacion : BaseContainer
    {
        [JsonProperty("respuesta")]
        public Boolean Calificado { get; set; }
    }

    public class ConductorQRValidarContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public Boolean IsConductorQRValido { get; set; }
        [JsonProperty("success")]
        public Boolean ApiSuccess { get; set; }
        [JsonProperty("IsError")]
        public Boolean ApiIsError { get; set; }
        [JsonProperty("ErrMessage")]
        public String ApiErrMessage { get; set; }
        [JsonProperty("totalCount")]
        public Int32 ApiTotalCount { get; set; }
        [JsonProperty("DatosString")]
        public String ApiDatosString { get; set; }
    }

    /// <summary>
    /// Adds IsException to the usual envelope; it is the only container in this file that reads
    /// that key.
    /// </summary>
    public class ServicioCheckEstatusContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public Boolean valueEstatus { get; set; }
        [JsonProperty("success")]
        public Boolean ApiSuccess { get; set; }
        [JsonProperty("IsError")]
        public Boolean ApiIsError { get; set; }
        [JsonProperty("IsException")]
        public Boolean ApiIsException { get; set; }
        [JsonProperty("ErrMessage")]
        public String ApiErrMessage { get; set; }
        [JsonProperty("totalCount")]
        public Int32 ApiTotalCount { get; set; }
        [JsonProperty("DatosString")]
        public String ApiDatosString { get; set; }
    }

    /// <summary>
    /// There are two cancel replies: this one reads the flag from "respuesta", and
    /// ServicioActualCanceladoContainer reads it from "Datos" with the envelope. Binding a reply to
    /// the wrong class leaves IsCancelado false without any error.
    /// </summary>
    public class ServicioCanceladoContainer : BaseContainer
    {
        [JsonProperty("respuesta")]
        public Boolean IsCancelado { get; set; }
    }
    public class ServicioActualCanceladoContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public Boolean IsCancelado { get; set; }
        [JsonProperty("success")]
        public Boolean ApiSuccess { get; set; }
        [JsonProperty("IsError")]
        public Boolean ApiIsError { get; set; }
        [JsonProperty("ErrMessage")]
        public String ApiErrMessage { get; set; }
        [JsonProperty("totalCount")]
        public Int32 ApiTotalCount { get; set; }
        [JsonProperty("DatosString")]
        public String ApiDatosString { get; set; }
    }

    /// <summary>
    /// A false here can mean a negative answer or a missing "Datos" key; ApiSuccess and
    /// ApiErrMessage are what tell the two apart.
    /// </summary>
    public class ActualizarPuntoInicioContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public Boolean IsPuntoInicioUpdated { get; set; }

        [JsonProperty("success")]
        public Boolean ApiSuccess { get; set; }
        [JsonProperty("IsError")]
        public Boolean ApiIsError { get; set; }
        [JsonProperty("ErrMessage")]
        public String ApiErrMessage { get; set; }
        [JsonProperty("totalCount")]
        public Int32 ApiTotalCount { get; set; }
        [JsonProperty("DatosString")]
        public String ApiDatosString { get; set; }
    }

    public class ObtenerNuevoConductorContainer : BaseContainer
    {
        [JsonProperty("Datos")]
        public ObtenerNuevoConductor nuevoConductor { get; set; }
        [JsonProperty("success")]
        public Boolean ApiSuccess { get; set; }
        [JsonProperty("IsError")]
        public Boolean ApiIsError { get; set; }
        [JsonProperty("ErrMessage")]
        public String ApiErrMessage { get; set; }
        [JsonProperty("totalCount")]
        public Int32 ApiTotalCount { get; set; }
        [JsonProperty("DatosString")]
        public String ApiDatosString { get; set; }
    }
    /// <summary>
    /// Uses lower-camel keys such as "conductorId" rather than the Chofer* keys of the ride
    /// classes. Its conductorId is a non-nullable Int32, so a JSON null there fails
    /// deserialization.
    /// </summary>
    public class ObtenerNuevoConductor
    {
        [JsonProperty("conductorId")]
        public Int32 conductorId { get; set; }
        [JsonProperty("conductorNombre")]
        public String conductorNombre { get; set; }

        [JsonProperty("conductorTelefono")]
        public String conductorTelefono { get; set; }
        [JsonProperty("conductorFoto")]
        public String conductorFoto { get; set; }
    }

    /// <summary>
    /// "Datos" is an object that wraps the estimate under "response", reached as
    /// respuesta.tiempoEstimado. A null or missing "Datos" leaves respuesta null, so guard both
    /// levels.
    /// </summary>
    public class EstimacionConductorPuntoA:BaseContainer
     {
        [JsonProperty("Datos")]
        public ResponseString respuesta { get; set; }
        [JsonProperty("success")]
        public Boolean ApiSuccess { get; set; }
        [JsonProperty("IsError")]
        public Boolean ApiIsError { get; set; }
        [JsonProperty("ErrMessage")]
        public String ApiErrMessage { get; set; }
        [JsonProperty("totalCount")]
        public Int32 ApiTotalCount { get; set; }
        [JsonProperty("DatosString")]
        public String ApiDatosString { get; set; }
    }
    public class ResponseString
    {
       [JsonProperty("response")]
       public string tiempoEstimado { get; set; }
    }
}
