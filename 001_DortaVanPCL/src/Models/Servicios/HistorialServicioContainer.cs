/*
 * Binds the ride-history reply. HistorialServicioContainer carries a list of HistorialServicio
 * summaries plus one HistorialServicioDetalle with the driver, vehicle, payment, route and fare
 * breakdown of a single trip. Several properties take a name that differs from their JSON key
 * (FechaTerminadoFormato, Telefono, Estatus, the Latitud/Longitud keys), so match the server
 * payload by the JsonProperty string, not the property name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft;
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Servicios
{
    public class HistorialServicioContainer : BaseContainer
    {
        [JsonProperty("listaHistorialServicio")]
        public List<HistorialServicio> ListaHistorialServicio { get; set; }
        /// <summary>
        /// The key "listaCalendarioDetalle" is bound to a single object, so the server must send a
        /// JSON object here; a JSON array under this key makes Newtonsoft fail to deserialize.
        /// </summary>
        [JsonProperty("listaCalendarioDetalle")]
        public HistorialServicioDetalle HistorialServicioDetalle { get; set; }
    }

    public class HistorialServicio
    {
        [JsonProperty("ServicioId")]
        public Int32 ServicioId { get; set; }
        [JsonProperty("FechaMovil")]
        public String FechaMovil { get; set; }
        [JsonProperty("FechaTerminadoFormato")]
        public String FechaTerminado { get; set; }
        /// <summary>
        /// The total arrives twice, as a number here and as text in sCostoTotal; nothing in this
        /// class keeps the two consistent.
        /// </summary>
        [JsonProperty("CostoTotal")]
        public Double CostoTotal { get; set; }
        [JsonProperty("sCostoTotal")]
        public String sCostoTotal { get; set; }
        [JsonProperty("Marca")]
        public String Marca { get; set; }
        [JsonProperty("Modelo")]
        public String Modelo { get; set; }
        [JsonProperty("ChoferNombre")]
        public String ChoferNombre { get; set; }
        [JsonProperty("ChoferFoto")]
        public String ChoferFoto { get; set; }
        [JsonProperty("ServicioEstatusDescr")]
        public String ServicioEstatusDescr { get; set; }
    }

    public class HistorialServicioDetalle
    {
        [JsonProperty("Foto")]
        public String Foto { get; set; }
        [JsonProperty("Nombre")]
        public String Nombre { get; set; }
        [JsonProperty("Telefono")]
        public String TelefonoConductor { get; set; }
        [JsonProperty("VehiculoMarca")]
        public String VehiculoMarca { get; set; }
        [JsonProperty("VehiculoModelo")]
        public String VehiculoModelo { get; set; }
        [JsonProperty("VehiculoPlacas")]
        public String VehiculoPlacas { get; set; }
        /// <summary>
        /// Nullable value types in this class turn a JSON null or a missing key into null instead
        /// of failing. CostoTotal here is Decimal?, while the summary class uses Double.
        /// </summary>
        [JsonProperty("Estrellas")]
        public Int32? Estrellas { get; set; }
        [JsonProperty("Tarjeta")]
        public String Tarjeta { get; set; }
        [JsonProperty("CostoTotal")]
        public Decimal? CostoTotal { get; set; }
        /// <summary>
        /// Concepts and their costs come as two separate string lists, so pairing them by index
        /// relies on the server sending both in the same order and length.
        /// </summary>
        [JsonProperty("lsResumenTarifaConcepto")]
        public List<String> lsResumenTarifaConcepto { get; set; }
        [JsonProperty("lsResumenTarifaCosto")]
        public List<String> lsResumenTarifaCosto { get; set; }
        [JsonProperty("ImgTarjeta")]
        public String ImgTarjeta { get; set; }
        [JsonProperty("Fecha")]
        public String Fecha { get; set; }
        [JsonProperty("HoraIniFin")]
        public String HoraIniFin { get; set; }
        [JsonProperty("ServicioEstatusId")]
        public Int32? ServicioEstatusId { get; set; }
        [JsonProperty("Estatus")]
        public String ServicioEstatusDescr { get; set; }
        [JsonProperty("Kilometros")]
        public Double? Kilometros { get; set; }
        [JsonProperty("Minutos")]
        public Decimal? Minutos { get; set; }
        /// <summary>
        /// The start coordinates are non-nullable Double, so a JSON null here makes Newtonsoft
        /// throw, while the end coordinates below accept null.
        /// </summary>
        [JsonProperty("LatitudInicio")]
        public Double UbicacionLatitudInicio { get; set; }
        [JsonProperty("LongitudInicio")]
        public Double UbicacionLongitudInicio { get; set; }
        [JsonProperty("UbicacionInicio")]
        public String UbicacionInicio { get; set; }
        [JsonProperty("LatitudFin")]
        public Double? UbicacionLatitudFin { get; set; }
        [JsonProperty("LongitudFin")]
        public Double? UbicacionLongitudFin { get; set; }
        [JsonProperty("UbicacionFin")]
        public String UbicacionFin { get; set; }
        #region Listado de Costos
        [JsonProperty("TiempoReal")]
        public Double? TiempoReal { get; set; }
        [JsonProperty("CostoReal")]
        public Double? CostoReal { get; set; }
        [JsonProperty("TiempoExcedente")]
        public Double? TiempoExcedente { get; set; }
        [JsonProperty("CostoExcedente")]
        public Double? CostoExcedente { get; set; }
        #endregion
    }
}
