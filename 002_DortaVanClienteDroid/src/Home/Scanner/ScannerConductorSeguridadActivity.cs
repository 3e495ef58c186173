/*
 * A portrait QR scanner that returns the text of a code it reads to the calling activity. OnCreate
 * places a ZXing scanner fragment with a custom overlay into the layout, OnResume checks camera
 * permission, binds views and starts scanning, and OnPause stops it. A successful read returns an
 * Ok result with the text under the extra "contentQR" and finishes. The toolbar Home item returns
 * Ok with an empty "contentQR".
 */
using System;
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using Google.Android.Material.FloatingActionButton;
using ZXing.Mobile;
using Android.Widget;
using Android.Views;
using DortaVanCliente.Droid.Util;
using DortaVan.PCL.ViewModels;
using DortaVan.PCL.Helpers;
using Android.Net;
using AndroidX.Fragment.App;
using Android.Gms.Maps.Model;
using System.Collections.Generic;
using ZXing;

namespace DortaVanCliente.Droid.Home.Scanner
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ScannerConductorSeguridadActivity : BaseActivity
    {
        #region Widgets class

        private FrameLayout _scannerOverlay;
        private TextView _tvTitle;

        #endregion

        #region Constants

        public const int ScannerRequest = 5127;
        public static string qr_read_default = "vehiculoId=177";
		/// <summary>
		/// Callers pass this as the "requestFrom" extra to get the preferred-driver title in
		/// GrabViews.
		/// </summary>
		public const int RequestFromPreferido = 5412;
		#endregion
		private ZXingScannerFragment _scannerFragment;

        

        protected override int LayoutResource => Resource.Layout.activity_conductor_seguridad;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.progressBarHolder);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The fragment is created here, before the first OnResume, so StartScanning always has
            // a fragment to use.
            AppendScannerFragment();
        }
        protected override void OnPause()
        {
            base.OnPause();
            // Stopping here frees the camera while the activity is in the background. OnResume
            // starts scanning again.
            StopScanning();
        }


        protected override void OnResume()
        {
            base.OnResume();

            // Without camera permission the screen closes and the camera is not opened.
            if (!PermissionsHelper.ValidatePermissionsForCamera())
            {
                this.Finish();
                return;
            }

            GrabViews();
            StartScanning();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Intent result = new Intent();
                    // Leaving with Home still returns Ok, with an empty "contentQR", so the caller
                    // must treat empty text as "no code".
                    result.PutExtra("contentQR", "");
                    this.SetResult(Android.App.Result.Ok, result);
                    OnBackPressed();
                    break;
            }
            return true;
        }

        private void FABFlash_Click(object sender, EventArgs e)
        {
            var buttonFlash = sender as FloatingActionButton;
            if (_scannerFragment == null)
                return;

            _scannerFragment.ToggleTorch();
            buttonFlash.SetImageResource(_scannerFragment.IsTorchOn ? Resource.Drawable.ic_flash_on : Resource.Drawable.ic_flash_off);

        }

        private void ScannerOverlay_Click(object sender, EventArgs e)
        {
            HideOverlay();
        }
        #region WIDGETS AND CONFIGURATION

        /// <summary>
        /// Runs on every resume, so the handler is removed before it is added again. Without the
        /// removal each resume would add another toggle and the torch would switch several times
        /// per tap.
        /// </summary>
        private void GrabViews()
        {
            _tvTitle = FindViewById<TextView>(Resource.Id.tvTitle);
            if (Intent.GetIntExtra("requestFrom", 0) == RequestFromPreferido)
            {
                _tvTitle.Text = GetString(Resource.String.conductor_preferido_qr_view_title);
            }

            var buttonFlash = FindViewById<FloatingActionButton>(Resource.Id.buttonFlashScannerConductorSeguridad);
            buttonFlash.Click -= FABFlash_Click;
            buttonFlash.Click += FABFlash_Click;
        }

        private void AppendScannerFragment()
		{
			View _scannerOverlayView = LayoutInflater.FromContext(this).Inflate(Resource.Layout.overlay_scanner_layout, null);
			_scannerOverlay = _scannerOverlayView.FindViewById<FrameLayout>(Resource.Id.scannerOverlay);

			_scannerFragment = new ZXingScannerFragment
			{
				UseCustomOverlayView = true,
				CustomOverlayView = _scannerOverlayView
			};
			try
			{
				SupportFragmentManager
				.BeginTransaction()
				.Replace(Resource.Id.scanner, _scannerFragment)
				.Commit();
			}
			catch (Exception)
			{
			}

			_scannerOverlay.Click += ScannerOverlay_Click;
		}

        private void StartScanning()
        {
            var options = new MobileBarcodeScanningOptions
            {
                PossibleFormats = new List<BarcodeFormat>
                {
                    BarcodeFormat.QR_CODE,
                },
                DelayBetweenContinuousScans = 3000
            };
            _scannerFragment.StartScanning(OnScanResultReceived, options);
        }

        private void StopScanning()
        {
            _scannerFragment?.StopScanning();
        }

        #endregion

        /// <summary>
        /// UI work is posted with RunOnUiThread, and analysis is paused at once so no second read
        /// arrives while this one is handled. A code with empty text shows a toast, clears the
        /// loading state and resumes analysis.
        /// </summary>
        private void OnScanResultReceived(ZXing.Result code)
        {
            RunOnUiThread(() =>
            {
                HideOverlay();
                StartLoading();
                _scannerFragment.PauseAnalysis();
            }
            );

            if (code != null && !string.IsNullOrEmpty(code.Text))
            {
                Intent result = new Intent();
                result.PutExtra("contentQR", code.Text);
                this.SetResult(Android.App.Result.Ok, result);
				this.Finish();
            }
            else
            {
                RunOnUiThread(() =>
                {
                    SendToast("Scanning Cancelled");
                    StopLoading(true);
                    _scannerFragment.ResumeAnalysis();
                }
               );
            }
        }

        private void HideOverlay()
        {
            _scannerOverlay.Visibility = ViewStates.Gone;
        }
        
    }
}
