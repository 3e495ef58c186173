/*
 * Holds a client's saved addresses for the UI and wraps the address service calls that load, save,
 * update and delete them. Each async method awaits one UbicacionesServices call and then raises
 * its own completion event whether the call succeeded or not. The event carries the response's
 * success flag and uses ApiDatosString as the message. Only the load method changes state: it
 * refills two collections that are kept in step. A shared instance is built on first access to
 * Instance and dropped by Destroy.
 */
namespace DortaVan.PCL.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using DortaVan.PCL.Helpers;
    using DortaVan.PCL.Models.Ubicaciones;
    using DortaVan.PCL.Services;

    public class UbicacionViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for the shared instance; it stays null until Instance is first read.
        /// </summary>
        static UbicacionViewModel _instance;
        public static UbicacionViewModel Instance
        {
            get { return _instance ?? (_instance = new UbicacionViewModel()); }
        }

        /// <summary>
        /// Clears the shared instance so the next read of Instance builds a new one with empty
        /// collections; references already handed out keep the old object.
        /// </summary>
        public static void Destroy()
        {
            _instance = null;
        }


        public event EventHandler<Helpers.BaseListEventArgs> OnFinishLoadingClasificacionUbicacion;
        public event EventHandler<Helpers.BaseListEventArgs> OnFinishLoadingMisUbicaciones;
        public event EventHandler<Helpers.BaseListEventArgs> OnFinishLoadingDirecciones;
        public event EventHandler<Helpers.BaseEventArgs> OnFinishInsertingDirecciones;
        public event EventHandler<Helpers.BaseEventArgs> OnFinishUpdatingDirecciones;
        public event EventHandler<Helpers.BaseEventArgs> OnFinishDeletingDirecciones;
        public event EventHandler<Helpers.BaseListEventArgs> OnFinishLoadingMisUbicacionesMapa;
        public event EventHandler<Helpers.BaseEventArgs> OnFinishInsertingMiUbicacion;


        public ObservableCollection<ClasificacionUbicacion> clasificacionUbicacion { get; set; }
        public ObservableCollection<MisUbicaciones> misUbicaciones { get; set; }
        /// <summary>
        /// Filled in the same order as clienteUbicacionDirecciones, so index i in one matches index
        /// i in the other.
        /// </summary>
        public ObservableCollection<DireccionCliente> clienteDirecciones { get; set; }
        public ObservableCollection<string> clienteUbicacionDirecciones { get; set; }
        
        public UbicacionViewModel()
        {
            clasificacionUbicacion = new ObservableCollection<ClasificacionUbicacion>();
            misUbicaciones = new ObservableCollection<MisUbicaciones>();
            clienteDirecciones = new ObservableCollection<DireccionCliente>();
            clienteUbicacionDirecciones = new ObservableCollection<string>();
        }
        
        /// <summary>
        /// Awaits the service and, on success, rebuilds both address collections before raising
        /// OnFinishLoadingDirecciones; handlers therefore see the new lists.
        /// </summary>
        public async Task ClienteObtenerListaDirecciones()
        {
            var response = await UbicacionesServices.ClienteObtenerDirecciones();
            if (response.ApiSuccess)
            {
                // Cleared only when the call succeeds, so a failed call leaves the previously
                // loaded addresses in place.
                clienteDirecciones.Clear();
                clienteUbicacionDirecciones.Clear();

                response.ListaDireccionCliente.ForEach(c =>
                {
                    clienteDirecciones.Add(c);
                    // Display text joins title and address, e.g. Titulo "Casa" and Direccion
                    // "Calle 1" give "Casa - Calle 1".
                    clienteUbicacionDirecciones.Add(c.Titulo + " - " + c.Direccion);

                });

                OnFinishLoadingDirecciones?.Invoke(this,
                    new Helpers.BaseListEventArgs
                    {
                        Success = response.ApiSuccess,
                        Message = response.ApiDatosString
                    });
            }
            else
            {
                // Same event and arguments as the success branch; handlers must check Success to
                // tell the outcomes apart.
                OnFinishLoadingDirecciones?.Invoke(this,
                    new Helpers.BaseListEventArgs
                    {
                        Success = response.ApiSuccess,
                        Message = response.ApiDatosString
                    });
            }
        }

        

        /// <summary>
        /// Sends the new address and raises OnFinishInsertingDirecciones with the result; the local
        /// collections are not changed, so the list only shows the new entry after
        /// ClienteObtenerListaDirecciones runs again.
        /// </summary>
        public async Task ClienteGuardarDirecciones(string titulo, string direccion, 
             string latitud, string longitud)
        {
            var response = await UbicacionesServices.ClienteGuardarDirecciones(titulo, direccion,
                  latitud, longitud);

            if (response.ApiSuccess)
            {
                OnFinishInsertingDirecciones?.Invoke(this,
                    new Helpers.BaseEventArgs
                    {
                        Success = response.ApiSuccess,
                        Message = response.ApiDatosString
                    });
            }
            else
            {
                OnFinishInsertingDirecciones?.Invoke(this,
                   new Helpers.BaseEventArgs
                   {
                       Success = response.ApiSuccess,
                       Message = response.ApiDatosString
                   });
            }
        }



        /// <summary>
        /// Updates the address with the given id and reports through OnFinishUpdatingDirecciones;
        /// like saving, it leaves the loaded collections as they were.
        /// </summary>
        public async Task ClienteActualizarDirecciones(int clienteDireccionId, string titulo, string direccion,
             string latitud, string longitud)
        {
            var response = await UbicacionesServices.ClienteActualizarDirecciones(clienteDireccionId, titulo, direccion,
                  latitud, longitud);

            if (response.ApiSuccess)
            {
                OnFinishUpdatingDirecciones?.Invoke(this,
                    new Helpers.BaseEventArgs
                    {
                        Success = response.ApiSuccess,
                        Message = response.ApiDatosString
                    });
            }
            else
            {
                OnFinishUpdatingDirecciones?.Invoke(this,
                   new Helpers.BaseEventArgs
                   {
                       Success = response.ApiSuccess,
                       Message = response.ApiDatosString
                   });
            }
        }


        /// <summary>
        /// Deletes by id and reports through OnFinishDeletingDirecciones; the removed entry stays
        /// in the collections until the list is loaded again.
        /// </summary>
        public async Task ClienteEliminarDirecciones(int clienteDireccionId)
        {
            var response = await UbicacionesServices.ClienteEliminarDirecciones(clienteDireccionId);

            if (response.ApiSuccess)
            {
                OnFinishDeletingDirecciones?.Invoke(this,
                    new Helpers.BaseEventArgs
                    {
                        Success = response.ApiSuccess,
                        Message = response.ApiDatosString
                    });
            }
            else
            {
                OnFinishDeletingDirecciones?.Invoke(this,
                   new Helpers.BaseEventArgs
                   {
                       Success = response.ApiSuccess,
                       Message = response.ApiDatosString
                   });
            }
        }
    }
}
