/*
 * Holds the client-side state of a ride: the current service, its history, the debt and rating
 * flags, the QR check result and the driver's estimated arrival time. Each public method awaits
 * one ServicioServices call and copies the useful part of the reply into these properties only
 * when the call reports success. It then raises its own completion event with Success and Message
 * from the reply, whether or not the call succeeded. Handlers therefore read the properties after
 * the event, not from the event arguments. The current service is set by registration or by
 * loading the service in progress, and ClienteObtenerNuevoConductor later edits it in place.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Services;
using DortaVan.PCL.Models.Servicios;
using DortaVan.PCL.EventArgs;

namespace DortaVan.PCL.ViewModels
{
	public class ServicioViewModel : BaseViewModel
	{
		private static ServicioViewModel _instance;
		public static ServicioViewModel Instance
		{
			get
			{
				return _instance ?? (_instance = new ServicioViewModel());
			}
		}

		/// <summary>
		/// Clears the cached instance so the next Instance access starts with an empty history and
		/// unset flags; code that holds the old reference or is subscribed to its events keeps
		/// using that object.
		/// </summary>
		public static void Destroy()
		{
			_instance = null;
		}

		/// <summary>
		/// Has a public setter, but the load method keeps the same collection instance and only
		/// changes its contents.
		/// </summary>
		public ObservableCollection<HistorialServicio> historialServicio { get; set; }

		public HistorialServicioDetalle historialServicioDetalle { get; set; }

		/// <summary>
		/// Replaced whole by ClienteRegistrarServicio, ClienteRegistrarServicioMulti and
		/// ClienteObtenerServicioEnCurso, and stays null until one of them succeeds.
		/// </summary>
		public ServicioActual servicioActual { get; set; }

		public bool tieneAdeudo { get; set; }

		public bool servicioCalificado { get; set; }

		public bool IsConductorQRValido { get; set; }

		public bool IsServicioCancelado { get; set; }

		/// <summary>
		/// Set from two sources, the service-in-progress reply and
		/// ClienteObtenerTiempoEstimadoConductorPuntoInicio; whichever ran last wins.
		/// </summary>
		public string tiempoEstimadoCondPuntoInicio { get; set; }

		public event EventHandler<BaseEventArgs> OnFinishInsertingServicio;
		public event EventHandler<BaseEventArgs> OnFinishLoadingTieneAdeudo;
		public event EventHandler<BaseEventArgs> OnFinishInsertingCalificacionServicio;
		public event EventHandler<BaseEventArgs> OnFinishLoadingHistorialServicioDetalle;
		public event EventHandler<BaseEventArgs> OnFinishValidatingQRConductor;
		public event EventHandler<BaseEventArgs> OnFinishCancelingServicio;
		public event EventHandler<BaseEventArgs> OnFinishCancelingServicioActual;
		public event EventHandler<BaseEventArgs> OnFinishLoadingServicioEnCurso;
		public event EventHandler<BaseEventArgs> OnFinishUpdatingPuntoInicio;
		public event EventHandler<BaseEventArgs> OnFinishObtenerOtroConductor;
		public event EventHandler<BaseEventArgs> OnFinishObtenerEstimacionConductorPuntoInicio;

		public event EventHandler<BaseListEventArgs> OnFinishLoadingHistorialServicio;
		public event EventHandler<EstatusServicioEventArgs> OnFinishCheckingEstatusServicio;



		/// <summary>
		/// Only historialServicio is created here; servicioActual and historialServicioDetalle
		/// remain null until their loading methods succeed.
		/// </summary>
		public ServicioViewModel()
		{
			historialServicio = new ObservableCollection<HistorialServicio>();

		}

		/// <summary>
		/// Success here comes from result.Data.ApiSuccess, not from an Estatus block as in the
		/// cancel and history methods; Message carries ApiErrMessage in both branches.
		/// </summary>
		public async Task ClienteRegistrarServicio(SolicitudServicio solicitudServicio)
		{
			var result = await ServicioServices.ClienteRegistrarServicio(solicitudServicio);
			if (result.Data.ApiSuccess)
			{
				servicioActual = result.Data.servicioActual;
				this.OnFinishInsertingServicio?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
			else
			{
				this.OnFinishInsertingServicio?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
		}

		/// <summary>
		/// Same flow and same event as ClienteRegistrarServicio, so a handler can tell them apart
		/// only by Tipo, which is filled from ApiDatosString on success and left unset on failure.
		/// </summary>
		public async Task ClienteRegistrarServicioMulti(SolicitudServicio solicitudServicio)
		{
			var result = await ServicioServices.ClienteRegistrarServicioMulti(solicitudServicio);
			if (result.Data.ApiSuccess)
			{
				servicioActual = result.Data.servicioActual;
				this.OnFinishInsertingServicio?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage,
					Tipo = result.Data.ApiDatosString
				});
			}
			else
			{
				this.OnFinishInsertingServicio?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
		}

		public async Task ClienteCancelarSolicitudServicio(string servicioID)
		{
			// Reset before the await so that a failed call reports false instead of the result of
			// an earlier cancellation.
			IsServicioCancelado = false;
			var result = await ServicioServices.ClienteCancelarSolicitudServicio(servicioID);
			if (result.Estatus.IsSuccessful)
			{
				IsServicioCancelado = result.Data.IsCancelado;
				this.OnFinishCancelingServicio?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
			else
			{
				this.OnFinishCancelingServicio?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
		}

		/// <summary>
		/// Differs from ClienteCancelarSolicitudServicio only in the service call and in the event
		/// it raises, OnFinishCancelingServicioActual, so each screen can listen for one kind of
		/// cancellation.
		/// </summary>
		public async Task ClienteCancelarServicio(string servicioId)
		{
			IsServicioCancelado = false;
			var result = await ServicioServices.ClienteCancelarServicio(servicioId);
			if (result.Estatus.IsSuccessful)
			{
				IsServicioCancelado = result.Data.IsCancelado;
				this.OnFinishCancelingServicioActual?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
			else
			{
				this.OnFinishCancelingServicioActual?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
		}

		public async Task ClienteObtenerListaHistorialServicio()
		{
			var result = await ServicioServices.ClienteObtenerHistorialServicio();
			if (result.Estatus.IsSuccessful)
			{
				// Cleared and refilled in place instead of assigning a new collection, so bindings
				// to historialServicio see the change; on failure the old entries remain.
				historialServicio.Clear();
				result.Data.ForEach(c => historialServicio.Add(c));

				this.OnFinishLoadingHistorialServicio?.Invoke(this, new BaseListEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
			else
			{
				this.OnFinishLoadingHistorialServicio?.Invoke(this, new BaseListEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
		}

		public async Task ClienteObtenerHistorialServicioDetalle(string servicioId)
		{
			var result = await ServicioServices.ClienteObtenerHistorialServicioDetalle(servicioId);
			if (result.Estatus.IsSuccessful)
			{
				// Replaced only on success, so after a failed load it still holds the detail of
				// whichever service was opened before.
				historialServicioDetalle = result.Data;
				this.OnFinishLoadingHistorialServicioDetalle?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
			else
			{
				this.OnFinishLoadingHistorialServicioDetalle?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
		}

		public async Task ClienteObtenerTieneAdeudo()
		{
			var result = await ServicioServices.ClienteObtenerTieneAdeudo();
			if (result.Estatus.IsSuccessful)
			{
				// tieneAdeudo is read from the top level of the result, not from result.Data as in
				// the other Estatus-based methods.
				tieneAdeudo = result.tieneAdeudo;
				this.OnFinishLoadingTieneAdeudo?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
			else
			{
				this.OnFinishLoadingTieneAdeudo?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
		}

		public async Task ClienteRegistrarCalificacionConductor(string servicioId, string calificacion, string comentario, bool servicioBueno, string queja)
		{
			var result = await ServicioServices.ClienteRegistrarCalificacionConductor(servicioId, calificacion, comentario, servicioBueno, queja);
			if (result.Estatus.IsSuccessful)
			{
				// servicioCalificado takes the server's Calificado value, so a successful call can
				// still leave it false.
				servicioCalificado = result.Data.Calificado;
				this.OnFinishInsertingCalificacionServicio?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
			else
			{
				this.OnFinishInsertingCalificacionServicio?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Estatus.IsSuccessful,
					Message = result.Estatus.Message
				});
			}
		}

		/// <summary>
		/// Both QR methods raise OnFinishValidatingQRConductor; a handler reads IsConductorQRValido
		/// to learn the outcome, since Success only tells whether the API call worked.
		/// </summary>
		public async Task ClienteValidarConductorQR(string codeQR, string servicioID, string conductorId)
		{
			var result = await ServicioServices.ClienteValidarConductorQR(codeQR, servicioID, conductorId);
			if (result.Data.ApiSuccess)
			{
				IsConductorQRValido = result.Data.IsConductorQRValido;
				this.OnFinishValidatingQRConductor?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
			else
			{
				this.OnFinishValidatingQRConductor?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
		}

		/// <summary>
		/// Takes only the service id, with no scanned code or driver id, yet stores the server's
		/// IsConductorQRValido the same way.
		/// </summary>
		public async Task ClienteValidarConductorQROmitir(string servicioID)
		{
			var result = await ServicioServices.ClienteValidarConductorQROmitir(servicioID);
			if (result.Data.ApiSuccess)
			{
				IsConductorQRValido = result.Data.IsConductorQRValido;
				this.OnFinishValidatingQRConductor?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
			else
			{
				this.OnFinishValidatingQRConductor?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
		}

		public async Task ClienteObtenerServicioEnCurso(string servicioId)
		{
			var result = await ServicioServices.ClienteObtenerServicioEnCurso(servicioId);
			if (result.Data.ApiSuccess)
			{
				// Writes into the shared ConductorViewModel instance, creating it if none exists.
				// The list is emptied first so that documents from an earlier service do not
				// linger beside this driver's.
				ConductorViewModel.Instance.documentoConductor.Clear();
				result.Data.servicioEnCurso.DocumentosConductor.ForEach(c => ConductorViewModel.Instance.documentoConductor.Add(c));

				tiempoEstimadoCondPuntoInicio = result.Data.servicioEnCurso.tiempoEstimadoPuntoInicio;

				// A new ServicioActual is built field by field from servicioEnCurso, so any field
				// not listed here starts at its default and does not keep a value from the
				// previous servicioActual.
				servicioActual = new ServicioActual()
				{
					servicioId = result.Data.servicioEnCurso.servicioId,
					direccionInicio = result.Data.servicioEnCurso.direccionInicio,
					ubicacionInicioLatitud = result.Data.servicioEnCurso.ubicacionInicioLatitud,
					ubicacionInicioLongitud = result.Data.servicioEnCurso.ubicacionInicioLongitud,
					direccionFin = result.Data.servicioEnCurso.direccionFin,
					ubicacionFinalLatitud = result.Data.servicioEnCurso.ubicacionFinalLatitud,
					ubicacionFinalLongitud = result.Data.servicioEnCurso.ubicacionFinalLongitud,

					servicioEstatusId = result.Data.servicioEnCurso.servicioEstatusId,
					conductorId = result.Data.servicioEnCurso.conductorId,
					conductorNombre = result.Data.servicioEnCurso.conductorNombre,
					conductorFoto = result.Data.servicioEnCurso.conductorFoto,
					conductorTelefono = result.Data.servicioEnCurso.conductorTelefono,
					QREscaneado = result.Data.servicioEnCurso.QREscaneado,
					Marca = result.Data.servicioEnCurso.Marca,
					Modelo = result.Data.servicioEnCurso.Modelo,
					Placas = result.Data.servicioEnCurso.Placas,
					ServicioInQUEUE = result.Data.servicioEnCurso.ServicioInQUEUE
				};
				this.OnFinishLoadingServicioEnCurso?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}
			else
			{
				this.OnFinishLoadingServicioEnCurso?.Invoke(this, new BaseEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage
				});
			}

		}

		/// <summary>
		/// Both branches send the same fields, including valueEstatus, ApiIsError and
		/// ApiIsException, so a handler can inspect the status even when ApiSuccess is false.
		/// </summary>
		public async Task ClienteCheckIsServicioAceptado(string servicioId)
		{
			var result = await ServicioServices.ClienteCheckIsServicioAceptado(servicioId);
			if (result.Data.ApiSuccess)
			{
				this.OnFinishCheckingEstatusServicio?.Invoke(this, new EstatusServicioEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage,
					result = result.Data.valueEstatus,
					isError = result.Data.ApiIsError,
					isException = result.Data.ApiIsException

				});
			}
			else
			{
				this.OnFinishCheckingEstatusServicio?.Invoke(this, new EstatusServicioEventArgs()
				{
					Success = result.Data.ApiSuccess,
					Message = result.Data.ApiErrMessage,
					result = result.Data.valueEstatus,
					isError = result.Data.ApiIsError,
					isException = result.Data.ApiIsException
				});
			}
		}

		/// <summary>
		/// Only reports the outcome; servicioActual keeps its old start address and coordinates
		/// after this call.
		/// </summary>
		public async Task ClienteActualizarPuntoInicio(string servicioId, string latitud, string longitud, string direccion)
		{
			var request = await ServicioServices.ClienteActualizarPuntoInicio(servicioId, latitud, longitud, direccion);
			if (request.Data.ApiSuccess)
			{
				this.OnFinishUpdatingPuntoInicio?.Invoke(this, new BaseEventArgs()
				{
					Success = request.Data.ApiSuccess,
					Message = request.Data.ApiErrMessage
				});
			}
			else
			{
				this.OnFinishUpdatingPuntoInicio?.Invoke(this, new BaseEventArgs()
				{
					Success = request.Data.ApiSuccess,
					Message = request.Data.ApiErrMessage
				});
			}
		}

		/// <summary>
		/// Requires servicioActual to be set already, since it is edited in place. Only the driver
		/// id, name, phone and photo change; Marca, Modelo, Placas and the route keep their earlier
		/// values.
		/// </summary>
		public async Task ClienteObtenerNuevoConductor(string servicioId, string conductorId, string timeout)
		{
			var request = await ServicioServices.ClienteObtenerNuevoConductor(servicioId, conductorId, timeout);
			if (request.Data.ApiSuccess)
			{
				servicioActual.conductorId = request.Data.nuevoConductor.conductorId;
				servicioActual.conductorNombre = request.Data.nuevoConductor.conductorNombre;
				servicioActual.conductorTelefono = request.Data.nuevoConductor.conductorTelefono;
				servicioActual.conductorFoto = request.Data.nuevoConductor.conductorFoto;

				this.OnFinishObtenerOtroConductor?.Invoke(this, new BaseEventArgs()
				{
					Success = request.Data.ApiSuccess,
					Message = request.Data.ApiErrMessage
				});
			}
			else
			{
				this.OnFinishObtenerOtroConductor?.Invoke(this, new BaseEventArgs()
				{
					Success = request.Data.ApiSuccess,
					Message = request.Data.ApiErrMessage
				});
			}
		}

		public async Task ClienteObtenerTiempoEstimadoConductorPuntoInicio(string servicioId)
		{
			var request = await ServicioServices.ClienteObtenerTiempoEstimadoConductorPuntoInicio(servicioId);
			if (request.Data.ApiSuccess)
			{
				// Overwrites the estimate last set by ClienteObtenerServicioEnCurso; on failure
				// the older estimate stays.
				tiempoEstimadoCondPuntoInicio = request.Data.respuesta.tiempoEstimado;
				this.OnFinishObtenerEstimacionConductorPuntoInicio?.Invoke(this, new BaseEventArgs()
				{
					Success = request.Data.ApiSuccess,
					Message = request.Data.ApiErrMessage
				});
			}
			else
			{
				this.OnFinishObtenerEstimacionConductorPuntoInicio?.Invoke(this, new BaseEventArgs()
				{
					Success = request.Data.ApiSuccess,
					Message = request.Data.ApiErrMessage
				});
			}
		}

	}
}
