/*
 * Signs a client in with e-mail and password. The login button validates the fields, shows the
 * loading overlay and hands the trimmed e-mail and raw password to the shared AuthViewModel
 * instance. The result comes back only through its OnIniciarSesionFinished event, which this
 * screen listens to between OnResume and OnPause. A failed or blocked sign-in shows a message; a
 * good one stores the method and credentials and replaces the task with Home. The forgot-password
 * button opens RecoverPasswordActivity for a result, and any message it returns is shown here.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DortaVan.PCL.EventArgs;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.Home;
using DortaVanCliente.Droid.Util;

namespace DortaVanCliente.Droid.Login
{
    /// <summary>
    /// Sign-in with e-mail and password; the method and credentials are saved for the next start.
    /// </summary>
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginHomeActivity : BaseActivity
    {
        #region Properties
        /// <summary>
        /// Set once in GrabViews during OnCreate; every handler below assumes they are already
        /// found.
        /// </summary>
        private EditText _etEmail;
        private EditText _etPassword;
        private Button _btnLogin;
        private Button _btnForgotPassword;

        protected override int LayoutResource => Resource.Layout.activity_login_home;

        /// <summary>
        /// Looked up again on every access rather than cached in a field.
        /// </summary>
        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.progressBarHolder);
        #endregion

        #region Override
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            GrabViews();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Removing the handler here, paired with adding it in OnResume, keeps exactly one
            // subscription while visible and stops the long-lived view model from calling into a
            // paused or finished screen.
            AuthViewModel.Instance.OnIniciarSesionFinished -= Instance_OnIniciarSesionFinished;
        }

        protected override void OnResume()
        {
            base.OnResume();
            AuthViewModel.Instance.OnIniciarSesionFinished += Instance_OnIniciarSesionFinished;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar Up arrow acts as Back; every other item goes to the base class.
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    break;
                default:
                    return base.OnOptionsItemSelected(item);
            }
            return true;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only a successful return from the recovery screen counts; data may be null, so the
            // message extra is read with ?.
            if (requestCode == RecoverPasswordActivity.RecoveryPassRequest && resultCode == Result.Ok)
                SendMessage(data?.GetStringExtra("message"), null);
        }
        #endregion

        #region Events
        private async void ButtonLogin_Click(object sender, EventArgs e)
        {
            StartLoading();

            // The overlay is already up, so an invalid form must stop it before returning.
            if (!ValidarInputs())
            {
                StopLoading(true);
                return;
            }

            // Only the e-mail is trimmed; the password is sent exactly as typed. The outcome is
            // not read here: the event handler below stops loading and acts on it.
            await AuthViewModel.Instance.ClienteIniciarSesion(AuthMethods.Email, _etEmail.Text.Trim(), _etPassword.Text);
        }

        private void ButtonForgotPassword_Click(object sender, EventArgs e)
        {
            StartActivityForResult(typeof(RecoverPasswordActivity), RecoverPasswordActivity.RecoveryPassRequest);
        }
        #endregion

        #region Methods
        private void GrabViews()
        {
            _etEmail = FindViewById<EditText>(Resource.Id.editTextLoginCorreo);
            _etPassword = FindViewById<EditText>(Resource.Id.editTextLoginPassword);
            _btnLogin = FindViewById<Button>(Resource.Id.buttonLogin);
            _btnForgotPassword = FindViewById<Button>(Resource.Id.buttonOlvideContrasena);

            _btnLogin.Click += ButtonLogin_Click;
            _btnForgotPassword.Click += ButtonForgotPassword_Click;
        }

        private bool ValidarInputs()
        {
            var email = _etEmail.Text.Trim();
            _etEmail.Error = email == "" ? GetString(Resource.String.error_campo_obligatorio)
                : ValidatorHelper.IsValidEmail(email) ? null : GetString(Resource.String.error_formato_email);
            _etPassword.Error = string.IsNullOrEmpty(_etPassword.Text) ? GetString(Resource.String.error_campo_obligatorio) : null;

            // Focus goes to the first field in error, e-mail before password, and the method
            // returns true only when neither has an error.
            View viewOrigin = _etEmail.Error != null ? _etEmail : _etPassword.Error != null ? _etPassword : null;
            viewOrigin?.RequestFocus();
            return viewOrigin == null;
        }
        #endregion

        #region EventHandlers
        private async void Instance_OnIniciarSesionFinished(object sender, LoginEventArgs e)
        {
            // Every outcome ends the overlay started by the login click.
            StopLoading(true);

            if (!e.Success)
            {
                SendMessage(e.Message, null);
            }
            else if (!e.Usuario.Estatus)
            {
                // A user whose Estatus is false is refused, and nothing is saved.
                SendMessage(GetString(Resource.String.modal_login_usuario_bloqueado_desc), null);
            }
            else
            {
                // Method and credentials come from the event arguments, not from the text fields.
                PreferencesHelper.SetSavedLoginMethod(e.Method);
                await SecureStorageHelper.SetCredentialsAsync(e.Username, e.Password);

                Intent intent = new Intent(this, typeof(HomeActivity));
                // NewTask with ClearTask empties the back stack, so Back from Home cannot return
                // to this login screen.
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                StartActivity(intent);
                Finish();
            }
        }
        #endregion
    }
}
