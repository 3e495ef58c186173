/*
 * Loads the ride vehicle configuration for the client, keeps it in vehiculoConfig and reports
 * completion through one event. It uses the same lazily built shared instance as the other view
 * models. The event is raised on success and on failure, with ApiErrMessage as the message.
 */
namespace DortaVan.PCL.ViewModels
{
    using System;
    using System.Threading.Tasks;
    using DortaVan.PCL.Models.Vehiculo;
    using DortaVan.PCL.Services;

    public class VehiculoViewModel
    {
		static VehiculoViewModel _instance;
		public static VehiculoViewModel Instance
		{
			get { return _instance ?? (_instance = new VehiculoViewModel()); }
		}

		public static void Destroy()
		{
			_instance = null;
		}

		public event EventHandler<Helpers.BaseEventArgs> OnFinishObtenerTipoVehiculoRideConfig;

		/// <summary>
		/// Set only on a successful load, so it stays null until the first success and keeps its
		/// old value after a failure.
		/// </summary>
		public VehiculoConfig vehiculoConfig { get; set; }

		public VehiculoViewModel()
		{

		}

		public async Task ClienteObtenerTipoVehiculoRideConfig()
		{
			var response = await VehiculoServices.ClienteObtenerVehiculoRideConfig();
			if (response.ApiSuccess)
			{
				vehiculoConfig = response.Resultados;

				// A BaseListEventArgs is passed to an event typed for BaseEventArgs; handlers read
				// Success to see the outcome.
				OnFinishObtenerTipoVehiculoRideConfig?.Invoke(this,
					new Helpers.BaseListEventArgs
					{
						Success = response.ApiSuccess,
						Message = response.ApiErrMessage
					});
			}
			else
			{
				OnFinishObtenerTipoVehiculoRideConfig?.Invoke(this,
				new Helpers.BaseListEventArgs
				{
					Success = response.ApiSuccess,
					Message = response.ApiErrMessage
				});
			}
		}
    }
}
