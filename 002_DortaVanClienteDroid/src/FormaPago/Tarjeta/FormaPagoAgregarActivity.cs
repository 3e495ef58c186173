/*
 * Card entry screen. Save first validates all five fields, marks each bad one and focuses the
 * first of them. Only then does it tokenize the card and call TarjetasViewModel.AgregarTarjeta.
 * The answer comes back through OnAgregarTarjetaFinished, which this screen hears only between
 * OnResume and OnPause. On success it closes with Result.Ok; on failure it stays open with the
 * input kept for another try.
 */
namespace DortaVanCliente.Droid.FormaPago.Tarjeta
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using Conekta;
    using DortaVan.PCL.Helpers;
    using DortaVan.PCL.ViewModels.Usuario;

    /// <summary>
    /// Adds a card: the form is checked here, the card becomes the provider's token on the device
    /// and only the token, holder, masked number and brand go to the server. Returns Result.Ok once
    /// the server took it; the view model then reloads the card list.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormaPagoAgregarActivity : BaseActivity
    {
        #region Properties
        /// <summary>
        /// Found once in GrabViews, which also wires the Save button's click.
        /// </summary>
        private EditText _etNumero, _etNombre, _etFecha, _etCvv, _etCodigoPostal;
        private Button _btnGuardar;

        protected override int LayoutResource => Resource.Layout.forma_pago_agregar;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.progressBarHolder);

        /// <summary>
        /// The number as typed, less its spaces: four groups of four digits become a 16-digit
        /// string for the checks and the tokenizer.
        /// </summary>
        private string Numero => _etNumero.Text.Replace(" ", "");
        #endregion

        #region Override
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ToolbarTitle = GetString(Resource.String.toolbar_title_agregar_forma_pago);
            GrabViews();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Detached on pause so the singleton view model no longer holds this activity or calls
            // into it after it leaves the front.
            TarjetasViewModel.Instance.OnAgregarTarjetaFinished -= Instance_OnAgregarTarjetaFinished;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Paired with the removal in OnPause, so each resume adds exactly one handler.
            TarjetasViewModel.Instance.OnAgregarTarjetaFinished += Instance_OnAgregarTarjetaFinished;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar's Up button behaves as Back; other items go to the base class.
            if (item.ItemId != Android.Resource.Id.Home)
                return base.OnOptionsItemSelected(item);
            OnBackPressed();
            return true;
        }
        #endregion

        #region Methods
        private void GrabViews()
        {
            _etNumero = FindViewById<EditText>(Resource.Id.etNumeroTarjeta);
            _etNombre = FindViewById<EditText>(Resource.Id.etNombreTarjeta);
            _etFecha = FindViewById<EditText>(Resource.Id.etFechaTarjeta);
            _etCvv = FindViewById<EditText>(Resource.Id.etCvvTarjeta);
            _etCodigoPostal = FindViewById<EditText>(Resource.Id.etCodigoPostalTarjeta);
            _btnGuardar = FindViewById<Button>(Resource.Id.btnGuardarTarjeta);
            _btnGuardar.Click += ButtonGuardar_Click;
        }

        /// <summary>13 to 19 digits passing the Luhn check digit.</summary>
        private static bool NumeroValido(string numero)
        {
            // The regex runs first, so the arithmetic sees only digits. Read from the right,
            // digits are weighted 1, 2, 1, 2 and so on, and a product's digits are added (7×2=14
            // counts 1+4=5). The total must be a multiple of 10.
            return Regex.IsMatch(numero, "^[0-9]{13,19}$")
                && numero.Reverse().Select((c, i) => (c - '0') * (i % 2 + 1)).Sum(d => d / 10 + d % 10) % 10 == 0;
        }

        /// <summary>MM/AA; a card is good through the last day of its month.</summary>
        private static bool VencimientoValido(string fecha)
        {
            // Month must be 01 to 12 and the year two digits, so the parses below cannot fail and
            // the year maps to 2000 to 2099.
            var m = Regex.Match(fecha.Trim(), "^(0[1-9]|1[0-2])/([0-9]{2})$");
            // The first day of the following month is built, and the card passes while today is
            // before it; AddMonths carries December into January of the next year.
            return m.Success && new DateTime(2000 + int.Parse(m.Groups[2].Value), int.Parse(m.Groups[1].Value), 1).AddMonths(1) > DateTime.Today;
        }

        private bool ValidarInputs()
        {
            var obligatorio = GetString(Resource.String.error_campo_obligatorio);
            View viewToFocus = null;
            void Marcar(EditText et, bool valido, string error)
            {
                // An empty or blank field gets the required-field message before any format check;
                // otherwise the error shows only when the check failed, and null clears an earlier
                // mark.
                et.Error = string.IsNullOrWhiteSpace(et.Text) ? obligatorio : valido ? null : error;
                // Only the first failing field in call order is kept for focus.
                if (et.Error != null && viewToFocus == null) viewToFocus = et;
            }

            // The calls run in screen order (number, name, expiry, CVV, postal code), and all of
            // them run, so every bad field is marked in one pass.
            Marcar(_etNumero, NumeroValido(Numero), GetString(Resource.String.error_formato_tarjeta_invalido));
            // Name and postal code are only checked for being filled in.
            Marcar(_etNombre, true, null);
            Marcar(_etFecha, VencimientoValido(_etFecha.Text), GetString(Resource.String.error_vencimiento_tarjeta_invalido));
            // The CVV must be 3 or 4 digits; the help text doubles as its error.
            Marcar(_etCvv, Regex.IsMatch(_etCvv.Text.Trim(), "^[0-9]{3,4}$"), GetString(Resource.String.tarjeta_help_cvv));
            Marcar(_etCodigoPostal, true, null);

            viewToFocus?.RequestFocus();
            // True only when no field was marked.
            return viewToFocus == null;
        }
        #endregion

        #region Events
        private async void ButtonGuardar_Click(object sender, EventArgs e)
        {
            if (!ValidarInputs())
                return;

            StartLoading();
            // Safe to split because ValidarInputs just confirmed the MM/AA form: the first part is
            // the month, the second the two-digit year.
            var fecha = _etFecha.Text.Trim().Split('/');
            // Only the number, month, full year and CVV go to the tokenizer; the postal code is
            // checked but sent nowhere.
            var token = await Tokenizer.CreateToken(Numero, int.Parse(fecha[0]), 2000 + int.Parse(fecha[1]), _etCvv.Text.Trim());
            // The server gets the token's id, masked number and brand, plus the holder name as
            // typed and trimmed.
            await TarjetasViewModel.Instance.AgregarTarjeta(token.Id, _etNombre.Text.Trim(), token.MaskedNumber, token.Brand);
        }
        #endregion

        #region EventHandlers
        private void Instance_OnAgregarTarjetaFinished(object sender, BaseEventArgs e)
        {
            // Loading stops on both outcomes, before the screen closes or shows the error.
            StopLoading(true);
            if (e.Success)
            {
                // Lets the opening screen know that a card was added.
                SetResult(Result.Ok);
                Finish();
            }
            else
            {
                // The screen stays open with its input so the client can correct it and retry.
                SendMessage(e.Message);
            }
        }
        #endregion
    }
}
