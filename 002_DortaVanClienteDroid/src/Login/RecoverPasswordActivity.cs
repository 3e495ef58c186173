/*
 * Runs a customer password-recovery screen with two paths: by email, or by an SMS security code
 * sent to a phone number. Button handlers show a loading indicator, validate input and call async
 * methods on the shared AuthViewModel.Instance. Results come back only through that view model's
 * events, which the activity subscribes to in OnResume and removes in OnPause; each handler stops
 * the loader. The SMS path steps through three panels: phone entry, a four-box code entry whose
 * boxes move focus forward, and a final panel showing the server's message. A successful email
 * request instead returns its message through SetResult and closes the screen.
 */
using System;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.ViewModels;

namespace DortaVanCliente.Droid.Login
{
    [Activity(
        Label = "",
        ScreenOrientation = ScreenOrientation.Portrait,
        LaunchMode = LaunchMode.SingleTop
    )]
    public class RecoverPasswordActivity : BaseActivity
    {
        /// <summary>
        /// Request code for callers that start this screen for a result; on success the email path
        /// sets Result.Ok with a "message" extra.
        /// </summary>
        public const int RecoveryPassRequest = 928;

        /// <summary>
        /// Panel holding the phone entry; hidden once a security code has been obtained.
        /// </summary>
        private LinearLayout _llCelular;
        /// <summary>
        /// Panel for the four code boxes; shown after the code request succeeds and hidden after
        /// the SMS recovery succeeds.
        /// </summary>
        private LinearLayout _llCodigoSeguridad;
        /// <summary>
        /// Final panel, shown only when the SMS recovery succeeds.
        /// </summary>
        private LinearLayout _llContraseniaEnviada;

        private TextView _tvContraseniaEnviada;

        private EditText _etCorreo, _etCelular;
        private EditText _etCodigoSeguridad1, _etCodigoSeguridad2, _etCodigoSeguridad3, _etCodigoSeguridad4;

        private Button _btnRecuperarContrasena;
        private Button _btnEnviarCodigo, _btnConfirmarCodigo, _btnReenviarCodigo, _btnIrLogin;

        protected override int LayoutResource => Resource.Layout.activity_recover_password;
        /// <summary>
        /// Each read of this property calls FindViewById again rather than caching the view.
        /// </summary>
        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.progressBarHolder);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Views are looked up and their handlers attached only after base.OnCreate has run.
            GrabViews();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // The view model is a shared instance that outlives this activity, so its handlers are
            // detached while paused. Otherwise they would run against a paused or finished
            // activity and keep it referenced. A result raised while paused is not seen here.
            AuthViewModel.Instance.OnRecuperarContrasenaFinished -= Instance_OnRecuperarContrasenaFinished;
            AuthViewModel.Instance.OnObtenerCodigoSeguridadFinished -= Instance_OnObtenerCodigoSeguridadFinished;
            AuthViewModel.Instance.OnRecuperarContrasenaSMSFinished -= Instance_OnRecuperarContrasenaSMSFinished;
            AuthViewModel.Instance.OnReenviarCodigoSeguridadFinished -= Instance_OnReenviarCodigoSeguridadFinished;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Mirrors OnPause, so each pause/resume cycle leaves exactly one subscription per
            // handler.
            AuthViewModel.Instance.OnRecuperarContrasenaFinished += Instance_OnRecuperarContrasenaFinished;
            AuthViewModel.Instance.OnObtenerCodigoSeguridadFinished += Instance_OnObtenerCodigoSeguridadFinished;
            AuthViewModel.Instance.OnRecuperarContrasenaSMSFinished += Instance_OnRecuperarContrasenaSMSFinished;
            AuthViewModel.Instance.OnReenviarCodigoSeguridadFinished += Instance_OnReenviarCodigoSeguridadFinished;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch(item.ItemId)
            {
                // The toolbar Up arrow behaves like Back, and returning true marks the item as
                // handled.
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    break;

                default:
                    return base.OnOptionsItemSelected(item);
            }

            return true;
        }

        /// <summary>
        /// The loader starts before validation, so every early return must stop it. On the normal
        /// path the OnRecuperarContrasenaFinished handler stops it, not this method.
        /// </summary>
        private async void ButtonRecuperarContrasena_Click(object sender, System.EventArgs e)
        {
            StartLoading();

            if (!ValidarInputs())
            {
                StopLoading(true);
                return;
            }

            // The outcome arrives through the OnRecuperarContrasenaFinished event, not through the
            // awaited call.
            await AuthViewModel.Instance.ClienteRecuperarPassword(_etCorreo.Text);
        }

        private async void ButtonEnviarCodigo_Click(object sender, EventArgs e)
        {
            StartLoading();

            if (!ValidarInputCelular())
            {
                StopLoading(true);
                return;
            }

            // On success Instance_OnObtenerCodigoSeguridadFinished swaps the phone panel for the
            // code panel.
            await AuthViewModel.Instance.ClienteObtenerCodigoSeguridadRecuperarPW(_etCelular.Text);
        }

        private async void ButtonConfirmarCodigo_Click(object sender, EventArgs e)
        {
            StartLoading();

            if (!ValidarInputCodigoSeguridad())
            {
                StopLoading(true);
                return;
            }

            // Joins the four single-digit boxes, e.g. "1","2","3","4" gives "1234". That string is
            // compared with the ToString form of the view model's codigoSeguridad.
            string codigoSeguridad = _etCodigoSeguridad1.Text + _etCodigoSeguridad2.Text + _etCodigoSeguridad3.Text + _etCodigoSeguridad4.Text;

            if (codigoSeguridad.Equals(AuthViewModel.Instance.codigoSeguridad.ToString()))
            {
                // The phone box is hidden by now but still holds the number used to request the
                // code.
                await AuthViewModel.Instance.ClienteRecuperarContrasenaSMS(_etCelular.Text);
            }
            else
            {
                // On a mismatch no request is sent, so the loader has to be stopped here.
                StopLoading(true);
                SendToast("Los codigos de seguridad no coinciden.");
            }
        }

        private async void ButtonReenviarCodigo_Click(object sender, EventArgs e)
        {
            // No validation here; it reuses the phone number typed earlier. The loader is stopped
            // by Instance_OnReenviarCodigoSeguridadFinished.
            StartLoading();
            await AuthViewModel.Instance.ClienteReenviarCodigoSeguridadRecuperarPW(_etCelular.Text);
        }

        private void ButtonIrLogin_Click(object sender, EventArgs e)
        {
            // Closes without calling SetResult, so the caller gets no Ok result from this path.
            Finish();
        }
        private void TextViewCodigo1_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // "^[0-9]$" matches exactly one digit, so focus advances only then. An empty box after
            // a deletion, or a non-digit, leaves focus where it is.
            if (Regex.IsMatch(_etCodigoSeguridad1.Text, "^[0-9]$"))
            {
                _etCodigoSeguridad2.RequestFocus();
            }
        }

        private void TextViewCodigo2_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            if (Regex.IsMatch(_etCodigoSeguridad2.Text, "^[0-9]$"))
            {
                _etCodigoSeguridad3.RequestFocus();
            }
        }

        private void TextViewCodigo3_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            if (Regex.IsMatch(_etCodigoSeguridad3.Text, "^[0-9]$"))
            {
                _etCodigoSeguridad4.RequestFocus();
            }
        }

        private void TextViewCodigo4_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // The last box has no next box, so a complete digit hides the soft keyboard instead.
            if (Regex.IsMatch(_etCodigoSeguridad4.Text, "^[0-9]$"))
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(Activity.InputMethodService);
                imm.HideSoftInputFromWindow(_etCodigoSeguridad4.WindowToken, HideSoftInputFlags.None);
            }
        }

        private void GrabViews()
        {
            _llCelular = FindViewById<LinearLayout>(Resource.Id.linearLayoutCelular);
            _llCodigoSeguridad = FindViewById<LinearLayout>(Resource.Id.linearLayoutCodigo);
            _llContraseniaEnviada = FindViewById<LinearLayout>(Resource.Id.linearLayoutConfirmarPassword);

            _tvContraseniaEnviada = FindViewById<TextView>(Resource.Id.textViewConfirmarPassword);

            _etCorreo = FindViewById<EditText>(Resource.Id.editTextCorreo);
            _etCelular = FindViewById<EditText>(Resource.Id.editTextCelular);
            _etCodigoSeguridad1 = FindViewById<EditText>(Resource.Id.editTextCodigo1);
            _etCodigoSeguridad2 = FindViewById<EditText>(Resource.Id.editTextCodigo2);
            _etCodigoSeguridad3 = FindViewById<EditText>(Resource.Id.editTextCodigo3);
            _etCodigoSeguridad4 = FindViewById<EditText>(Resource.Id.editTextCodigo4);

            _btnRecuperarContrasena = FindViewById<Button>(Resource.Id.buttonRecuperarContrasena);
            _btnEnviarCodigo = FindViewById<Button>(Resource.Id.buttonEnviarCodigo);
            _btnConfirmarCodigo = FindViewById<Button>(Resource.Id.buttonConfirmarCodigo);
            _btnReenviarCodigo = FindViewById<Button>(Resource.Id.buttonReenviarCodigo);
            _btnIrLogin = FindViewById<Button>(Resource.Id.buttonIrLogin);

            // These view handlers are attached once per creation and never removed, since the
            // views belong to this activity.
            _etCodigoSeguridad1.AfterTextChanged += TextViewCodigo1_AfterTextChanged;
            _etCodigoSeguridad2.AfterTextChanged += TextViewCodigo2_AfterTextChanged;
            _etCodigoSeguridad3.AfterTextChanged += TextViewCodigo3_AfterTextChanged;
            _etCodigoSeguridad4.AfterTextChanged += TextViewCodigo4_AfterTextChanged;

            _btnRecuperarContrasena.Click += ButtonRecuperarContrasena_Click;
            _btnEnviarCodigo.Click += ButtonEnviarCodigo_Click;
            _btnConfirmarCodigo.Click += ButtonConfirmarCodigo_Click;
            _btnReenviarCodigo.Click += ButtonReenviarCodigo_Click;
            _btnIrLogin.Click += ButtonIrLogin_Click;
        }

        /// <summary>
        /// Checks that the email is present first and then that its format passes, reporting each
        /// problem with a toast and moving focus to the field.
        /// </summary>
        private bool ValidarInputs()
        {
            bool isValidInput = true;
            View viewToFocus = null;

            if (string.IsNullOrEmpty(_etCorreo.Text))
            {
                SendToast(GetString(Resource.String.toast_correo_required));
                isValidInput = false;
                viewToFocus = _etCorreo;
            }
            else if (!ValidatorHelper.IsValidEmail(_etCorreo.Text))
            {
                SendToast(GetString(Resource.String.toast_correo_format));
                isValidInput = false;
                viewToFocus = _etCorreo;
            }

            if (viewToFocus != null)
                viewToFocus.RequestFocus();

            return isValidInput;
        }

        /// <summary>
        /// Reports problems through the field's Error text rather than a toast, and clears Error
        /// when the number passes ValidatorHelper.IsValidPhone.
        /// </summary>
        private bool ValidarInputCelular()
        {
            bool isValidInput = true;
            View viewToFocus = null;

            if (string.IsNullOrEmpty(_etCelular.Text))
            {
                _etCelular.Error = GetString(Resource.String.toast_correo_required);
                isValidInput = false;
                if (viewToFocus == null) viewToFocus = _etCelular;
            }
            else if (!ValidatorHelper.IsValidPhone(_etCelular.Text))
            {
                _etCelular.Error = GetString(Resource.String.toast_celular_format);
                isValidInput = false;
                if (viewToFocus == null) viewToFocus = _etCelular;
            }
            else
            {
                _etCelular.Error = null;
            }

            if (viewToFocus != null)
                viewToFocus.RequestFocus();

            return isValidInput;
        }

        /// <summary>
        /// The four checks are independent ifs, not else-ifs, so every empty box gets its own
        /// Error. Focus goes to the first empty box; for example, with boxes 2 and 4 empty, both
        /// are flagged and box 2 takes focus.
        /// </summary>
        private bool ValidarInputCodigoSeguridad()
        {
            bool isValidInput = true;
            View viewToFocus = null;

            if (string.IsNullOrEmpty(_etCodigoSeguridad1.Text))
            {
                _etCodigoSeguridad1.Error = GetString(Resource.String.toast_correo_required);
                isValidInput = false;
                if (viewToFocus == null) viewToFocus = _etCodigoSeguridad1;
            }

            if (string.IsNullOrEmpty(_etCodigoSeguridad2.Text))
            {
                _etCodigoSeguridad2.Error = GetString(Resource.String.toast_correo_required);
                isValidInput = false;
                if (viewToFocus == null) viewToFocus = _etCodigoSeguridad2;
            }

            if (string.IsNullOrEmpty(_etCodigoSeguridad3.Text))
            {
                _etCodigoSeguridad3.Error = GetString(Resource.String.toast_correo_required);
                isValidInput = false;
                if (viewToFocus == null) viewToFocus = _etCodigoSeguridad3;
            }

            if (string.IsNullOrEmpty(_etCodigoSeguridad4.Text))
            {
                _etCodigoSeguridad4.Error = GetString(Resource.String.toast_correo_required);
                isValidInput = false;
                if (viewToFocus == null) viewToFocus = _etCodigoSeguridad4;
            }

            if (viewToFocus != null)
                viewToFocus.RequestFocus();

            return isValidInput;
        }

        /// <summary>
        /// On success the server message goes back in the "message" extra with Result.Ok and the
        /// screen closes. On failure the message is shown with SendMessage and the user can try
        /// again.
        /// </summary>
        private void Instance_OnRecuperarContrasenaFinished(object sender, BaseEventArgs e)
        {
            StopLoading(true);

            if (e.Success)
            {
                Intent intent = new Intent();
                intent.PutExtra("message", e.Message);
                SetResult(Result.Ok, intent);
                Finish();
            }
            else
            {
                SendMessage(e.Message, null);
            }
        }

        /// <summary>
        /// On success the phone panel is replaced by the code panel. On failure the phone panel
        /// stays and the message is shown as a toast.
        /// </summary>
        private void Instance_OnObtenerCodigoSeguridadFinished(object sender, BaseEventArgs e)
        {
            StopLoading(true);

            if (e.Success)
            {
                _llCelular.Visibility = ViewStates.Gone;
                _llCodigoSeguridad.Visibility = ViewStates.Visible;
            }
            else
            {
                SendToast(e.Message);
            }
        }

        /// <summary>
        /// Both outcomes only toast the message, and the panels stay as they are, so the user
        /// remains on code entry.
        /// </summary>
        private void Instance_OnReenviarCodigoSeguridadFinished(object sender, BaseEventArgs e)
        {
            StopLoading(true);

            if (e.Success)
            {
                SendToast(e.Message);
            }
            else
            {
                SendToast(e.Message);
            }

        }

        /// <summary>
        /// On success the code panel is replaced by the final panel, which shows the server's
        /// message.
        /// </summary>
        private void Instance_OnRecuperarContrasenaSMSFinished(object sender, BaseEventArgs e)
        {
            StopLoading(true);

            if (e.Success)
            {
                _llCodigoSeguridad.Visibility = ViewStates.Gone;
                _llContraseniaEnviada.Visibility = ViewStates.Visible;
                _tvContraseniaEnviada.Text = e.Message;
            }
            else
            {
                SendToast(e.Message);
            }
        }
    }
}
