/*
 * Loads driver data from ConductorServices into observable collections for binding and raises a
 * finish event per request. Each load clears its collection and refills it only when the call
 * succeeds; a failed call leaves the earlier contents and raises the same event with Success
 * false. Add and delete calls change nothing locally, so conductorPreferido reflects them only
 * after ClienteObtenerConductorPreferido runs again. The arrival-time load fills two parallel
 * collections, objects and display names, kept index-aligned behind a leading placeholder.
 */
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Conductor;
using DortaVan.PCL.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace DortaVan.PCL.ViewModels
{
    public class ConductorViewModel : BaseViewModel
    {
        static ConductorViewModel _instance;

        public static ConductorViewModel Instance
        {
            // Created on first read. After Destroy a new instance starts with empty collections,
            // and handlers on the old instance are no longer raised.
            get { return _instance ?? (_instance = new ConductorViewModel()); }
        }

        public static void Destroy()
        {
            _instance = null;
        }

        //COLLECTIONS
        public ObservableCollection<DocumentoConductor> documentoConductor { get; set; }
        public ObservableCollection<ConductorPreferido> conductorPreferido { get; set; }
        public ObservableCollection<ConductorPreferidoTiempo> conductorPreferidoTiempo { get; set; }
        public ObservableCollection<ConductorPreferido> conductorPreferidoByTelefono { get; set; }
        /// <summary>
        /// Display names matching conductorPreferidoTiempo entry for entry, including the
        /// placeholder at index 0.
        /// </summary>
        public ObservableCollection<string> conductorPreferidoTiempoNombre { get; set; }

        //RESPONSES
        public event EventHandler<BaseListEventArgs> OnFinishLoadingDocumentosConductor;
        public event EventHandler<BaseListEventArgs> OnFinishLoadingConductoresPreferidos;
        public event EventHandler<BaseListEventArgs> OnFinishLoadingConductoresPreferidosTiempo;
        public event EventHandler<BaseListEventArgs> OnFinishLoadingConductoresPreferidosTelefono;
        public event EventHandler<BaseEventArgs> OnFinishInsertingConductoresPreferidos;
        public event EventHandler<BaseEventArgs> OnFinishDeletingConductoresPreferidos;

        public ConductorViewModel()
        {
            // Created once here and only cleared and refilled afterwards, so bindings to these
            // collection objects stay valid across reloads.
            documentoConductor = new ObservableCollection<DocumentoConductor>();
            conductorPreferido = new ObservableCollection<ConductorPreferido>();
            conductorPreferidoTiempo = new ObservableCollection<ConductorPreferidoTiempo>();
            conductorPreferidoByTelefono = new ObservableCollection<ConductorPreferido>();
            conductorPreferidoTiempoNombre = new ObservableCollection<string>();
        }

        public async Task ClienteObtenerDocumentosConductor(string conductorID)
        {
            var response = await ConductorServices.ClienteObtenerDocumentosConductor(conductorID);

            if (response.ApiSuccess)
            {
                // The clear happens only after a successful response, so a failed reload keeps the
                // list a screen is already showing.
                documentoConductor.Clear();
                // Resultados must be non-null on success, since ForEach is called on it directly.
                response.Resultados.ForEach(c =>
                {
                    documentoConductor.Add(c);
                });

                OnFinishLoadingDocumentosConductor?.Invoke(this, new BaseListEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
            else
            {
                OnFinishLoadingDocumentosConductor?.Invoke(this, new BaseListEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
        }

        public async Task ClienteObtenerConductorPreferido()
        {
            var response = await ConductorServices.ClienteObtenerConductorPreferido();

            if (response.ApiSuccess)
            {
                conductorPreferido.Clear();
                response.Resultados.ForEach(c =>
                {
                    conductorPreferido.Add(c);
                });

                OnFinishLoadingConductoresPreferidos?.Invoke(this, new BaseListEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
            else
            {
                OnFinishLoadingConductoresPreferidos?.Invoke(this, new BaseListEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
        }

        public async Task ClienteObtenerConductorPreferidoTiempo(Double latitudInicio, Double longitudInicio)
        {
            var response = await ConductorServices.ClienteObtenerConductorPreferidoTiempo(latitudInicio, longitudInicio);

            if (response.ApiSuccess)
            {
                conductorPreferidoTiempo.Clear();
                conductorPreferidoTiempoNombre.Clear();
                // The placeholder goes first in both collections, with conductorID 0 and an empty
                // arrival time. Example: two drivers returned give three entries in each
                // collection, and picking index 2 in the name list maps to
                // conductorPreferidoTiempo[2].
                conductorPreferidoTiempoNombre.Add("Buscar otro conductor");
                conductorPreferidoTiempo.Add(new ConductorPreferidoTiempo()
                {
                    conductorNombre = "Buscar otro conductor",
                    tiempoLlegada = "",
                    conductorID = 0
                });

                response.Resultados.ForEach(c =>
                {
                    conductorPreferidoTiempo.Add(c);
                    // Added in the same step as the object above, which keeps both collections
                    // index-aligned.
                    conductorPreferidoTiempoNombre.Add(c.conductorNombre);
                });

                OnFinishLoadingConductoresPreferidosTiempo?.Invoke(this, new BaseListEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
            else
            {
                OnFinishLoadingConductoresPreferidosTiempo?.Invoke(this, new BaseListEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
        }

        public async Task ClienteObtenerConductorPreferidoByTelefono(string telefono)
        {
            var response = await ConductorServices.ClienteObtenerConductorPreferidoByTelefono(telefono);

            if (response.ApiSuccess)
            {
                // This list is separate from conductorPreferido, so a phone lookup never replaces
                // the saved preferred drivers.
                conductorPreferidoByTelefono.Clear();
                response.Resultados.ForEach(c =>
                {
                    conductorPreferidoByTelefono.Add(c);
                });

                OnFinishLoadingConductoresPreferidosTelefono?.Invoke(this, new BaseListEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
            else
            {
                OnFinishLoadingConductoresPreferidosTelefono?.Invoke(this, new BaseListEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
        }

        public async Task ClienteAgregarConductorPreferido(string idConductor)
        {
            var response = await ConductorServices.ClienteAgregarConductorPreferido(idConductor);

            if (response.ApiSuccess)
            {
                // Nothing is added locally; reload conductorPreferido to show the new entry.
                OnFinishInsertingConductoresPreferidos?.Invoke(this, new BaseEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
            else
            {
                OnFinishInsertingConductoresPreferidos?.Invoke(this, new BaseEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
        }

        public async Task ClienteEliminarConductorPreferido(string conductorPreferidoID)
        {
            var response = await ConductorServices.ClienteEliminarConductorPreferido(conductorPreferidoID);

            if (response.ApiSuccess)
            {
                // Takes the preferred-entry id, not the driver id, and leaves the local collection
                // unchanged until the next reload.
                OnFinishDeletingConductoresPreferidos?.Invoke(this, new BaseEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
            else
            {
                OnFinishDeletingConductoresPreferidos?.Invoke(this, new BaseEventArgs { Success = response.ApiSuccess, Message = response.ApiDatosString });
            }
        }
    }
}
