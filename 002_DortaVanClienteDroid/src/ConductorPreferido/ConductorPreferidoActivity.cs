/*
 * Shows the client's saved preferred drivers in a list. The user can delete a driver, or add one
 * by scanning a QR code or through a separate search screen. GrabViews finds the views, binds the
 * adapter to the view model's shared conductorPreferido collection, and requests the list. The
 * view model reports load, insert and delete results through three events, which the screen
 * subscribes to in OnResume and drops in OnPause. The loading indicator is started before each
 * request and stopped in the matching handler, so any new request path needs one of those handlers
 * or its own StopLoading call.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.FloatingActionButton;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.Home.Scanner;
using DortaVanCliente.Droid.Util;
using System;
using System.Linq;
using System.Text;

namespace DortaVanCliente.Droid.ConductorPreferido
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConductorPreferidoActivity : BaseActivity
    {
        TextView _emptyRecyclerView;
        FloatingActionButton _fabMain;
        FloatingActionButton _fabQR;
        FloatingActionButton _fabUser;
        View _bgFabMenu;
        /// <summary>
        /// Static, so every instance of this screen and the nested FabAnimatorListener read the
        /// same flag. The listener checks it when an animation ends, not when the animation starts.
        /// </summary>
        static bool isFabOpen;

        /// <summary>
        /// Created in GrabViews during OnCreate; OnResume and OnDestroy both use it, so both rely
        /// on OnCreate having run first.
        /// </summary>
        ConductorPreferidoAdapter _adapter;

        protected override int LayoutResource => Resource.Layout.conductor_preferido_layout;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.progressbarLayout);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Because the flag is static, a value left by an earlier instance of this screen is
            // reset to closed here.
            isFabOpen = false;

            // Shows the indicator before GrabViews issues the first list request; the load handler
            // hides it when the list arrives.
            StartLoading();
            // GrabViews is async void, so OnCreate returns once the request is started and the
            // result arrives through the load event.
            GrabViews();
        }

        protected override void OnPause()
        {
            base.OnPause();

            // While paused, the shared singleton's events no longer reach this screen, and the
            // singleton no longer holds delegates that point at it.
            ConductorViewModel.Instance.OnFinishLoadingConductoresPreferidos -= Instance_OnFinishLoadingConductoresPreferidos;
            ConductorViewModel.Instance.OnFinishInsertingConductoresPreferidos -= Instance_OnFinishInsertingConductoresPreferidos;
            ConductorViewModel.Instance.OnFinishDeletingConductoresPreferidos -= Instance_OnFinishDeletingConductoresPreferidos;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Detaches the adapter from the shared collection, which stays alive after this screen
            // is gone.
            _adapter.Release();
        }

        protected override void OnResume()
        {
            base.OnResume();

            SupportActionBar.Title = GetString(Resource.String.title_conductores_preferidos);

            ConductorViewModel.Instance.OnFinishLoadingConductoresPreferidos += Instance_OnFinishLoadingConductoresPreferidos;
            ConductorViewModel.Instance.OnFinishInsertingConductoresPreferidos += Instance_OnFinishInsertingConductoresPreferidos;
            ConductorViewModel.Instance.OnFinishDeletingConductoresPreferidos += Instance_OnFinishDeletingConductoresPreferidos;

            // Rebinds every row from the shared collection each time the screen comes back to the
            // front.
            _adapter.NotifyDataSetChanged();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The action bar's up button behaves like back and returns true as handled; any
                // other item goes to the base class.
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

            // The scanned text must be a URI whose "chofer" query parameter holds Base64 text.
            if (requestCode == ScannerConductorSeguridadActivity.ScannerRequest &&
                resultCode == Result.Ok &&
                !string.IsNullOrEmpty(data.Extras.GetString("contentQR")))
            {
                // The scanner must return an Intent with extras for this request code, because the
                // check above reads data.Extras directly. For example, a text ending in
                // chofer=QUJD gives driver "QUJD", which FromBase64String turns into the bytes 65,
                // 66, 67, read as ASCII "ABC".
                Android.Net.Uri uri = Android.Net.Uri.Parse(data.Extras.GetString("contentQR"));
                string driver = uri.GetQueryParameter("chofer");

                // An empty or absent parameter gets the same message as bad Base64, but the
                // indicator is not touched because none was started on this path.
                if (!string.IsNullOrEmpty(driver))
                {
                    StartLoading();

                    // The decoded bytes are read as ASCII before being sent to the view model. Text
                    // that is not valid Base64 holds no driver.
                    try
                    {
                        byte[] data_ = Convert.FromBase64String(driver);
                        string decodedString = Encoding.ASCII.GetString(data_);

                        // The result arrives in Instance_OnFinishInsertingConductoresPreferidos,
                        // which stops the indicator and reloads the list on success.
                        ConductorViewModel.Instance.ClienteAgregarConductorPreferido(decodedString);
                    }
                    catch (FormatException)
                    {
                        // No request was sent, so the insert handler will never stop the indicator
                        // started above; it has to be stopped here.
                        StopLoading(true);
                        SendToast("El codigo QR no contiene informacion del conductor");
                    }
                }
                else
                {
                    SendToast("El codigo QR no contiene informacion del conductor");
                }
            }
            // A result of Ok from the search screen means it has already saved the driver, so only
            // a reload is needed here.
            if (requestCode == AgregarConductorPreferidoActivity.InsertConductorRequest &&
                resultCode == Result.Ok)
            {
                SendToast("Se ha guardado el conductor preferido");
                // Started here so that the load handler has an indicator to stop when the reloaded
                // list arrives.
                StartLoading();
                ConductorViewModel.Instance.ClienteObtenerConductorPreferido();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // 668 is the request code that fabQR_Clicked passes to RequestPermissions; results for
            // other codes are ignored here.
            if (requestCode == 668)
            {
                // One granted permission is enough to open the scanner, even if other permissions
                // in the requested set were denied.
                if (grantResults.Any(c => c == Permission.Granted))
                {
                    CloseFabMenu();

                    // This is the same launch as in fabQR_Clicked; the scanned text comes back to
                    // OnActivityResult under ScannerRequest.
                    var intent = new Intent(this, typeof(ScannerConductorSeguridadActivity));
                    intent.PutExtra("requestFrom", ScannerConductorSeguridadActivity.RequestFromPreferido);
                    StartActivityForResult(intent, ScannerConductorSeguridadActivity.ScannerRequest);
                }
                else
                {
                    SendToast(GetString(Resource.String.label_scan_denied));
                }
            }
        }

        /// <summary>
        /// e.Position indexes the same shared collection the adapter displays, so the record
        /// matches the tapped row. The indicator stays up until the delete handler's reload
        /// finishes, or until it reports a failure.
        /// </summary>
        async void Adapter_EliminarConductorPreferidoClicked(object sender, RecyclerClickEventArgs e)
        {
            StartLoading();

            var conductorPreferido = ConductorViewModel.Instance.conductorPreferido[e.Position];
            await ConductorViewModel.Instance.ClienteEliminarConductorPreferido(conductorPreferido.IdConductorPreferido.ToString());
        }

        private void fabMain_Clicked(object sender, EventArgs e)
        {
            if (isFabOpen)
            {
                CloseFabMenu();
            }
            else
            {
                ShowFabMenu();
            }
        }

        private void fabQR_Clicked(object sender, EventArgs e)
        {
            // If the camera check passes, the scanner opens at once. Otherwise the permission
            // answer comes back to OnRequestPermissionsResult, which opens the scanner only if a
            // permission was granted.
            if (PermissionsHelper.ValidatePermissionsForCamera())
            {
                CloseFabMenu();
                var intent = new Intent(this, typeof(ScannerConductorSeguridadActivity));
                intent.PutExtra("requestFrom", ScannerConductorSeguridadActivity.RequestFromPreferido);
                StartActivityForResult(intent, ScannerConductorSeguridadActivity.ScannerRequest);
            }
            else
            {
                RequestPermissions(PermissionsHelper.PermissionsToRequest.ToArray(), 668);
            }
        }

        private void fabUser_Clicked(object sender, EventArgs e)
        {
            CloseFabMenu();
            // An Ok result from that screen is handled under InsertConductorRequest in
            // OnActivityResult.
            StartActivityForResult(typeof(AgregarConductorPreferidoActivity), AgregarConductorPreferidoActivity.InsertConductorRequest);
        }

        /// <summary>
        /// The dimmed backdrop covers the screen behind the open menu, so tapping anywhere outside
        /// the buttons closes it.
        /// </summary>
        private void bgFabMenu_Clicked(object sender, EventArgs e)
        {
            CloseFabMenu();
        }

        private void ShowFabMenu()
        {
            isFabOpen = true;

            // The views must be visible before they animate. The main button turns 135 degrees,
            // and the QR and user buttons slide up by the standard_105 and standard_55 dimensions.
            _fabQR.Visibility = _fabUser.Visibility = _bgFabMenu.Visibility = ViewStates.Visible;
            _fabMain.Animate().Rotation(135);
            _bgFabMenu.Animate().Alpha(1);
            _fabQR.Animate().TranslationY(-Resources.GetDimension(Resource.Dimension.standard_105)).Rotation(0);
            _fabUser.Animate().TranslationY(-Resources.GetDimension(Resource.Dimension.standard_55)).Rotation(0);
        }

        /// <summary>
        /// Reverses ShowFabMenu's animations. The views are hidden later by FabAnimatorListener,
        /// when the user button's animation ends, so they stay visible while they slide back.
        /// </summary>
        private void CloseFabMenu()
        {
            isFabOpen = false;

            _fabMain.Animate().Rotation(0);
            _bgFabMenu.Animate().Alpha(0);
            _fabQR.Animate().TranslationY(0).Rotation(90);
            _fabUser.Animate().TranslationY(0).Rotation(90)
                .SetListener(new FabAnimatorListener(_bgFabMenu, _fabQR, _fabUser));
        }

        /// <summary>
        /// Hides the given views when an animation ends, but only if the menu is still closed at
        /// that moment. If the menu is reopened before the closing animation finishes, the buttons
        /// stay visible.
        /// </summary>
        class FabAnimatorListener : Java.Lang.Object, Android.Animation.Animator.IAnimatorListener
        {
            Android.Views.View[] viewsToHide;

            public FabAnimatorListener(params Android.Views.View[] viewsToHide)
            {
                this.viewsToHide = viewsToHide;
            }

            public void OnAnimationCancel(Android.Animation.Animator animation)
            {
            }

            public void OnAnimationEnd(Android.Animation.Animator animation)
            {
                // isFabOpen is static, so this nested class can read it without holding a
                // reference to the activity.
                if (!isFabOpen)
                {
                    foreach (var view in viewsToHide)
                    {
                        view.Visibility = ViewStates.Gone;
                    }
                }
            }

            public void OnAnimationRepeat(Android.Animation.Animator animation)
            {
            }

            public void OnAnimationStart(Android.Animation.Animator animation)
            {
            }
        }

        /// <summary>
        /// The adapter subscribes to the shared collection in its constructor, so the list is bound
        /// before the request at the end fills that collection.
        /// </summary>
        async void GrabViews()
        {
            _fabMain = FindViewById<FloatingActionButton>(Resource.Id.fab_main);
            _fabUser = FindViewById<FloatingActionButton>(Resource.Id.fab_user);
            _fabQR = FindViewById<FloatingActionButton>(Resource.Id.fab_qr);

            _bgFabMenu = FindViewById<View>(Resource.Id.bg_fab_menu);
            _emptyRecyclerView = FindViewById<TextView>(Resource.Id.empty_recyclerview);
            RecyclerView recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerViewConductorPreferido);

            _adapter = new ConductorPreferidoAdapter(this, ConductorViewModel.Instance.conductorPreferido);

            // This tells RecyclerView that content changes do not change its own size, so it can
            // skip relaying out itself when items change.
            recyclerView.HasFixedSize = true;
            recyclerView.SetAdapter(_adapter);
            // Button1Click is raised when a row's delete icon is tapped, through the view holder's
            // callback.
            _adapter.Button1Click += Adapter_EliminarConductorPreferidoClicked;

            _fabMain.Click += fabMain_Clicked;
            _fabUser.Click += fabUser_Clicked;
            _fabQR.Click += fabQR_Clicked;
            _bgFabMenu.Click += bgFabMenu_Clicked;

            await ConductorViewModel.Instance.ClienteObtenerConductorPreferido();
        }

        private void Instance_OnFinishLoadingConductoresPreferidos(object sender, DortaVan.PCL.Helpers.BaseListEventArgs e)
        {
            StopLoading();

            // For example, with zero drivers the empty-list text is shown; with one or more it is
            // removed from the layout.
            _emptyRecyclerView.Visibility = ConductorViewModel.Instance.conductorPreferido.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// The indicator is stopped before the reload, so on success the list refreshes without an
        /// indicator. On failure only the message is shown.
        /// </summary>
        private async void Instance_OnFinishInsertingConductoresPreferidos(object sender, DortaVan.PCL.Helpers.BaseEventArgs e)
        {
            StopLoading();

            if (e.Success)
            {
                await ConductorViewModel.Instance.ClienteObtenerConductorPreferido();
            }
            else
            {
                SendToast("Ha ocurrido un problema al guardar su conductor preferido.");
            }
        }

        /// <summary>
        /// On success, the indicator started in Adapter_EliminarConductorPreferidoClicked stays up
        /// through the reload and is stopped by the load handler; on failure it is stopped here.
        /// </summary>
        private async void Instance_OnFinishDeletingConductoresPreferidos(object sender, DortaVan.PCL.Helpers.BaseEventArgs e)
        {

            if (e.Success)
            {
                await ConductorViewModel.Instance.ClienteObtenerConductorPreferido();
            }
            else
            {
                StopLoading();
                SendToast("Hubo un problema al eliminar el conductor");
            }
        }

    }
}
