using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Interfaces;
using DortaVan.PCL.Models.Conekta;
using DortaVan.PCL.Services;

namespace DortaVan.PCL.ViewModels.Usuario
{
    /// <summary>
    /// The client's cards. Card replies carry their own status, so Estatus decides success.
    /// Tarjetas is refilled in place, so adapters bound to it stay bound.
    /// </summary>
    public class TarjetasViewModel : BaseViewModel
    {
        static TarjetasViewModel _instance;

        public static TarjetasViewModel Instance
        {
            get { return _instance ?? (_instance = new TarjetasViewModel()); }
        }

        public static void Destroy()
        {
            _instance = null;
        }

        public ObservableCollection<CardResponse> Tarjetas { get; private set; }

        public event EventHandler<BaseEventArgs> OnObtenerTarjetasFinished;
        public event EventHandler<BaseEventArgs> OnAgregarTarjetaFinished;
        public event EventHandler<BaseEventArgs> OnRemoverTarjetaFinished;

        public TarjetasViewModel()
        {
            Tarjetas = new ObservableCollection<CardResponse>();
        }

        public async Task ObtenerTarjetas()
        {
            var response = await TarjetaServices.ObtenerTarjetas();

            if (response.Estatus.IsSuccessful)
            {
                Tarjetas.Clear();
                response.Resultados?.ForEach(c => Tarjetas.Add(c));
            }

            OnObtenerTarjetasFinished?.Invoke(this, new BaseEventArgs { Success = response.Estatus.IsSuccessful, Message = response.Estatus.Message });
        }

        /// <summary>
        /// The device session id comes from the platform's IConektaSessionId. On success the list
        /// is reloaded after the event, so a card list shown again by then is told of the reload.
        /// </summary>
        public async Task AgregarTarjeta(string token, string holderName, string maskedNumber, string brand)
        {
            var sessionId = ServiceLocator.Instance.Resolve<IConektaSessionId>()?.GetDeviceFingerPrint();
            var response = await TarjetaServices.RegistrarTarjetaNueva(token, sessionId, holderName, maskedNumber, brand);

            OnAgregarTarjetaFinished?.Invoke(this, new BaseEventArgs { Success = response.Estatus.IsSuccessful, Message = response.Estatus.Message });

            if (response.Estatus.IsSuccessful)
                await ObtenerTarjetas();
        }

        public async Task RemoverTarjeta(string token)
        {
            var response = await TarjetaServices.RemoverTarjeta(token);

            OnRemoverTarjetaFinished?.Invoke(this, new BaseEventArgs { Success = response.Estatus.IsSuccessful, Message = response.Estatus.Message });

            if (response.Estatus.IsSuccessful)
                await ObtenerTarjetas();
        }
    }
}
