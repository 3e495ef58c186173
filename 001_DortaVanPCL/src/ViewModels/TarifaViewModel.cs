/*
 * Fetches fare data for the client: the final fare of a service with its list of complaint types,
 * and a fare estimate from distance, time and vehicle type. Each method awaits one TarifaServices
 * call and stores values only when ApiSuccess is true. It raises its own completion event whether
 * or not the call worked.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Services;
using System.Runtime.CompilerServices;

using DortaVan.PCL.Models.Tarifa;

namespace DortaVan.PCL.ViewModels
{
	public class TarifaViewModel : BaseViewModel
	{
		private static TarifaViewModel _instance;
		public static TarifaViewModel Instance
		{
			get
			{
				return _instance ?? (_instance = new TarifaViewModel());
			}
		}

		public static void Destroy()
		{
			_instance = null;
		}

		/// <summary>
		/// Written out in full because Tarifa also names the imported namespace
		/// DortaVan.PCL.Models.Tarifa.
		/// </summary>
		public Models.Tarifa.Tarifa tarifaServicio { get; set; }

		public double tarifaEstimada { get; set; }

		/// <summary>
		/// Holds only the descripcion text of each complaint type from the fare receipt, not the
		/// type objects.
		/// </summary>
		public ObservableCollection<string> tipoQuejaDesc { get; set; }


		public event EventHandler<BaseEventArgs> OnFinishObtenerTarifaServicio;
		public event EventHandler<BaseEventArgs> OnFinishObtenerTarifaEstimadaServicio;

		public TarifaViewModel()
		{
			tipoQuejaDesc = new ObservableCollection<string>();
		}

		public async Task ClienteObtenerTarifaServicio(string servicioId, string isCancelacion)
		{
			var result = await TarifaServices.ClienteObtenerTarifaServicio(servicioId, isCancelacion);
			if (result.Data.ApiSuccess)
			{
				// Cleared and refilled in place so bindings keep the same collection; on failure
				// both the previous list and tarifaServicio stay.
				tipoQuejaDesc.Clear();
				result.Data.reciboTarifa.tipoQueja.ForEach(c => tipoQuejaDesc.Add(c.descripcion));

				tarifaServicio = result.Data.reciboTarifa.tarifa;


				// BaseListEventArgs must derive from BaseEventArgs to be passed here, and handlers
				// see it through the base type.
				this.OnFinishObtenerTarifaServicio?.Invoke(this, new BaseListEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
			else
			{
				this.OnFinishObtenerTarifaServicio?.Invoke(this, new BaseListEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
		}

		public async Task ClienteObtenerTarifaEstimadaServicio(string distanciaGoogleKM, string tiempo, string tipoVehiculo)
		{
			var result = await TarifaServices.ClienteObtenerTarifaEstimadaServicio(distanciaGoogleKM, tiempo, tipoVehiculo);
			if (result.Data.ApiSuccess)
			{
				// tarifaEstimada stays 0 until the first successful estimate, and keeps the last
				// estimate after a failure.
				tarifaEstimada = result.Data.tarifaEstimadaServicio.tarifaEstimada;
				this.OnFinishObtenerTarifaEstimadaServicio?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
			else
			{
				this.OnFinishObtenerTarifaEstimadaServicio?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
		}
	}
}
