/*
 * Wraps two Google place lookups behind a lazily created shared instance. obtenerDireccionesGoogle
 * fills the bound direcciones collection with address predictions, and
 * obtenerDireccionDetalleGoogle resolves one address to its formatted text and coordinates. Both
 * await a GoogleServices call and then raise their own event on success and on failure, so a
 * screen subscribes before calling and reads the outcome from the event arguments.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Services;

using DortaVan.PCL.Models.Location;
using DortaVan.PCL.EventArgs;

namespace DortaVan.PCL.ViewModels
{
	public class GoogleViewModel : BaseViewModel
	{
		private static GoogleViewModel _instance;
		public static GoogleViewModel Instance
		{
			get
			{
				return _instance ?? (_instance = new GoogleViewModel());
			}
		}

		/// <summary>
		/// Drops the cached instance, so the next Instance access builds a new one with an empty
		/// direcciones list; handlers attached to the old object stay with it.
		/// </summary>
		public static void Destroy()
		{
			_instance = null;
		}

		public ObservableCollection<Prediction> direcciones 
		{ 
			get; 
			private set; 
		}

		public event EventHandler<GoogleDireccionEventArgs> OnObtenerDireccionesgoogleFinished;
		public event EventHandler<GoogleDireccionDetalleEventArgs> OnObtenerDireccionDetalleGoogleFinished;

		public GoogleViewModel()
		{
			direcciones = new ObservableCollection<Prediction>();

		}

		public async Task obtenerDireccionesGoogle(string direccion)
		{
			var result = await GoogleServices.LlamarObtenerDireccionesGoogle(direccion);

			if (result.IsSuccessful)
			{
				// The list is replaced, not appended to, and only on success; a failed lookup
				// leaves the previous predictions in place.
				direcciones.Clear();
				foreach (Prediction item in result.listaDirecciones)
				{
					direcciones.Add(item);
				}


				this.OnObtenerDireccionesgoogleFinished?.Invoke(this, new GoogleDireccionEventArgs()
				{
					Success = result.IsSuccessful,
					status = result.status,
					error_message = result.error_message,
					IsEmpty = direcciones.Count == 0,
					ResultCount = direcciones.Count
				});
			}
			else
			{
				this.OnObtenerDireccionesgoogleFinished?.Invoke(this, new GoogleDireccionEventArgs()
				{
					Success = result.IsSuccessful,
					Message = "Ha ocurrido un problema con Google.",
					status = result.status,
					error_message = result.error_message
				});
			}


		}

		public async Task obtenerDireccionDetalleGoogle(string direccion)
		{
			var result = await GoogleServices.LlamarObtenerDireccionDetalleGoogle(direccion);

			if (result.IsSuccessful)
			{
				// Only the first result is read: if results holds two matches, the event reports
				// the address and lat/lng of results[0] alone.
				this.OnObtenerDireccionDetalleGoogleFinished?.Invoke(this, new GoogleDireccionDetalleEventArgs()
				{
					Success = result.IsSuccessful,
					status = result.status,
					error_message = result.error_message,
					direccionCompleta = result.results[0].formatted_address,
					latitud = result.results[0].geometry.location.lat,
					longitud = result.results[0].geometry.location.lng
				});
			}
			else
			{
				this.OnObtenerDireccionDetalleGoogleFinished?.Invoke(this, new GoogleDireccionDetalleEventArgs()
				{
					Success = result.IsSuccessful,
					Message = "Ha ocurrido un problema con Google.",
					status = result.status,
					error_message = result.error_message
				});
			}


		}

	}
}
