/*
 * Shows the saved payment cards from the shared cards view model in a list, with an empty-state
 * message and a button that opens the add-card screen. GrabViews wires the list and the button
 * once, from OnCreate. OnResume subscribes to the view model's load-finished event and OnPause
 * unsubscribes, so the handler runs only while the screen is in the foreground. When the add-card
 * screen returns Ok, StartLoading shows the loading state, and the load-finished handler stops it
 * and toggles the empty message. OnDestroy detaches the adapter from the shared collection.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.Content;
using System;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using DortaVan.PCL.ViewModels;
using Android.Content;
using DortaVan.PCL.ViewModels.Usuario;

namespace DortaVanCliente.Droid.FormaPago
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormaPagoActivity : BaseActivity
    {

        private TextView _emptyRecyclerView;
        private ImageView _ivIrAgregarTarjeta;
        FormaPagoAdapter _adapter;
       

        protected override int LayoutResource => Resource.Layout.forma_pago_layout;

        /// <summary>
        /// Looked up by id on each access rather than cached in a field.
        /// </summary>
        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.progressBarHolder);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            GrabViews();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Pairs with the subscription in OnResume; without it, each return to the screen would
            // add one more handler.
            TarjetasViewModel.Instance.OnObtenerTarjetasFinished -= Instance_OnObtenerTarjetasFinished;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // _adapter is created in GrabViews during OnCreate, so it is set by the time the
            // screen is destroyed.
            _adapter.Release();
        }

        protected override void OnResume()
        {
            base.OnResume();
            SupportActionBar.Title = GetString(Resource.String.forma_pago_title);
            TarjetasViewModel.Instance.OnObtenerTarjetasFinished += Instance_OnObtenerTarjetasFinished;
            // Redraws every row each time the screen comes back to the front.
            _adapter.NotifyDataSetChanged();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                // This code must match the one passed to StartActivityForResult in
                // ImageViewIrAgregarTarjeta_Click; results for other codes are ignored.
                if (requestCode == 1484)
                {
                    if (resultCode == Result.Ok)
                    {
                        // Only a successful add starts loading; a cancel leaves the list as it
                        // was. Instance_OnObtenerTarjetasFinished stops the loading again.
                        StartLoading();
                    }
                }
            }
            catch (Exception)
            {

            } 
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home is the action-bar up arrow; it acts like back, and the event is reported as
            // handled.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
            }
            else
            {
                return base.OnOptionsItemSelected(item);
            }
            return true;
        }

        void ImageViewIrAgregarTarjeta_Click(object sender, EventArgs e)
        {
            Intent forma_pagoIntent = new Intent(this, typeof(Tarjeta.FormaPagoAgregarActivity));
            StartActivityForResult(forma_pagoIntent, 1484);
        }

        void Adapter_CardClicked(object sender, RecyclerClickEventArgs e)
        {
            
        }

        async void GrabViews()
        {
            #region Ajustes
            _emptyRecyclerView = FindViewById<TextView>(Resource.Id.tv_noTarjetas);
            RecyclerView recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
            // The adapter gets the view model's own collection, so later changes to it reach the
            // list through the adapter's CollectionChanged handler.
            _adapter = new FormaPagoAdapter(this, TarjetasViewModel.Instance.Tarjetas);
            recyclerView.HasFixedSize = true;
            recyclerView.SetAdapter(_adapter); 
            #endregion

            #region AgregarTarjeta
            _ivIrAgregarTarjeta = FindViewById<ImageView>(Resource.Id.iv_irAgregarTarjeta);
            _ivIrAgregarTarjeta.Click += ImageViewIrAgregarTarjeta_Click;
            #endregion

            _adapter.Button1Click += Adapter_CardClicked;
        }

        private void Instance_OnObtenerTarjetasFinished(object sender, DortaVan.PCL.Helpers.BaseEventArgs e)
        {
            StopLoading(true);
            // The empty message shows only when there are no cards: Count 0 gives Visible, Count 3
            // gives Gone.
            _emptyRecyclerView.Visibility = TarjetasViewModel.Instance.Tarjetas.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
