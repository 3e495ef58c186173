/*
 * Loads support content for the client app: whether the installed version is current, the terms
 * and conditions text and the privacy notice. Each method awaits one SoporteServices call and
 * stores the value only when Estatus reports success. It then raises its own completion event on
 * both outcomes, so handlers read the properties after the event fires.
 */
using System;
using System.Threading.Tasks;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Services;
using System.Runtime.CompilerServices;

using DortaVan.PCL.Models.Soporte;

namespace DortaVan.PCL.ViewModels
{
	public class SoporteViewModel : BaseViewModel
	{
		private static SoporteViewModel _instance;
		public static SoporteViewModel Instance
		{
			get
			{
				return _instance ?? (_instance = new SoporteViewModel());
			}
		}

		public static void Destroy()
		{
			_instance = null;
		}

		public string TerminosCondiciones { get; set; }
		public string AvisoPrivacidad { get; set; }

		/// <summary>
		/// Created up front so ClienteCheckVersionApp can set IsAppVersionActual on it without a
		/// null check; it is updated in place, not replaced.
		/// </summary>
		public VersionAppContainer versionApp { get; set; } = new VersionAppContainer();


		public event EventHandler<BaseEventArgs> OnObtenerTerminosCondicionesFinished;
		public event EventHandler<BaseEventArgs> OnObtenerAvisoPrivacidadFinished;
		public event EventHandler<BaseEventArgs> OnCheckVersionAppFinished;

		public async Task ClienteCheckVersionApp()
		{
			var result = await SoporteServices.ClienteCheckVersionApp();
			// Success is written as a literal true or false in each branch, which matches
			// Estatus.IsSuccessful because the branch is chosen by it.
			if (result.Estatus.IsSuccessful == true)
			{
				versionApp.IsAppVersionActual = result.IsAppVersionActual;
				this.OnCheckVersionAppFinished?.Invoke(this, new BaseEventArgs()
				{
					Success = true,
					Message = result.Estatus.Message
				});
			}
			else
			{
				this.OnCheckVersionAppFinished?.Invoke(this, new BaseEventArgs()
				{
					Success = false,
					Message = result.Estatus.Message
				});
			}
		}

		public async Task ClienteObtenerTerminosCondiciones()
		{
			var result = await SoporteServices.ClienteObtenerTerminosCondiciones();
			if (result.Estatus.IsSuccessful)
			{
				// Until this succeeds TerminosCondiciones stays null, and a failed later call
				// keeps the text from an earlier success.
				TerminosCondiciones = result.Data.Resultados.TerminosCondiciones;
				this.OnObtenerTerminosCondicionesFinished?.Invoke(this, new BaseEventArgs()
				{
					Success = true,
					Message = result.Estatus.Message
				});
			}
			else
			{
				this.OnObtenerTerminosCondicionesFinished?.Invoke(this, new BaseEventArgs()
				{
					Success = false,
					Message = result.Estatus.Message
				});
			}
		}

		public async Task ClienteObtenerAvisoPrivacidad()
		{
			var result = await SoporteServices.ClienteObtenerAvisoPrivacidad();
			if (result.Estatus.IsSuccessful)
			{
				AvisoPrivacidad = result.Data.Resultados.AvisoPrivacidad;
				this.OnObtenerAvisoPrivacidadFinished?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
			else
			{
				this.OnObtenerAvisoPrivacidadFinished?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
		}
	}
}
