/*
 * Shows the fare receipt after a trip and collects the customer's rating of the driver.
 * OnCreateView inflates the layout, GrabView finds the widgets and wires their handlers, and
 * InflateView fills them from the ServicioViewModel and TarifaViewModel singletons. Handlers for
 * the stars, the yes/no answer and the complaint type keep the rating, the good-service flag and
 * the complaint text in fields. Guardar sends these through ServicioViewModel, and the reply
 * arrives on OnFinishInsertingCalificacionServicio, which the fragment listens to only between
 * OnResume and OnPause. On success it wipes the shown data and the shared fare state, raises
 * DialogReciboTarifaClosed and dismisses; on failure it shows a toast.
 */
using System;
using AndroidX.AppCompat.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using DortaVan.PCL.ViewModels;
using AndroidX.Fragment.App;

namespace DortaVanCliente.Droid.Home.ReciboTarifa
{
    /// <summary>
    /// Non-cancelable dialog whose only way to close is a successful save, handled in
    /// Instance_OnFinishInsertingCalificacionServicio.
    /// </summary>
    public class reciboDialogFragment : AppCompatDialogFragment
    {
        #region WIDGET CLASS
        private FrameLayout _progressBarHolder;
        private LinearLayout _llTipoQueja;
        private LinearLayout _llComentarios;
        private TextView
            _tvDireccionInicio,
            _tvDireccionFin,
            _tvKM,
            _tvTiempoReal,
            _tvCostoReal,
            _tvTiempoExcedente,
            _tvCostoExcedente,
            _tvTarifaCosto,
            _tvConductorNombre,
            _tvComentarioLenght;
        private FFImageLoading.Views.ImageViewAsync _ivaFotoConductor;
        private ImageView _ivStar1, _ivStar2, _ivStar3, _ivStar4, _ivStar5;
        private EditText _etComentario;

        private Button _btnGuardar;
        private Button _btnCalifSi;
        private Button _btnCalifNo;
        private CheckBox _chbCalifSi;
        private CheckBox _chbCalifNo;
        /// <summary>
        /// Rating sent to the server, as the text "1" to "5". It starts at "1" to match one lit
        /// star, and it is reset to "1" after a successful save.
        /// </summary>
        private string calificacion = "1";
        /// <summary>
        /// Complaint text sent with the rating. It is an empty string whenever the answer is "yes",
        /// and it is an entry of TarifaViewModel.tipoQuejaDesc when the answer is "no" and the list
        /// is not empty.
        /// </summary>
        private string tipoQuejaDesc = "";
        /// <summary>
        /// True means the customer answered "yes". The default is true, so a save with no answer
        /// given counts as good service.
        /// </summary>
        private bool servicioBueno = true;
        private Spinner _spnTipoQueja;
        #endregion
        private string direccionInicio;
        private string direccionFin;
        /// <summary>
        /// Last spinner position, kept so that switching back to "no" restores the complaint type
        /// that was chosen earlier instead of the first entry.
        /// </summary>
        private int posicionTipoQueja;

        public event EventHandler<reciboEventArgs> DialogReciboTarifaClosed;

        /// <summary>
        /// Points at the live dialog from OnCreateView until a successful save clears it, so other
        /// code can tell whether a receipt is open.
        /// </summary>
        public static reciboDialogFragment instancia = null;

        /// <summary>
        /// Android recreates the fragment (after a rotation or a process restore) with this
        /// parameterless constructor, and the addresses are then lost.
        /// </summary>
        public reciboDialogFragment()
        {
        }

        /// <summary>
        /// Addresses come in through this constructor.
        /// </summary>
        public reciboDialogFragment(string direccionInicio, string direccionFin)
        {
            this.direccionInicio = direccionInicio;
            this.direccionFin = direccionFin;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = inflater.Inflate(Resource.Layout.dialog_recibo_tarifa_view, container, false);

            GrabView(view);
            InflateView();

            // Back presses and taps outside the dialog cannot close it, so the dialog stays up
            // until the rating is saved.
            Cancelable = false;
            instancia = this;

            return view;
        }

        public override void OnPause()
        {
            base.OnPause();
            // Unsubscribing here keeps the singleton view model from calling into a paused
            // fragment. Pairing it with OnResume also stops the handler from being added twice.
            ServicioViewModel.Instance.OnFinishInsertingCalificacionServicio -= Instance_OnFinishInsertingCalificacionServicio;
        }

        public override void OnResume()
        {
            base.OnResume();
            ServicioViewModel.Instance.OnFinishInsertingCalificacionServicio += Instance_OnFinishInsertingCalificacionServicio;
        }

        /// <summary>
        /// Shows the comment length against 255; for example, 12 typed characters give "12/255".
        /// The limit is only displayed here and is not enforced.
        /// </summary>
        private void EditTextComentario_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            _tvComentarioLenght.Text = e.Editable.Length() + "/255";
        }

        /// <summary>
        /// Each star handler first turns all five stars off and then lights stars 1 to n. For
        /// example, star 3 sets calificacion to "3" with three stars on, so picking a lower star
        /// after a higher one dims the extra stars.
        /// </summary>
        private void ImageViewStar1_Click(object sender, EventArgs e)
        {
            clearStars();
            calificacion = "1";
            _ivStar1.SetImageResource(Resource.Drawable.ic_new_star_on);
        }


        private void ImageViewStar2_Click(object sender, EventArgs e)
        {
            clearStars();
            calificacion = "2";
            _ivStar1.SetImageResource(Resource.Drawable.ic_new_star_on);
            _ivStar2.SetImageResource(Resource.Drawable.ic_new_star_on);
        }


        private void ImageViewStar3_Click(object sender, EventArgs e)
        {
            clearStars();
            calificacion = "3";
            _ivStar1.SetImageResource(Resource.Drawable.ic_new_star_on);
            _ivStar2.SetImageResource(Resource.Drawable.ic_new_star_on);
            _ivStar3.SetImageResource(Resource.Drawable.ic_new_star_on);
        }

        private void ImageViewStar4_Click(object sender, EventArgs e)
        {
            clearStars();
            calificacion = "4";
            _ivStar1.SetImageResource(Resource.Drawable.ic_new_star_on);
            _ivStar2.SetImageResource(Resource.Drawable.ic_new_star_on);
            _ivStar3.SetImageResource(Resource.Drawable.ic_new_star_on);
            _ivStar4.SetImageResource(Resource.Drawable.ic_new_star_on);
        }

        private void ImageViewStar5_Click(object sender, EventArgs e)
        {
            clearStars();
            calificacion = "5";
            _ivStar1.SetImageResource(Resource.Drawable.ic_new_star_on);
            _ivStar2.SetImageResource(Resource.Drawable.ic_new_star_on);
            _ivStar3.SetImageResource(Resource.Drawable.ic_new_star_on);
            _ivStar4.SetImageResource(Resource.Drawable.ic_new_star_on);
            _ivStar5.SetImageResource(Resource.Drawable.ic_new_star_on);

        }

        /// <summary>
        /// The call's result is not read here. Success or failure comes back through the
        /// OnFinishInsertingCalificacionServicio event, which is why the handler only awaits.
        /// </summary>
        private async void ButtonGuardar_Click(object sender, EventArgs e)
        {
            await ServicioViewModel.Instance.ClienteRegistrarCalificacionConductor(ServicioViewModel.Instance.servicioActual.servicioId.ToString(), calificacion, _etComentario.Text, servicioBueno, tipoQuejaDesc);
        }

        /// <summary>
        /// The adapter is built from the same TarifaViewModel.tipoQuejaDesc list, so e.Position
        /// indexes that list directly. The handler also fires for the initial selection when the
        /// adapter is set.
        /// </summary>
        private void Spinner_TipoQuejaSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            posicionTipoQueja = e.Position;
            tipoQuejaDesc = TarifaViewModel.Instance.tipoQuejaDesc[e.Position];
        }

        /// <summary>
        /// Looks up every widget and attaches the handlers. It runs once for each inflated view, so
        /// the handlers never pile up on the same widget.
        /// </summary>
        private void GrabView(View layout)
        {
            _tvDireccionInicio = layout.FindViewById<TextView>(Resource.Id.textViewAddressFromRecibo);
            _tvDireccionFin = layout.FindViewById<TextView>(Resource.Id.textViewAddressToRecibo);
            _tvKM = layout.FindViewById<TextView>(Resource.Id.textViewKmValueTarifa);
            _tvTiempoReal = layout.FindViewById<TextView>(Resource.Id.textViewCobroTiempoRealTarifa);
            _tvCostoReal = layout.FindViewById<TextView>(Resource.Id.textViewCobroTiempoRealValueTarifa);
            _tvTiempoExcedente = layout.FindViewById<TextView>(Resource.Id.textViewCobroTiempoExcedenteTarifa);
            _tvCostoExcedente = layout.FindViewById<TextView>(Resource.Id.textViewCobroTiempoExcedenteValueTarifa);
            _tvTarifaCosto = layout.FindViewById<TextView>(Resource.Id.textViewTarifaTotalValue);
            _tvConductorNombre = layout.FindViewById<TextView>(Resource.Id.textViewNombreDriveRecibo);
            _tvComentarioLenght = layout.FindViewById<TextView>(Resource.Id.textViewComentarioLenghtRecibo);
            _ivaFotoConductor = layout.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imageViewUserRecibo);
            _ivStar1 = layout.FindViewById<ImageView>(Resource.Id.imageViewStar1Recibo);
            _ivStar2 = layout.FindViewById<ImageView>(Resource.Id.imageViewStar2Recibo);
            _ivStar3 = layout.FindViewById<ImageView>(Resource.Id.imageViewStar3Recibo);
            _ivStar4 = layout.FindViewById<ImageView>(Resource.Id.imageViewStar4Recibo);
            _ivStar5 = layout.FindViewById<ImageView>(Resource.Id.imageViewStar5Recibo);
            _etComentario = layout.FindViewById<EditText>(Resource.Id.editTextComentario);
            _btnCalifSi = layout.FindViewById<Button>(Resource.Id.btnCalifSi);
            _btnCalifNo = layout.FindViewById<Button>(Resource.Id.btnCalifNo);
            _btnGuardar = layout.FindViewById<Button>(Resource.Id.buttonGuardarRecibo);
            _llTipoQueja = layout.FindViewById<LinearLayout>(Resource.Id.linearLayoutTipoQueja);
            _llComentarios = layout.FindViewById<LinearLayout>(Resource.Id.linearLayoutComentarios);
            _chbCalifSi = layout.FindViewById<CheckBox>(Resource.Id.checkBoxCalifSi);
            _chbCalifNo = layout.FindViewById<CheckBox>(Resource.Id.checkBoxCalifNo);
            _spnTipoQueja = layout.FindViewById<Spinner>(Resource.Id.spinnerTipoQueja);

            _etComentario.AfterTextChanged += EditTextComentario_AfterTextChanged;
            _ivStar1.Click += ImageViewStar1_Click;
            _ivStar2.Click += ImageViewStar2_Click;
            _ivStar3.Click += ImageViewStar3_Click;
            _ivStar4.Click += ImageViewStar4_Click;
            _ivStar5.Click += ImageViewStar5_Click;
            _chbCalifSi.Click += CheckboxCalifSi_Click;
            _chbCalifNo.Click += CheckboxCalifNo_Click;
            _btnCalifSi.Click += ButtonCalifSi_Click;
            _btnCalifNo.Click += ButtonCalifNo_Click;
            _btnGuardar.Click += ButtonGuardar_Click;
        }


        /// <summary>
        /// Fills the receipt from the current service and fare. The addresses come from the
        /// constructor fields, which are null after Android recreates the fragment.
        /// </summary>
        private void InflateView()
        {
            try
            {
                // A photo starting with "http" loads as a URL. Anything else is taken as raw
                // base64 PNG data and gets a data-URI prefix. Either way it is downsampled to 100
                // dip and cropped to a circle.
                if (ServicioViewModel.Instance.servicioActual.conductorFoto.StartsWith("http"))
                {
                    ImageService.Instance.LoadUrl(ServicioViewModel.Instance.servicioActual.conductorFoto)
                    .DownSampleInDip(100)
                    .Transform(new CircleTransformation())
                    .Into(_ivaFotoConductor);
                }
                else
                {
                    ImageService.Instance.LoadBase64String("data:image/png;base64," + ServicioViewModel.Instance.servicioActual.conductorFoto)
                    .DownSampleInDip(100)
                    .Transform(new CircleTransformation())
                    .Into(_ivaFotoConductor);
                }
            }
            catch (Exception)
            {

            }

            _tvDireccionInicio.Text = direccionInicio;
            _tvDireccionFin.Text = direccionFin;

            _tvTiempoReal.Text = "Cobro tiempo real (" + TarifaViewModel.Instance.tarifaServicio.tiempoReal.ToString() + " min)";
            _tvCostoReal.Text = "$" + TarifaViewModel.Instance.tarifaServicio.costoReal.ToString();
            _tvTiempoExcedente.Text = "Cobro tiempo excedente (" + TarifaViewModel.Instance.tarifaServicio.tiempoExcedente.ToString() + " min)";
            _tvCostoExcedente.Text = "$" + TarifaViewModel.Instance.tarifaServicio.costoExcedente.ToString();
            // Distance is rounded to 3 decimals (12.34567 becomes "12.346 KM") and the total to 2
            // (152.456 becomes "$152.46"). ToString uses the device culture, so the decimal
            // separator can vary.
            _tvKM.Text = Math.Round(TarifaViewModel.Instance.tarifaServicio.kmRecorridos, 3).ToString() + " KM";
            _tvTarifaCosto.Text = "$" + Math.Round(TarifaViewModel.Instance.tarifaServicio.totalServicio, 2).ToString();
            _tvConductorNombre.Text = TarifaViewModel.Instance.tarifaServicio.nombreChofer;

            var adapterTipoQueja = new ArrayAdapter<string>(Activity, Resource.Drawable.spinner_ubicacion_seleccionada, TarifaViewModel.Instance.tipoQuejaDesc);
            adapterTipoQueja.SetDropDownViewResource(Resource.Drawable.spinner_dropdown_dortavan);
            this._spnTipoQueja.Adapter = adapterTipoQueja;
            this._spnTipoQueja.ItemSelected += Spinner_TipoQuejaSelected;
        }

        /// <summary>
        /// Turns all five stars off. Every star handler and the success reset relight the stars
        /// they need after calling this.
        /// </summary>
        private void clearStars()
        {
            _ivStar1.SetImageResource(Resource.Drawable.ic_new_star_off);
            _ivStar2.SetImageResource(Resource.Drawable.ic_new_star_off);
            _ivStar3.SetImageResource(Resource.Drawable.ic_new_star_off);
            _ivStar4.SetImageResource(Resource.Drawable.ic_new_star_off);
            _ivStar5.SetImageResource(Resource.Drawable.ic_new_star_off);
        }

        /// <summary>
        /// The two checkboxes act like radio buttons. Unchecking the active one checks it again,
        /// and checking one unchecks the other. Answering "yes" hides the complaint and comment
        /// areas and clears their values, so they are not sent.
        /// </summary>
        private void CheckboxCalifSi_Click(object sender, EventArgs e)
        {
            if (_chbCalifSi.Checked)
            {
                servicioBueno = true;
                _chbCalifNo.Checked = false;
                _llTipoQueja.Visibility = ViewStates.Gone;
                _llComentarios.Visibility = ViewStates.Gone;
                tipoQuejaDesc = "";
                _etComentario.Text = "";
            }
            else
            {
                _chbCalifSi.Checked = true;
            }
        }

        private void CheckboxCalifNo_Click(object sender, EventArgs e)
        {
            if (_chbCalifNo.Checked)
            {
                servicioBueno = false;
                _chbCalifSi.Checked = false;
                _llTipoQueja.Visibility = ViewStates.Visible;
                _llComentarios.Visibility = ViewStates.Visible;
                // The Count check avoids indexing an empty list. posicionTipoQueja restores the
                // type picked before, and it is 0 if the spinner never reported a selection.
                if (TarifaViewModel.Instance.tipoQuejaDesc.Count > 0)
                {
                    tipoQuejaDesc = TarifaViewModel.Instance.tipoQuejaDesc[posicionTipoQueja];
                }
                else
                {
                    tipoQuejaDesc = "";
                }
                
            }
            else
            {
                _chbCalifNo.Checked = true;
            }
        }

        /// <summary>
        /// Mirrors CheckboxCalifSi_Click for the button form of the "yes" answer: it clears the
        /// complaint, hides its areas and swaps the two button backgrounds.
        /// </summary>
        private void ButtonCalifSi_Click(object sender, EventArgs e)
        {
            servicioBueno = true;
            _chbCalifNo.Checked = false;
            _llTipoQueja.Visibility = ViewStates.Gone;
            _llComentarios.Visibility = ViewStates.Gone;
            tipoQuejaDesc = "";
            _etComentario.Text = "";
            // The colour is set before the drawable, which replaces it, so the chosen button keeps
            // botonRecibo and the other gets botonReciboB, showing which answer is active.
            _btnCalifSi.SetBackgroundColor(Android.Graphics.Color.White);
            _btnCalifSi.SetBackgroundDrawable(Context.GetDrawable(Resource.Drawable.botonRecibo));
            _btnCalifNo.SetBackgroundDrawable(Context.GetDrawable(Resource.Drawable.botonReciboB));
        }

        /// <summary>
        /// Mirrors CheckboxCalifNo_Click for the button form of the "no" answer. It shows the
        /// complaint areas and restores the last complaint type.
        /// </summary>
        private void ButtonCalifNo_Click(object sender, EventArgs e)
        {
            servicioBueno = false;
            _llTipoQueja.Visibility = ViewStates.Visible;
            _llComentarios.Visibility = ViewStates.Visible;
            _btnCalifNo.SetBackgroundColor(Android.Graphics.Color.White);
            _btnCalifNo.SetBackgroundDrawable(Context.GetDrawable(Resource.Drawable.botonRecibo));
            _btnCalifSi.SetBackgroundDrawable(Context.GetDrawable(Resource.Drawable.botonReciboB));
            if (TarifaViewModel.Instance.tipoQuejaDesc.Count > 0)
            {
                tipoQuejaDesc = TarifaViewModel.Instance.tipoQuejaDesc[posicionTipoQueja];
            }
            else
            {
                tipoQuejaDesc = "";
            }
        }

        private void Instance_OnFinishInsertingCalificacionServicio(object sender, DortaVan.PCL.Helpers.BaseEventArgs e)
        {
            // On success the widgets, the rating and the shared TarifaViewModel data are all
            // cleared, so the next receipt does not start with this trip's values. The close event
            // is raised before instancia is cleared and Dismiss runs.
            if (e.Success)
            {
                clearStars();
                calificacion = "1";
                TarifaViewModel.Instance.tarifaServicio = null;
                TarifaViewModel.Instance.tipoQuejaDesc.Clear();
                _ivStar1.SetImageResource(Resource.Drawable.ic_new_star_on);
                _ivaFotoConductor.SetImageResource(Resource.Drawable.user_default_avatar);
                _tvDireccionInicio.Text = string.Empty;
                _tvDireccionFin.Text = string.Empty;
                _tvKM.Text = string.Empty;
                _tvTarifaCosto.Text = string.Empty;
                _tvConductorNombre.Text = string.Empty;
                _etComentario.Text = string.Empty;
                direccionInicio = string.Empty;
                direccionFin = string.Empty;
                _chbCalifSi.Checked = false;
                _chbCalifNo.Checked = false;
                _llTipoQueja.Visibility = ViewStates.Gone;
                _llComentarios.Visibility = ViewStates.Gone;
                // Subscribers receive null as the event args.
                this.DialogReciboTarifaClosed?.Invoke(this, null);
                instancia = null;
                Dismiss();
            }
            else
            {
                // On failure nothing is reset and the dialog stays open, so the user can press
                // Guardar again.
                Toast.MakeText(Activity, e.Message, ToastLength.Short).Show();
            }
        }
    }

    /// <summary>
    /// Type argument of DialogReciboTarifaClosed. It carries no data.
    /// </summary>
    public class reciboEventArgs { }
}
