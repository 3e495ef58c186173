/*
 * Typing in the address field drops any chosen address and, from three trimmed characters on, asks
 * the shared GoogleViewModel for suggestions. The finished event of that request fills the
 * spinner. Each spinner selection asks for that suggestion's details, and their event stores the
 * address and coordinates in _direccion, _latitud and _longitud. Saving checks both fields and
 * then calls the virtual GuardarDireccion. The view model's insert or update event then closes the
 * screen, and these events are handled only between OnResume and OnPause.
 */
namespace DortaVanCliente.Droid.MisUbicaciones
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using Android.Text;
    using Android.Views;
    using Android.Widget;
    using DortaVan.PCL.EventArgs;
    using DortaVan.PCL.Helpers;
    using DortaVan.PCL.ViewModels;

    /// <summary>
    /// Saves a new address under a title. The typed address is looked up as it is written, the
    /// suggestions are offered in a spinner and the chosen one is geocoded for its coordinates;
    /// returns Result.Ok after a successful save.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AgregarUbicacionActivity : BaseActivity
    {
        #region Properties
        /// <summary>
        /// Protected so the edit subclass can fill the title and address once base.OnCreate has
        /// found the views.
        /// </summary>
        protected EditText _etTitulo;
        protected EditText _etDireccion;
        private Spinner _spnDireccion;
        private Button _btnGuardar;
        /// <summary>
        /// Holds the same items as the spinner's adapter, so a selected position indexes straight
        /// into it.
        /// </summary>
        private List<string> _sugerencias = new List<string>();

        // The chosen address and its coordinates; null while none is chosen.
        protected string _direccion, _latitud, _longitud;

        protected override int LayoutResource => Resource.Layout.ubicacion_agregar;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.progressBarHolder);
        #endregion

        #region Override
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ToolbarTitle = GetString(Resource.String.toolbar_title_agregar_mi_ubicacion);
            // Must run inside OnCreate, because the edit subclass writes to _etTitulo and
            // _etDireccion right after base.OnCreate returns.
            GrabViews();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Removes exactly the handlers OnResume adds. The view models are shared instances, so
            // without this each resume would add another copy, and a paused screen would react to
            // results meant for another screen.
            GoogleViewModel.Instance.OnObtenerDireccionesgoogleFinished -= Instance_OnObtenerDireccionesGoogleFinished;
            GoogleViewModel.Instance.OnObtenerDireccionDetalleGoogleFinished -= Instance_OnObtenerDireccionDetalleGoogleFinished;
            UbicacionViewModel.Instance.OnFinishInsertingDirecciones -= Instance_OnFinishSavingDirecciones;
            // Insert and update finish in the same handler, so adding and editing share one way
            // out.
            UbicacionViewModel.Instance.OnFinishUpdatingDirecciones -= Instance_OnFinishSavingDirecciones;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // A lookup that completes while the screen is paused finds no handler here and is not
            // shown.
            GoogleViewModel.Instance.OnObtenerDireccionesgoogleFinished += Instance_OnObtenerDireccionesGoogleFinished;
            GoogleViewModel.Instance.OnObtenerDireccionDetalleGoogleFinished += Instance_OnObtenerDireccionDetalleGoogleFinished;
            UbicacionViewModel.Instance.OnFinishInsertingDirecciones += Instance_OnFinishSavingDirecciones;
            UbicacionViewModel.Instance.OnFinishUpdatingDirecciones += Instance_OnFinishSavingDirecciones;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar's home button acts like Back; any other item goes to the base class.
            if (item.ItemId != Android.Resource.Id.Home)
                return base.OnOptionsItemSelected(item);
            OnBackPressed();
            return true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The edit subclass overrides this to update instead of insert. The outcome arrives
        /// through the view model's finished event, not through the returned Task.
        /// </summary>
        protected virtual Task GuardarDireccion(string titulo)
        {
            return UbicacionViewModel.Instance.ClienteGuardarDirecciones(titulo, _direccion, _latitud, _longitud);
        }

        protected void ElegirDireccion(string direccion, double latitud, double longitud)
        {
            _direccion = direccion;
            // The invariant culture always writes a dot, so 19.4326 stays "19.4326" even where the
            // current culture would write "19,4326".
            _latitud = latitud.ToString(CultureInfo.InvariantCulture);
            _longitud = longitud.ToString(CultureInfo.InvariantCulture);
        }

        private void MostrarSugerencias(List<string> sugerencias)
        {
            // Replaced before the new adapter is set, because setting it can raise ItemSelected,
            // which indexes this list.
            _sugerencias = sugerencias;
            // An empty list hides the spinner.
            _spnDireccion.Visibility = sugerencias.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
            // A new adapter selects its first item, which geocodes it.
            _spnDireccion.Adapter = new ArrayAdapter<string>(this, Resource.Drawable.spinner_ubicacion_seleccionada, sugerencias);
        }

        private void GrabViews()
        {
            _etTitulo = FindViewById<EditText>(Resource.Id.etTituloUbicacion);
            _etDireccion = FindViewById<EditText>(Resource.Id.etDireccionUbicacion);
            _spnDireccion = FindViewById<Spinner>(Resource.Id.spinnerDireccion);
            _btnGuardar = FindViewById<Button>(Resource.Id.btnGuardarUbicacion);

            _etDireccion.AfterTextChanged += EditTextDireccion_AfterTextChanged;
            _spnDireccion.ItemSelected += SpinnerDireccion_ItemSelected;
            _btnGuardar.Click += ButtonGuardar_Click;
        }
        #endregion

        #region Events
        private async void EditTextDireccion_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // Text equal to the chosen address keeps it; any other text drops it and is looked up.
            if (_etDireccion.Text == _direccion)
                return;
            // While these are null, saving shows the no-results error until a suggestion is chosen
            // again.
            _direccion = _latitud = _longitud = null;
            // Clears the previous suggestions before the new lookup, so a stale list can't be
            // selected.
            MostrarSugerencias(new List<string>());
            // Text such as " Av " trims to two characters, so no lookup is made.
            if (_etDireccion.Text.Trim().Length >= 3)
                await GoogleViewModel.Instance.obtenerDireccionesGoogle(_etDireccion.Text.Trim());
        }

        private async void SpinnerDireccion_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // StopLoading is called only in the detail-finished handler.
            StartLoading();
            await GoogleViewModel.Instance.obtenerDireccionDetalleGoogle(_sugerencias[e.Position]);
        }

        private async void ButtonGuardar_Click(object sender, EventArgs e)
        {
            var obligatorio = GetString(Resource.String.error_campo_obligatorio);
            _etTitulo.Error = string.IsNullOrWhiteSpace(_etTitulo.Text) ? obligatorio : null;
            // A blank field counts as missing. Typed text with no chosen suggestion (_direccion
            // null) gives the no-results message instead, for example "Reforma 10" typed but never
            // picked.
            _etDireccion.Error = string.IsNullOrWhiteSpace(_etDireccion.Text) ? obligatorio
                : _direccion == null ? GetString(Resource.String.places_autocomplete_no_results_for_query) : null;
            // Both errors are set before this check, so both fields show their errors at once.
            if (_etTitulo.Error != null || _etDireccion.Error != null)
                return;

            // Loading is stopped by the save-finished handler, not after the await.
            StartLoading();
            await GuardarDireccion(_etTitulo.Text.Trim());
        }
        #endregion

        #region EventHandlers
        private void Instance_OnObtenerDireccionesGoogleFinished(object sender, GoogleDireccionEventArgs e)
        {
            // On failure only a toast is shown, and the suggestions cleared by the text handler
            // stay empty.
            if (!e.Success)
            {
                SendToast(e.Message);
                return;
            }

            _etDireccion.Error = e.IsEmpty ? GetString(Resource.String.places_autocomplete_no_results_for_query) : null;
            // The suggestions are read from the view model's direcciones list, not from the event
            // arguments.
            MostrarSugerencias(GoogleViewModel.Instance.direcciones.Select(p => p.descripcion).ToList());
        }

        private void Instance_OnObtenerDireccionDetalleGoogleFinished(object sender, GoogleDireccionDetalleEventArgs e)
        {
            // Stopped before branching, so loading ends whether the detail request succeeded or
            // failed.
            StopLoading(true);
            if (e.Success)
                ElegirDireccion(e.direccionCompleta, e.latitud, e.longitud);
            else
                SendMessage(e.Message);
        }

        private void Instance_OnFinishSavingDirecciones(object sender, BaseEventArgs e)
        {
            StopLoading(true);
            // Only a successful save sets Ok and closes the screen. A failure keeps the form open
            // with a message so the user can retry.
            if (e.Success)
            {
                SetResult(Result.Ok);
                Finish();
            }
            else
            {
                SendMessage(e.Message);
            }
        }
        #endregion
    }
}
