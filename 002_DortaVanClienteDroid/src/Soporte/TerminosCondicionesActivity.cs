/*
 * Shows the terms and conditions text fetched through the SoporteViewModel singleton. OnCreate
 * subscribes to its finished event, then grabView finds the text view, starts the loading overlay
 * and requests the text. The handler always ends loading but writes
 * SoporteViewModel.Instance.TerminosCondiciones only on success, so a failure leaves the view as
 * laid out. OnDestroy removes the subscription.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.Util;
using System;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace DortaVanCliente.Droid.Soporte
{
    [Activity(Label = "",   ScreenOrientation = ScreenOrientation.Portrait)]
    public class TerminosCondicionesActivity : BaseActivity
    {
        TextView _tvTerminosCondicionesDesc;

        protected override int LayoutResource => Resource.Layout.activity_terminos_condiciones;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.frameProgressBarHolder);

        protected override int BackButtonIcon => Resource.Drawable.back_arrow_wh;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Attached from creation to destruction, so a result that arrives while paused is
            // still shown.
            SoporteViewModel.Instance.OnObtenerTerminosCondicionesFinished += Instance_OnObtenerTerminosCondicionesFinished;

            // This must follow the subscription, since grabView starts the request whose finished
            // event fills the view.
            grabView();
        }

        /// <summary>
        /// Unsubscribing from the singleton view model here stops it from holding this activity
        /// once it is gone.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            SoporteViewModel.Instance.OnObtenerTerminosCondicionesFinished -= Instance_OnObtenerTerminosCondicionesFinished;
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Up closes the screen, and the base result is still returned for every item.
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        private async void grabView()
        {
            // Found before the request so the finished handler has a view to write to.
            _tvTerminosCondicionesDesc = FindViewById<TextView>(Resource.Id.info_text_desc);

            StartLoading();

            await SoporteViewModel.Instance.ClienteObtenerTerminosCondiciones();
        }

        private void Instance_OnObtenerTerminosCondicionesFinished(object sender, BaseEventArgs e)
        {
            // Runs on success and failure alike, so the overlay never stays up after a reply.
            StopLoading(true);

            if (e.Success)
                _tvTerminosCondicionesDesc.Text = SoporteViewModel.Instance.TerminosCondiciones;
        }
    }
}
