/*
 * A non-cancelable dialog that lets the customer pick one of their saved addresses from a spinner.
 * Choosing an item copies its address and coordinates into fields. OK raises DialogUbicacionClosed
 * with those values, while Cancelar raises it with an empty address and 0,0. Both buttons then
 * clear the static instancia and dismiss.
 */
using System;
using AndroidX.AppCompat.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DortaVan.PCL.ViewModels;
using AndroidX.Fragment.App;

namespace DortaVanCliente.Droid.Home.Ubicacion
{
    public class ubicacionesSelectDialogFragment : AppCompatDialogFragment
    {
        #region WIDGET CLASS
        private Spinner _spnDireccion;
        #endregion
        public event EventHandler<DropUbicacionEventArgs> DialogUbicacionClosed;
        private string ubicacionDireccion;
        private double ubicacionLatitud;
        private double ubicacionLongitud;
        /// <summary>
        /// Set when the view is created and cleared by either button, so other code can tell
        /// whether the dialog is showing.
        /// </summary>
        public static ubicacionesSelectDialogFragment instancia = null;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = inflater.Inflate(Resource.Layout.dialog_ubicaciones_view, container, false);

            instancia = this;
            Cancelable = false;

            var buttonCancelar = view.FindViewById<Button>(Resource.Id.buttonCancelar);
            buttonCancelar.Click += (s, ev) =>
            {
                // Receivers must read an empty address with zero coordinates as "nothing chosen".
                this.DialogUbicacionClosed?.Invoke(this, new DropUbicacionEventArgs { direccion = string.Empty, latitud = 0, longitud = 0 });
                instancia = null;
                Dismiss();
            };

            var btnOK = view.FindViewById<Button>(Resource.Id.buttonOK);
            btnOK.Click += (s, ev) =>
            {
                // If the spinner never reported a selection, for example with an empty list, this
                // sends a null address and 0,0.
                this.DialogUbicacionClosed?.Invoke(this, new DropUbicacionEventArgs { direccion = this.ubicacionDireccion, latitud = this.ubicacionLatitud, longitud = this.ubicacionLongitud });
                instancia = null;
                Dismiss();
            };

            _spnDireccion = view.FindViewById<Spinner>(Resource.Id.spinnerDireccion);

            //Llamar al ubicacion view model y llenar la lista
            var adapterDirecciones = new ArrayAdapter<string>(Activity, Resource.Drawable.spinner_ubicacion_seleccionada, UbicacionViewModel.Instance.clienteUbicacionDirecciones);
            adapterDirecciones.SetDropDownViewResource(Resource.Drawable.spinner_dropdown_dortavan);
            this._spnDireccion.Adapter = adapterDirecciones;
            this._spnDireccion.ItemSelected += Spinner_direccionSelected;

            return view;
        }

        /// <summary>
        /// The spinner shows clienteUbicacionDirecciones, but the position reads
        /// clienteDirecciones. Both lists must have the same order and length for the chosen text
        /// to match the saved coordinates.
        /// </summary>
        private void Spinner_direccionSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ubicacionDireccion = UbicacionViewModel.Instance.clienteDirecciones[e.Position].Direccion;
            ubicacionLatitud = UbicacionViewModel.Instance.clienteDirecciones[e.Position].Latitud;
            ubicacionLongitud = UbicacionViewModel.Instance.clienteDirecciones[e.Position].Longitud;
        }
    }
    /// <summary>
    /// Payload of DialogUbicacionClosed: the chosen address text and its latitude and longitude.
    /// </summary>
    public class DropUbicacionEventArgs
    {
        public string direccion { get; set; }
        public double latitud { get; set; }
        public double longitud { get; set; }
    }
}
