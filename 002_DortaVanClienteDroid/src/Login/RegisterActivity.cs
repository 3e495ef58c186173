/*
 * Runs a customer sign-up screen in two stages: a form for name, both surnames, phone, email,
 * password and an optional photo, then a panel for a 4-digit code. Continue validates the form and
 * asks the AuthViewModel singleton for a code. When that request reports success with a positive
 * code, the form is hidden and the code panel is shown. Send joins the four digits, compares them
 * with the code the view model holds, then builds a Profile and registers it. View-model events
 * are subscribed in OnResume and removed in OnPause, so results raised while the screen is paused
 * are not handled here.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using Java.IO;
using DortaVan.PCL.EventArgs;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Auth;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.Home;
using DortaVanCliente.Droid.Soporte;
using DortaVanCliente.Droid.Util;
using System;

namespace DortaVanCliente.Droid.Login
{
    /// <summary>
    /// The screen is locked to portrait, and SingleTop makes a launch aimed at an instance already
    /// on top reuse it instead of stacking a copy.
    /// </summary>
    [Activity(Label = "",
        ScreenOrientation = ScreenOrientation.Portrait,
        LaunchMode = LaunchMode.SingleTop)]
    public class RegisterActivity : BaseActivity
    {
        #region Constants
        public const int LoginRequest = 4633;
        /// <summary>
        /// These request codes are matched in OnActivityResult to tell a camera result from a
        /// gallery result, so the two must stay distinct.
        /// </summary>
        public const int CameraRequest = 11;
        public const int GalleryRequest = 12;
        #endregion
        #region Properties
        protected override int LayoutResource => Resource.Layout.activity_register;

        /// <summary>
        /// The lookup runs on every access instead of being cached in a field.
        /// </summary>
        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.frame_loading);
        private TextView _tvCodigoSeguridad;
        private EditText _etNombre;
        private EditText _etEmail;
        private EditText _etConfirmEmail;
        private EditText _etApellidoPaterno;        
        private EditText _etApellidoMaterno;        
        private EditText _etTelefono;
        private EditText _etPassword;
        private EditText _etConfirmPassword;
        private EditText _etCodigoSeguridad1;
        private EditText _etCodigoSeguridad2;
        private EditText _etCodigoSeguridad3;
        private EditText _etCodigoSeguridad4;
        private ImageViewAsync _ivFotoUsuario;        
        private ImageView _ivCamera;        
        private ImageView _ivGallery;        
        private Button _btnContinue;        
        private Button _btnRegisterFB;        
        private Button _btnTermAndCondition;
        private Button _btnEnviarCodigo;
        private Button _btnReenviarCodigo;
        private LinearLayout _llFormulario;
        private LinearLayout _llCodigoSeguridad;

        /// <summary>
        /// The temp file the camera app writes into. InitCameraIntent sets it, and a successful
        /// CameraRequest result reads its path.
        /// </summary>
        private Java.IO.File _javaPictureFile;
        /// <summary>
        /// Holds the resolved gallery path. It is cleared to empty when either picker is cancelled,
        /// and a camera success does not set it.
        /// </summary>
        private string _profilePictureToLoad;
        /// <summary>
        /// The decoded, rotated photo that is encoded to base64 at registration; null means no
        /// photo is sent.
        /// </summary>
        private Bitmap _profilePictureAsBitmap;

        private string lastChar = " ";
        private int codigoSeguridad = -1;
        #endregion

        #region Override
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // FindViewById only finds views in content that is already set, so GrabViews stays
            // after base.OnCreate. It also attaches the view handlers once per creation.
            GrabViews();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // AuthViewModel.Instance is shared and outlives this screen, so each handler added in
            // OnResume is removed here. Otherwise events would reach a paused or destroyed
            // activity and keep it referenced.
            AuthViewModel.Instance.OnRegistrarClienteFinished -= Instance_OnRegistrarClienteFinished;
            AuthViewModel.Instance.OnIniciarSesionFinished -= Instance_OnIniciarSesionFinished;
            AuthViewModel.Instance.OnValidarCodigoSeguridadFinished -= Instance_OnValidarCodigoSeguridadFinished;
            AuthViewModel.Instance.OnObtenerCodigoSeguridadFinished -= Instance_OnObtenerCodigoSeguridadFinished;
            AuthViewModel.Instance.OnReenviarCodigoSeguridadFinished -= Instance_OnReenviarCodigoSeguridadFinished;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Paired one-for-one with the removals in OnPause, so each resume leaves exactly one
            // subscription per event.
            AuthViewModel.Instance.OnRegistrarClienteFinished += Instance_OnRegistrarClienteFinished;
            AuthViewModel.Instance.OnIniciarSesionFinished += Instance_OnIniciarSesionFinished;
            AuthViewModel.Instance.OnValidarCodigoSeguridadFinished += Instance_OnValidarCodigoSeguridadFinished;
            AuthViewModel.Instance.OnObtenerCodigoSeguridadFinished += Instance_OnObtenerCodigoSeguridadFinished;
            AuthViewModel.Instance.OnReenviarCodigoSeguridadFinished += Instance_OnReenviarCodigoSeguridadFinished;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar up arrow behaves the same as the back button.
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    break;
                default:
                    return base.OnOptionsItemSelected(item);
            }
            return true;
        }

        /// <summary>
        /// Dispatches on the request code; codes other than CameraRequest and GalleryRequest fall
        /// through and do nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent resultData)
        {
            base.OnActivityResult(requestCode, resultCode, resultData);

            try
            {
                switch (requestCode)
                {
                    case CameraRequest: // Respuesta de la camara
                        if (resultCode == Result.Ok)
                        {
                            // The camera wrote the image into the file passed as ExtraOutput, so
                            // resultData is not read and the path comes from _javaPictureFile.
                            ChangeImageViewAsync(_javaPictureFile.AbsolutePath);
                        }
                        else
                        {
                            // Cancelling leaves _profilePictureAsBitmap as it is, so a photo
                            // chosen earlier still goes with the registration.
                            _profilePictureToLoad = string.Empty;
                        }
                        break;
                    case GalleryRequest:
                        if (resultCode == Result.Ok && resultData.Data != null)
                        {
                            // The picker returns a content URI. It is turned into a file path
                            // because both the bitmap decoder and ImageService load by path here.
                            _profilePictureToLoad = ContentResolverHelper.ContentResolverToAbsolute(ContentResolver, resultData.Data);
                            ChangeImageViewAsync(_profilePictureToLoad);
                        }
                        else
                        {
                            _profilePictureToLoad = string.Empty;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // Catches failures outside ChangeImageViewAsync's own catch, for example a null
                // resultData or a path that cannot be resolved.
                SendToast("No se pudo cargar la foto.");
            }
        }
        #endregion   

        #region Events
        private void ImageViewCamera_Click(object sender, EventArgs e)
        {
            // Without the needed permissions, the camera is not opened in this call. The
            // permission list is requested with code 668 instead.
            if (PermissionsHelper.ValidatePermissionsForCamera())
            {
                InitCameraIntent();
            }
            else
            {
                RequestPermissions(PermissionsHelper.PermissionsToRequest.ToArray(), 668);
            }
        }

        private void ImageViewGallery_Click(object sender, EventArgs e)
        {
            if (PermissionsHelper.ValidatePermissionsForStorageRw())
            {
                InitGalleryIntent();
            }
            else
            {
                // Code 667 marks this as the gallery permission request, as 668 marks the camera
                // one.
                RequestPermissions(PermissionsHelper.PermissionsToRequest.ToArray(), 667);
            }
        }

        /// <summary>
        /// Loading is shown before validation, so a failed validation must stop it. On success the
        /// spinner stays up until OnObtenerCodigoSeguridadFinished stops it.
        /// </summary>
        private async void ButtonContinue_Click(object sender, EventArgs e)
        {
            StartLoading();

            if (!ValidarInputs())
            {                
                StopLoading(true);
                return;
            }

            // The phone and email are sent exactly as typed. The code the view model keeps after
            // this call is what ButtonEnviarCodigo_Click compares against.
            await AuthViewModel.Instance.ClienteObtenerCodigoSeguridadRegistro(_etTelefono.Text, _etEmail.Text);
        }

        /// <summary>
        /// The code is checked on the device against AuthViewModel.Instance.codigoSeguridad before
        /// any registration call is made.
        /// </summary>
        private async void ButtonEnviarCodigo_Click(object sender, EventArgs e)
        {
            if (!ValidarInputCodigoSeguridad())
            {
                StopLoading(true);
                return;
            }
            
            // The four single-character boxes are joined in order, so boxes holding "4", "0", "7",
            // "1" give "4071".
            string _userCodigoSeguridad = _etCodigoSeguridad1.Text + _etCodigoSeguridad2.Text + _etCodigoSeguridad3.Text + _etCodigoSeguridad4.Text;
                        
            // An exact string comparison: a held code of 4071 matches the text "4071". Any other
            // text goes to the mismatch toast.
            if (_userCodigoSeguridad.Equals(AuthViewModel.Instance.codigoSeguridad.ToString())) {

                StartLoading();
                
                // Every field comes from the form validated in ButtonContinue_Click. byteFoto
                // stays null when no photo bitmap exists.
                Profile profile = new Profile
                {
                    nombre = _etNombre.Text,
                    paterno = _etApellidoPaterno.Text,
                    materno = _etApellidoMaterno.Text,
                    telefono = _etTelefono.Text,
                    correo = _etEmail.Text,
                    password = _etPassword.Text,
                    byteFoto = _profilePictureAsBitmap == null ? null : BitmapHelper.LoadBitmapToBase64(_profilePictureAsBitmap)
                };

                // The typed code travels with the profile. The outcome arrives through
                // Instance_OnRegistrarClienteFinished, which stops the loading indicator.
                await AuthViewModel.Instance.ClienteRegistrarUsuario(profile, _userCodigoSeguridad);
            } else 
            {                                
                // On a mismatch no request is sent and no loading indicator was started.
                SendToast("los codigos no coinciden");
            }
        }

        /// <summary>
        /// The phone and email are read again from the hidden form fields. The handler for this
        /// event stops the loading indicator.
        /// </summary>
        private async void ButtonReenviarCodigo_Click(object sender, EventArgs e)
        {
            StartLoading();            
            await AuthViewModel.Instance.ClienteReenviarCodigoSeguridadRegistro(_etTelefono.Text, _etEmail.Text);
        }
        
        private void ButtonRegiserFB_Click(object sender, EventArgs e)
        {
        }

        private void ButtonTermAndCondition_Click(object sender, EventArgs e)
        {
            StartActivity(typeof(TerminosCondicionesActivity));
        }

        /// <summary>
        /// Advances focus once the box holds exactly one digit. "^[0-9]$" fails on empty text, so
        /// deleting a digit leaves focus where it is. Typing "7" in box 1 moves the cursor to box
        /// 2.
        /// </summary>
        private void TextViewCodigo1_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(_etCodigoSeguridad1.Text, "^[0-9]$")) 
            {
                _etCodigoSeguridad2.RequestFocus();
            }
        }

        private void TextViewCodigo2_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(_etCodigoSeguridad2.Text, "^[0-9]$"))
            {
                _etCodigoSeguridad3.RequestFocus();
            }
        }

        private void TextViewCodigo3_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(_etCodigoSeguridad3.Text, "^[0-9]$"))
            {
                _etCodigoSeguridad4.RequestFocus();
            }
        }

        private void TextViewCodigo4_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // The last box has no box after it, so a valid digit hides the soft keyboard instead
            // of moving focus.
            if (System.Text.RegularExpressions.Regex.IsMatch(_etCodigoSeguridad4.Text, "^[0-9]$"))
            {
                InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                inputMethodManager.HideSoftInputFromWindow(_etCodigoSeguridad4.WindowToken, HideSoftInputFlags.None);                
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Looks up every view by resource id, then attaches the view event handlers. Any id
        /// missing from the layout gives null and fails at the subscription lines below.
        /// </summary>
        private void GrabViews() 
        {
            _tvCodigoSeguridad = FindViewById<TextView>(Resource.Id.textViewInstruccionCodigoSeguridad);
            _etNombre = FindViewById<EditText>(Resource.Id.textViewNombre);            
            _etApellidoPaterno = FindViewById<EditText>(Resource.Id.textViewApellidoPaterno);            
            _etApellidoMaterno = FindViewById<EditText>(Resource.Id.textViewApellidoMaterno);            
            _etTelefono = FindViewById<EditText>(Resource.Id.textViewPhone);            
            _etEmail = FindViewById<EditText>(Resource.Id.textViewEmail);            
            _etConfirmEmail = FindViewById<EditText>(Resource.Id.textViewEmail1);            
            _etPassword = FindViewById<EditText>(Resource.Id.textViewPassword);            
            _etConfirmPassword = FindViewById<EditText>(Resource.Id.textViewPassword1);
            _etCodigoSeguridad1 = FindViewById<EditText>(Resource.Id.textViewCodigo1);
            _etCodigoSeguridad2 = FindViewById<EditText>(Resource.Id.textViewCodigo2);
            _etCodigoSeguridad3 = FindViewById<EditText>(Resource.Id.textViewCodigo3);
            _etCodigoSeguridad4 = FindViewById<EditText>(Resource.Id.textViewCodigo4);
            _ivFotoUsuario = FindViewById<ImageViewAsync>(Resource.Id.imageViewFotoUsuario);            
            _ivCamera = FindViewById<ImageView>(Resource.Id.imageViewCamera);            
            _ivGallery = FindViewById<ImageView>(Resource.Id.imageViewGallery);            
            _btnContinue = FindViewById<Button>(Resource.Id.buttonContinue);            
            _btnRegisterFB = FindViewById<Button>(Resource.Id.textViewRegisterFB);            
            _btnTermAndCondition = FindViewById<Button>(Resource.Id.textViewTermAndConditions);
            _btnEnviarCodigo = FindViewById<Button>(Resource.Id.buttonEnviar);
            _btnReenviarCodigo = FindViewById<Button>(Resource.Id.buttonReenviarCodigo);
            _llFormulario = FindViewById<LinearLayout>(Resource.Id.linearlayoutFormulario);
            _llCodigoSeguridad = FindViewById<LinearLayout>(Resource.Id.linearlayoutCodigoSeguridad);
            

            // These handlers are added once per OnCreate and never removed, unlike the view-model
            // events, which follow the resume and pause cycle.
            _etCodigoSeguridad1.AfterTextChanged += TextViewCodigo1_AfterTextChanged;
            _etCodigoSeguridad2.AfterTextChanged += TextViewCodigo2_AfterTextChanged;
            _etCodigoSeguridad3.AfterTextChanged += TextViewCodigo3_AfterTextChanged;
            _etCodigoSeguridad4.AfterTextChanged += TextViewCodigo4_AfterTextChanged;
            _ivCamera.Click += ImageViewCamera_Click;
            _ivGallery.Click += ImageViewGallery_Click;
            _btnContinue.Click += ButtonContinue_Click;
            _btnEnviarCodigo.Click += ButtonEnviarCodigo_Click;
            _btnReenviarCodigo.Click += ButtonReenviarCodigo_Click;
            _btnTermAndCondition.Click += ButtonTermAndCondition_Click;
        }
        /// <summary>
        /// Checks every field without stopping at the first failure, so every error is shown at
        /// once. Each passing field has its Error cleared, which removes messages left by an
        /// earlier attempt.
        /// </summary>
        private bool ValidarInputs()
        {
            bool isOk = true;
            View viewOrigin = null;
            string msg = "";

            #region Nombre
            if (string.IsNullOrEmpty(_etNombre.Text)) // Required
            {
                _etNombre.Error = GetString(Resource.String.required_field);
                isOk = false;
                // The null-coalescing assignment keeps the first failing view. If the name is
                // valid but both phone and email fail, focus later goes to the phone field.
                viewOrigin = viewOrigin ?? _etNombre;
            }
            else if (!ValidatorHelper.IsValidName(_etNombre.Text))
            {
                _etNombre.Error = GetString(Resource.String.valid_name);
                isOk = false;
                viewOrigin = viewOrigin ?? _etNombre;
            }
            else
            {
                _etNombre.Error = null;
            }
            #endregion

            #region Apellido Paterno
            if (string.IsNullOrEmpty(_etApellidoPaterno.Text)) // Required
            {
                _etApellidoPaterno.Error = GetString(Resource.String.required_field);
                isOk = false;
                viewOrigin = viewOrigin ?? _etApellidoPaterno;
            }
            else if (!ValidatorHelper.IsValidName(_etApellidoPaterno.Text))
            {
                _etApellidoPaterno.Error = GetString(Resource.String.valid_name);
                isOk = false;
                viewOrigin = viewOrigin ?? _etApellidoPaterno;
            }
            else
            {
                _etApellidoPaterno.Error = null;
            }
            #endregion

            #region Apellido Materno
            if (string.IsNullOrEmpty(_etApellidoMaterno.Text)) // Required
            {
                _etApellidoMaterno.Error = GetString(Resource.String.required_field);
                isOk = false;
                viewOrigin = viewOrigin ?? _etApellidoMaterno;
            }
            else if (!ValidatorHelper.IsValidName(_etApellidoMaterno.Text))
            {
                _etApellidoMaterno.Error = GetString(Resource.String.valid_name);
                isOk = false;
                viewOrigin = viewOrigin ?? _etApellidoMaterno;
            }
            else
            {
                _etApellidoMaterno.Error = null;
            }
            #endregion

            #region Telefono
            if (string.IsNullOrEmpty(_etTelefono.Text)) // Required
            {
                _etTelefono.Error = GetString(Resource.String.required_field);
                isOk = false;
                viewOrigin = viewOrigin ?? _etTelefono;
            }
            else if (!ValidatorHelper.IsValidPhone(_etTelefono.Text))
            {
                _etTelefono.Error = GetString(Resource.String.valid_phone);
                isOk = false;
                viewOrigin = viewOrigin ?? _etTelefono;
            }
            else
            {
                _etTelefono.Error = null;
            }
            #endregion

            #region Email
            if (string.IsNullOrEmpty(_etEmail.Text))
            {
                _etEmail.Error = GetString(Resource.String.required_field);
                isOk = false;
                viewOrigin = viewOrigin ?? _etEmail;
            }
            else if (!ValidatorHelper.IsValidEmail(_etEmail.Text))
            {
                _etEmail.Error = GetString(Resource.String.valid_email);
                isOk = false;
                viewOrigin = viewOrigin ?? _etEmail;
            }
            else
            {
                _etEmail.Error = null;

                // The email confirmation is compared only once the email itself is valid. With an
                // empty or malformed email, the confirm field keeps whatever error it had.
                if (!_etEmail.Text.Equals(_etConfirmEmail.Text))
                {
                    _etConfirmEmail.Error = GetString(Resource.String.coincide_email);
                    isOk = false;
                    viewOrigin = viewOrigin ?? _etConfirmEmail;
                }
                else
                {
                    _etConfirmEmail.Error = null;
                }
            }
            #endregion

            #region Password
            if (string.IsNullOrEmpty(_etPassword.Text))
            {
                _etPassword.Error = GetString(Resource.String.required_field);
                isOk = false;
                viewOrigin = viewOrigin ?? _etPassword;
            }
            else if (!ValidatorHelper.IsValidPassword(_etPassword.Text)) 
            {
                _etPassword.Error = GetString(Resource.String.valid_password);
                isOk = false;
                viewOrigin = viewOrigin ?? _etPassword;
            }
            else
            {
                _etPassword.Error = null;

                // Equals here is an exact, case-sensitive match. As with email, the confirmation
                // is only checked when the password passes IsValidPassword.
                if (!_etPassword.Text.Equals(_etConfirmPassword.Text)) 
                {
                    _etConfirmPassword.Error = GetString(Resource.String.coincide_password);
                    isOk = false;
                    viewOrigin = viewOrigin ?? _etConfirmPassword;
                }
                else
                {
                    _etConfirmPassword.Error = null;
                }
            }
            #endregion

            // Moves the cursor to the first failing field in form order, name through password
            // confirmation; nothing happens when all pass.
            viewOrigin?.RequestFocus();
            return isOk;
        }
        /// <summary>
        /// Checks only that each of the four boxes is non-empty. Whether the digits are right is
        /// settled by the comparison in ButtonEnviarCodigo_Click.
        /// </summary>
        private bool ValidarInputCodigoSeguridad()
        {
            bool isOk = true;
            View viewOrigin = null;

            #region Codigo Seguridad 1
            if (string.IsNullOrEmpty(_etCodigoSeguridad1.Text)) // Required
            {
                _etCodigoSeguridad1.Error = GetString(Resource.String.required_field);
                isOk = false;
                viewOrigin = viewOrigin ?? _etCodigoSeguridad1;
            }            
            #endregion

            #region Codigo Seguridad 2
            if (string.IsNullOrEmpty(_etCodigoSeguridad2.Text)) // Required
            {
                _etCodigoSeguridad2.Error = GetString(Resource.String.required_field);
                isOk = false;
                viewOrigin = viewOrigin ?? _etCodigoSeguridad2;
            }            
            #endregion

            #region Codigo Seguridad 3
            if (string.IsNullOrEmpty(_etCodigoSeguridad3.Text)) // Required
            {
                _etCodigoSeguridad3.Error = GetString(Resource.String.required_field);
                isOk = false;
                viewOrigin = viewOrigin ?? _etCodigoSeguridad3;
            }
            #endregion

            #region Codigo Seguridad 4
            if (string.IsNullOrEmpty(_etCodigoSeguridad4.Text)) // Required
            {
                _etCodigoSeguridad4.Error = GetString(Resource.String.required_field);
                isOk = false;
                viewOrigin = viewOrigin ?? _etCodigoSeguridad4;
            }
            #endregion
            viewOrigin?.RequestFocus();
            return isOk;
        }
        private void InitCameraIntent()
        {
            // CreateTempFile gives a unique name with this prefix and suffix inside the app's
            // external DCIM folder.
            _javaPictureFile = Java.IO.File.CreateTempFile("profile_picture_", ".jpg", GetExternalFilesDir(Android.OS.Environment.DirectoryDcim));

            Intent intent = new Intent(MediaStore.ActionImageCapture);
            // The camera app receives a URI for the file rather than a raw path. The grant flags
            // let it write the image there and read it back.
            intent.PutExtra(MediaStore.ExtraOutput, _javaPictureFile.AbsoluteToContent());
            intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);

            // StartActivityForResult throws when no activity handles the intent, so the query
            // guards against that. With no match, only a console line is written.
            var availableActivities = PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);

            if (availableActivities != null && availableActivities.Count > 0)
            {
                StartActivityForResult(intent, CameraRequest);
            }
            else
            {
                System.Console.WriteLine("No picture apps");
            }
        }

        /// <summary>
        /// GET_CONTENT filtered to image types, wrapped in a chooser. The result comes back as a
        /// content URI in resultData.Data.
        /// </summary>
        private void InitGalleryIntent()
        {
            Intent intent = new Intent();
            intent.SetType("image/*");
            intent.SetAction(Intent.ActionGetContent);
            StartActivityForResult(Intent.CreateChooser(intent, "Selecciona la foto de perfil"), GalleryRequest);
        }

        private void ChangeImageViewAsync(string absolutePathToImage)
        {
            try
            {
                // Two separate loads of one file. The upload bitmap is decoded with the 800
                // argument and rotated from the file's EXIF data, while the preview is loaded on
                // its own by ImageService.
                _profilePictureAsBitmap = BitmapHelper.RotateImageBasedOnExif(BitmapHelper.DecodeAndResize(absolutePathToImage, 800), absolutePathToImage);

                // The preview is downsampled to 100 dip and cropped to a circle. It does not
                // depend on _profilePictureAsBitmap.
                ImageService.Instance.LoadFile(absolutePathToImage)
                    .DownSampleInDip(100)
                    .Transform(new CircleTransformation())
                    .Into(_ivFotoUsuario);
            }
            catch (Exception e)
            {
                // On any failure the bitmap is dropped, so the registration is sent without a
                // photo.
                _profilePictureAsBitmap = null;
            }
        }

        private void StartEnterAppIntent()
        {
            // NewTask with ClearTop starts the home screen and clears activities above an existing
            // one, and Finish removes this screen from the back stack.
            Intent intent = new Intent(this, typeof(HomeActivity));
            intent.AddFlags(ActivityFlags.NewTask);
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
            Finish();
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Stops the spinner and shows the server message on success or failure alike; this handler
        /// does not navigate.
        /// </summary>
        private void Instance_OnRegistrarClienteFinished(object sender, BaseEventArgs e)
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
        /// Only an active account (Estatus true) enters the app. The login method is saved, and the
        /// credentials are stored after the home screen has been started.
        /// </summary>
        private async void Instance_OnIniciarSesionFinished(object sender, LoginEventArgs e)
        {
            StopLoading(true);

            if (e.Success)
            {
                if (e.Usuario.Estatus)
                { 
                    StartEnterAppIntent();

                    PreferencesHelper.SetSavedLoginMethod(e.Method);
                    await SecureStorageHelper.SetCredentialsAsync(e.Username, e.Password);

                    SetResult(Result.Ok);
                    Finish();
                }
                else
                {
                    // An inactive account stays on this screen with only this toast.
                    SendToast("El usuario esta bloqueado, favor de comunicarse con el administrador para aclarar dudas.");
                }
            }
            else
            {
                // Login failures go through SendMessage rather than a toast.
                SendMessage(e.Message, null);
            }
        }
        
        /// <summary>
        /// Only failures are reported; success just stops the loading indicator.
        /// </summary>
        private void Instance_OnValidarCodigoSeguridadFinished(object sender, BaseEventArgs e)
        {
            StopLoading(true);
            if (!e.Success)
            {
                SendToast(e.Message);
            }
        }
        private void Instance_OnObtenerCodigoSeguridadFinished(object sender, BaseEventArgs e)
        {
            StopLoading(true);

            if (e.Success)
            {
                // Switching to the code panel needs both success and a code above zero. A
                // successful reply that leaves the code at 0 stops the spinner and shows nothing
                // else.
                if (AuthViewModel.Instance.codigoSeguridad > 0) {
                    // The instruction echoes the phone exactly as typed, so the user can see where
                    // the code was sent.
                    _tvCodigoSeguridad.Text = string.Format("Por favor captura el código de 4 dígitos que enviamos al {0} vía mensaje de texto:", _etTelefono.Text);
                    _llFormulario.Visibility = ViewStates.Gone;
                    _llCodigoSeguridad.Visibility = ViewStates.Visible;
                    SendToast(e.Message);
                }
            }
            else
            {
                SendToast(e.Message);
            }
        }



        /// <summary>
        /// The result only shows a message; both panels stay as they are, and the user types the
        /// new code into the same boxes.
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


        #endregion
    }
}
