using System.Collections.Generic;
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Tarifa
{
    /// <summary>
    /// The fare receipt arrives under "Datos"; the service layer marks it successful on its own.
    /// </summary>
    public class ReciboServicioContainer : BaseContainer
    {
		/// <summary>
		/// Gets or sets the tarifa servicio.
		/// </summary>
		/// <value>The tarifa servicio.</value>
		[JsonProperty("Datos")]
		public ReciboTarifa reciboTarifa { get; set; }

		#region Datos generales

		[JsonProperty("success")]
        public bool ApiSuccess { get; set; }

        [JsonProperty("IsError")]
        public bool ApiIsError { get; set; }


        [JsonProperty("ErrMessage")]
        public string ApiErrMessage { get; set; }

        [JsonProperty("totalCount")]
        public int ApiTotalCount { get; set; }


        [JsonProperty("DatosString")]
        public string ApiDatosString { get; set; }

        #endregion
    }

	/// <summary>
	/// Groups the fare summary with the complaint types offered after the trip.
	/// </summary>
	public class ReciboTarifa
	{
		/// <summary>
		/// Gets or sets the tarifa.
		/// </summary>
		/// <value>The tarifa.</value>
		[JsonProperty("resumenTarifa_V3")]
		public Tarifa tarifa { get; set; }

		/// <summary>
		/// Gets or sets the tipo queja.
		/// </summary>
		/// <value>The tipo queja.</value>
		[JsonProperty("tiposQueja")]
		public List<Soporte.TipoQueja> tipoQueja { get; set; }
	}

    /// <summary>
    /// All amounts are double; totals come from the server and nothing here recomputes them from
    /// the parts.
    /// </summary>
    public class Tarifa
    {
		/// <summary>
		/// Gets or sets the km recorridos.
		/// </summary>
		/// <value>The km recorridos.</value>
        [JsonProperty("kilometros")]
        public double kmRecorridos { get; set; }

		/// <summary>
		/// Gets or sets the tiempo real.
		/// </summary>
		/// <value>The tiempo real.</value>
        [JsonProperty("TiempoReal")]
        public double tiempoReal { get; set; }

		/// <summary>
		/// Gets or sets the costo real.
		/// </summary>
		/// <value>The costo real.</value>
        [JsonProperty("CostoReal")]
        public double costoReal { get; set; }

		/// <summary>
		/// Gets or sets the tiempo excedente.
		/// </summary>
		/// <value>The tiempo excedente.</value>
        [JsonProperty("TiempoExcedente")]
        public double tiempoExcedente { get; set; }

		/// <summary>
		/// Gets or sets the costo excedente.
		/// </summary>
		/// <value>The costo excedente.</value>
        [JsonProperty("CostoExcedente")]
        public double costoExcedente { get; set; }

		/// <summary>
		/// Gets or sets the minutos recorridos.
		/// </summary>
		/// <value>The minutos recorridos.</value>
        [JsonProperty("minutos")]
        public double minutosRecorridos { get; set; }

		/// <summary>
		/// Gets or sets the descuento promocion.
		/// </summary>
		/// <value>The descuento promocion.</value>
        [JsonProperty("DescuentoPromocion")]
        public double descuentoPromocion { get; set; }

		/// <summary>
		/// Gets or sets the total servicio.
		/// </summary>
		/// <value>The total servicio.</value>
        [JsonProperty("TotalServicio")]
        public double totalServicio { get; set; }

		/// <summary>
		/// Gets or sets the conductor foto.
		/// </summary>
		/// <value>The conductor foto.</value>
        [JsonProperty("ChoferFoto")]
        public string conductorFoto { get; set; }

		/// <summary>
		/// Gets or sets the nombre chofer.
		/// </summary>
		/// <value>The nombre chofer.</value>
        [JsonProperty("Chofer")]
        public string nombreChofer { get; set; }

		/// <summary>
		/// Gets or sets the total pagado servicio.
		/// </summary>
		/// <value>The total pagado servicio.</value>
        [JsonProperty("TotalPagadoServicio")]
        public double totalPagadoServicio { get; set; }

		/// <summary>
		/// Gets or sets the ubicacion latitud fin.
		/// </summary>
		/// <value>The ubicacion latitud fin.</value>
		[JsonProperty("latitudFin")]
		public double ubicacionLatitudFin { get; set; }

		/// <summary>
		/// Gets or sets the ubicacion longitud fin.
		/// </summary>
		/// <value>The ubicacion longitud fin.</value>
		[JsonProperty("longitudFin")]
		public double ubicacionLongitudFin { get; set; }
    }
}
