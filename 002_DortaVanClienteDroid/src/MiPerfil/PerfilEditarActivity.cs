/*
 * Edits the signed-in client's name, surnames, e-mail, phone and photo. GrabViews fills the form
 * from DortaVanApplication.Instance.Usuario and shows its current photo. Change photo lets the
 * user pick the camera or the gallery; the image comes back in OnActivityResult and is decoded
 * into _profilePictureAsBitmap, which stays set until an upload succeeds. Save validates the
 * fields, builds a Profile and calls the plain update or the photo update, depending on whether a
 * bitmap is pending. Two view-model events report back: the photo event clears the bitmap on
 * success, and the account event copies the saved fields into the shared user and closes the
 * screen once no photo is pending.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using DortaVan.PCL;
using DortaVan.PCL.EventArgs;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.Util;

namespace DortaVanCliente.Droid.MiPerfil
{
    /// <summary>
    /// Edits the signed-in client's name, e-mail, phone and photo; returns Result.Ok once the
    /// application's user carries the saved values.
    /// </summary>
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PerfilEditarActivity : BaseActivity
    {
        #region Constants
        /// <summary>
        /// Request codes matched in OnActivityResult to tell a camera result from a gallery result.
        /// </summary>
        public const int CameraRequest = 11;
        public const int GalleryRequest = 12;
        #endregion

        #region Properties
        protected override int LayoutResource => Resource.Layout.perfil_editar;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.progressBarHolder);

        private ImageViewAsync _ivFotoUsuario;
        private Button _btnCambiarFoto;
        private Button _btnGuardar;
        private EditText _etNombre;
        private EditText _etApellidoPaterno;
        private EditText _etApellidoMaterno;
        private EditText _etEmail;
        private EditText _etTelefono;

        /// <summary>
        /// Temporary file the camera app writes into; it must still be set when the camera result
        /// arrives, because that result is read from this path.
        /// </summary>
        private Java.IO.File _javaPictureFile;
        /// <summary>
        /// Pending resized and rotated photo. When non-null, the next save uploads it; it is
        /// cleared after a failed decode or a successful upload.
        /// </summary>
        private Bitmap _profilePictureAsBitmap;
        #endregion

        #region Override
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ToolbarTitle = GetString(Resource.String.toolbar_title_editar_cuenta);
            GrabViews();
        }

        protected override void OnPause()
        {
            base.OnPause();
            AccountViewModel.Instance.OnActualizarCuentaFinished -= Instance_OnActualizarCuentaFinished;
            AccountViewModel.Instance.OnUploadProfilePictureFinished -= Instance_OnUploadProfilePictureFinished;
        }

        protected override void OnResume()
        {
            base.OnResume();
            AccountViewModel.Instance.OnActualizarCuentaFinished += Instance_OnActualizarCuentaFinished;
            AccountViewModel.Instance.OnUploadProfilePictureFinished += Instance_OnUploadProfilePictureFinished;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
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

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent resultData)
        {
            base.OnActivityResult(requestCode, resultCode, resultData);
            // A cancelled camera or gallery pick leaves the current preview and pending bitmap
            // unchanged.
            if (resultCode != Result.Ok)
                return;

            try
            {
                // The camera result carries no image data; the picture is read from the file
                // passed as ExtraOutput.
                if (requestCode == CameraRequest)
                    ChangeImageViewAsync(_javaPictureFile.AbsolutePath);
                else if (requestCode == GalleryRequest && resultData?.Data != null)
                    ChangeImageViewAsync(ContentResolverHelper.ContentResolverToAbsolute(ContentResolver, resultData.Data));
            }
            catch (Exception)
            {
                // Any exception while resolving the image path ends here and only shows a toast.
                SendToast("No se pudo cargar la foto.");
            }
        }
        #endregion

        #region Events
        private void ButtonCambiarFoto_Click(object sender, EventArgs e)
        {
            // The callback's flag is true for the camera choice and false for the gallery choice.
            SendConfirmation("Selecciona la foto de perfil", GetString(Resource.String.perfil_editar_button_cambiar_foto), "Cámara", "Galería", camera =>
            {
                if (camera && PermissionsHelper.ValidatePermissionsForCamera())
                    InitCameraIntent();
                else if (!camera && PermissionsHelper.ValidatePermissionsForStorageRw())
                    InitGalleryIntent();
                else
                    RequestPermissions(PermissionsHelper.PermissionsToRequest.ToArray(), camera ? 668 : 667);
            });
        }

        private async void ButtonGuardar_Click(object sender, EventArgs e)
        {
            StartLoading();

            if (!ValidarInputs())
            {
                StopLoading(true);
                return;
            }

            // Values are trimmed the same way Validar trimmed them before checking.
            Profile perfil = new Profile
            {
                nombre = _etNombre.Text.Trim(),
                paterno = _etApellidoPaterno.Text.Trim(),
                materno = _etApellidoMaterno.Text.Trim(),
                correo = _etEmail.Text.Trim(),
                telefono = _etTelefono.Text.Trim()
            };

            // With a pending photo, the bitmap is sent as a base64 string together with the
            // profile.
            if (_profilePictureAsBitmap == null)
                await AccountViewModel.Instance.ClienteActualizarPerfil(perfil);
            else
                await AccountViewModel.Instance.ClienteActualizarFotoPerfil(perfil, BitmapHelper.LoadBitmapToBase64(_profilePictureAsBitmap));
        }
        #endregion

        #region Methods
        private void GrabViews()
        {
            _ivFotoUsuario = FindViewById<ImageViewAsync>(Resource.Id.imageViewFotoUsuario);
            _btnCambiarFoto = FindViewById<Button>(Resource.Id.buttonCambiarFoto);
            _btnGuardar = FindViewById<Button>(Resource.Id.buttonGuardarPerfil);
            _etNombre = FindViewById<EditText>(Resource.Id.editTextPerfilNombre);
            _etApellidoPaterno = FindViewById<EditText>(Resource.Id.editTextPerfilPaterno);
            _etApellidoMaterno = FindViewById<EditText>(Resource.Id.editTextPerfilMaterno);
            _etEmail = FindViewById<EditText>(Resource.Id.editTextPerfilCorreo);
            _etTelefono = FindViewById<EditText>(Resource.Id.editTextPerfilTelefono);

            // With no user loaded, every field starts empty and no photo is shown.
            Profile usuario = DortaVanApplication.Instance.Usuario;
            _etNombre.Text = usuario?.nombre ?? "";
            _etApellidoPaterno.Text = usuario?.paterno ?? "";
            _etApellidoMaterno.Text = usuario?.materno ?? "";
            _etEmail.Text = usuario?.correo ?? "";
            _etTelefono.Text = usuario?.telefono ?? "";
            // byteFoto holds either a URL starting with "http" or raw base64 PNG data, which is
            // prefixed into a data URI. Both are downsampled to 100 dip and cut to a circle.
            if (!string.IsNullOrEmpty(usuario?.byteFoto))
            {
                (usuario.byteFoto.StartsWith("http") ? ImageService.Instance.LoadUrl(usuario.byteFoto)
                    : ImageService.Instance.LoadBase64String("data:image/png;base64," + usuario.byteFoto))
                    .DownSampleInDip(100)
                    .Transform(new CircleTransformation())
                    .Into(_ivFotoUsuario);
            }

            _btnCambiarFoto.Click += ButtonCambiarFoto_Click;
            _btnGuardar.Click += ButtonGuardar_Click;
        }

        private bool ValidarInputs()
        {
            Validar(_etNombre, ValidatorHelper.IsValidName, Resource.String.error_formato_solo_texto);
            Validar(_etApellidoPaterno, ValidatorHelper.IsValidName, Resource.String.error_formato_solo_texto);
            // The second surname may stay empty (accounts made through Facebook have none).
            Validar(_etApellidoMaterno, ValidatorHelper.IsValidName, Resource.String.error_formato_solo_texto, false);
            Validar(_etEmail, ValidatorHelper.IsValidEmail, Resource.String.error_formato_email);
            Validar(_etTelefono, ValidatorHelper.IsValidPhone, Resource.String.error_formato_phone);

            // All five fields get their error set first; then the first invalid one in form order
            // takes focus.
            View viewOrigin = new[] { _etNombre, _etApellidoPaterno, _etApellidoMaterno, _etEmail, _etTelefono }.FirstOrDefault(v => v.Error != null);
            viewOrigin?.RequestFocus();
            return viewOrigin == null;
        }

        private void Validar(EditText editText, Func<string, bool> isValid, int formatError, bool required = true)
        {
            // After trimming, empty text gives the required error, or no error when optional;
            // otherwise the check decides. For example, "   " in the second surname passes, but in
            // the first surname it fails.
            string text = editText.Text.Trim();
            editText.Error = text == "" ? (required ? GetString(Resource.String.error_campo_obligatorio) : null)
                : isValid(text) ? null : GetString(formatError);
        }

        private void InitCameraIntent()
        {
            // CreateTempFile adds a unique part to the name, so repeated captures do not reuse the
            // same file in the app's external DCIM folder.
            _javaPictureFile = Java.IO.File.CreateTempFile("profile_picture_", ".jpg", GetExternalFilesDir(Android.OS.Environment.DirectoryDcim));

            Intent intent = new Intent(MediaStore.ActionImageCapture);
            // The camera app receives a content Uri for the file, and the grant flags let it write
            // the picture there.
            intent.PutExtra(MediaStore.ExtraOutput, _javaPictureFile.AbsoluteToContent());
            intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);

            // The camera is started only when some app can handle the capture intent; otherwise
            // the tap does nothing.
            var availableActivities = PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            if (availableActivities != null && availableActivities.Count > 0)
                StartActivityForResult(intent, CameraRequest);
        }

        private void InitGalleryIntent()
        {
            Intent intent = new Intent();
            intent.SetType("image/*");
            intent.SetAction(Intent.ActionGetContent);
            // The chooser lets the user pick which app supplies the image.
            StartActivityForResult(Intent.CreateChooser(intent, "Selecciona la foto de perfil"), GalleryRequest);
        }

        private void ChangeImageViewAsync(string absolutePathToImage)
        {
            try
            {
                // The bitmap is decoded with a size limit of 800 and rotated by its EXIF data, so
                // the upload keeps the orientation the user saw. The preview is loaded separately
                // from the same file.
                _profilePictureAsBitmap = BitmapHelper.RotateImageBasedOnExif(BitmapHelper.DecodeAndResize(absolutePathToImage, 800), absolutePathToImage);

                ImageService.Instance.LoadFile(absolutePathToImage)
                    .DownSampleInDip(100)
                    .Transform(new CircleTransformation())
                    .Into(_ivFotoUsuario);
            }
            catch (Exception)
            {
                // A failed decode leaves no pending bitmap, so the next save sends only the
                // profile fields.
                _profilePictureAsBitmap = null;
            }
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Only a successful upload clears the pending bitmap; the account handler depends on that
        /// to decide whether to close.
        /// </summary>
        private void Instance_OnUploadProfilePictureFinished(object sender, BaseEventArgs e)
        {
            // The profile data is sent right after; a refused photo keeps the screen open.
            if (e.Success)
                _profilePictureAsBitmap = null;
            else
                SendMessage(e.Message, null);
        }

        private async void Instance_OnActualizarCuentaFinished(object sender, ActualizarCuentaEventArgs e)
        {
            // The overlay stops on every outcome of the account update, whether or not a photo is
            // still pending.
            StopLoading(true);

            if (!e.Success)
            {
                SendMessage(e.Message, null);
                return;
            }

            // The shared user object is changed in place, field by field, so other screens holding
            // it see the new values; it must not be null at this point.
            Profile usuario = DortaVanApplication.Instance.Usuario;
            string correoAnterior = usuario.correo;
            usuario.nombre = e.Usuario.nombre;
            usuario.paterno = e.Usuario.paterno;
            usuario.materno = e.Usuario.materno;
            usuario.correo = e.Usuario.correo;
            usuario.telefono = e.Usuario.telefono;

            // The saved sign-in uses the e-mail, so a new e-mail replaces it there too.
            if (correoAnterior != usuario.correo && await SecureStorageHelper.GetUsernameAsync() == correoAnterior)
                await SecureStorageHelper.SetCredentialsAsync(usuario.correo, await SecureStorageHelper.GetPasswordAsync());

            // A bitmap that is still set means the photo has not been accepted, so the screen
            // stays open. Otherwise Result.Ok tells the caller the user was updated.
            if (_profilePictureAsBitmap == null)
            {
                SetResult(Result.Ok);
                Finish();
            }
        }
        #endregion
    }
}
