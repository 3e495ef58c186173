/*
 * Changes the signed-in client's password. Save validates the current, new and confirmation
 * fields, shows the loading overlay and calls the shared AccountViewModel with the application
 * user's e-mail and both passwords. The outcome arrives through OnActualizarPasswordFinished,
 * which is subscribed only between OnResume and OnPause. On success the secure-storage credentials
 * are overwritten with the username and password carried by the event, a toast is shown and the
 * screen closes; on failure a message is shown and the typed values stay in place.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DortaVan.PCL;
using DortaVan.PCL.EventArgs;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.Util;

namespace DortaVanCliente.Droid.MiPerfil
{
    /// <summary>
    /// Changes the signed-in client's password; the saved credentials take the new one so the
    /// next start signs in with it.
    /// </summary>
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PerfilContrasenaActivity : BaseActivity
    {
        #region Properties
        /// <summary>
        /// Found in GrabViews during OnCreate; the click and validation code assume they are set.
        /// </summary>
        private EditText _etPasswordActual;
        private EditText _etPasswordNueva;
        private EditText _etPasswordConfirmar;
        private Button _btnGuardar;

        protected override int LayoutResource => Resource.Layout.perfil_contrasena;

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
            // Paired with the subscription in OnResume so only one handler is attached while the
            // screen is visible.
            AccountViewModel.Instance.OnActualizarPasswordFinished -= Instance_OnActualizarPasswordFinished;
        }

        protected override void OnResume()
        {
            base.OnResume();
            AccountViewModel.Instance.OnActualizarPasswordFinished += Instance_OnActualizarPasswordFinished;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar Up arrow behaves like Back.
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    break;
                default:
                    return base.OnOptionsItemSelected(item);
            }
            return true;
        }
        #endregion

        #region Events
        private async void ButtonGuardar_Click(object sender, EventArgs e)
        {
            StartLoading();

            // The overlay started above has to be stopped by hand when validation fails.
            if (!ValidarInputs())
            {
                StopLoading(true);
                return;
            }

            // The e-mail comes from the application user through ?., so it is null when no user is
            // loaded. Passwords are sent untrimmed.
            await AccountViewModel.Instance.ClienteActualizarContrasena(DortaVanApplication.Instance.Usuario?.correo, _etPasswordActual.Text, _etPasswordNueva.Text);
        }
        #endregion

        #region Methods
        private void GrabViews()
        {
            _etPasswordActual = FindViewById<EditText>(Resource.Id.editTextPasswordActual);
            _etPasswordNueva = FindViewById<EditText>(Resource.Id.editTextPasswordNueva);
            _etPasswordConfirmar = FindViewById<EditText>(Resource.Id.editTextPasswordConfirmar);
            _btnGuardar = FindViewById<Button>(Resource.Id.buttonGuardarContrasena);

            _btnGuardar.Click += ButtonGuardar_Click;
        }

        private bool ValidarInputs()
        {
            string obligatorio = GetString(Resource.String.error_campo_obligatorio);
            // The current password is only checked for presence; whether it is correct is left to
            // the server call.
            _etPasswordActual.Error = string.IsNullOrEmpty(_etPasswordActual.Text) ? obligatorio : null;
            _etPasswordNueva.Error = string.IsNullOrEmpty(_etPasswordNueva.Text) ? obligatorio
                : ValidatorHelper.IsValidPassword(_etPasswordNueva.Text) ? null : GetString(Resource.String.error_formato_password);
            // The confirmation is compared only when the new password passed its own checks, so a
            // weak new password shows one error and not two. The comparison is exact and
            // case-sensitive.
            _etPasswordConfirmar.Error = _etPasswordNueva.Error == null && _etPasswordConfirmar.Text != _etPasswordNueva.Text
                ? GetString(Resource.String.error_password_inigual) : null;

            // The first field in error, in form order, takes focus; true means all three are
            // clear.
            View viewOrigin = _etPasswordActual.Error != null ? _etPasswordActual : _etPasswordNueva.Error != null ? _etPasswordNueva
                : _etPasswordConfirmar.Error != null ? _etPasswordConfirmar : null;
            viewOrigin?.RequestFocus();
            return viewOrigin == null;
        }
        #endregion

        #region EventHandlers
        private async void Instance_OnActualizarPasswordFinished(object sender, ActualizarPasswordEventArgs e)
        {
            StopLoading(true);

            if (e.Success)
            {
                // Credentials are stored from the event arguments, so the stored password is
                // whatever the view model reports back.
                await SecureStorageHelper.SetCredentialsAsync(e.Username, e.Password);
                // A toast is used rather than a dialog because the screen closes immediately
                // after.
                SendToast(e.Message);
                Finish();
            }
            else
            {
                SendMessage(e.Message, null);
            }
        }
        #endregion
    }
}
