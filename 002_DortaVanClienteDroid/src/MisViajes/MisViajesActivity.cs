/*
 * Lists the user's past trips from the ServicioViewModel singleton's shared historialServicio
 * collection in a RecyclerView. OnCreate shows the loading overlay and subscribes to the
 * list-finished event, and GrabViews then binds the adapter to the collection and requests the
 * list. The finish handler hides the overlay and shows the empty-state text when no trips came
 * back. Tapping a card opens MisViajesDetalleActivity with that trip's id, make and model, and
 * OnDestroy unsubscribes and releases the adapter.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using DortaVan.PCL;
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Servicios;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.MisViajes.Detalle;
using DortaVanCliente.Droid.Util;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace DortaVanCliente.Droid.MisViajes
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class MisViajesActivity : BaseActivity
    {
        TextView _emptyRecyclerView;

        MisViajesAdapter _adapter;

        protected override int LayoutResource => Resource.Layout.activity_mis_viajes;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.frameProgressBarHolder);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            StartLoading();

            // Attached from creation to destruction, so a reply that arrives while the screen is
            // paused is still shown.
            ServicioViewModel.Instance.OnFinishLoadingHistorialServicio += Instance_OnFinishLoadingHistorialServicio;

            GrabViews();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            ServicioViewModel.Instance.OnFinishLoadingHistorialServicio -= Instance_OnFinishLoadingHistorialServicio;
            // Detaches the adapter from the shared collection, which outlives this screen;
            // otherwise the collection would keep notifying a destroyed adapter.
            _adapter.Release();
        }

        protected override void OnResume()
        {
            base.OnResume();

            SupportActionBar.Title = GetString(Resource.String.title_activity_mis_viajes);

            // Rebinds every row on each resume. _adapter already exists here because OnCreate,
            // which runs GrabViews, always precedes OnResume.
            _adapter.NotifyDataSetChanged();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar's up button behaves like back.
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    break;

                default:
                    return base.OnOptionsItemSelected(item);
            }
            return true;
        }

        private void Adapter_CardClicked(object sender, RecyclerClickEventArgs e)
        {
            // e.Position indexes the same collection the adapter binds, so it picks the tapped
            // row's trip.
            HistorialServicio _selectedItem = ServicioViewModel.Instance.historialServicio[e.Position];

            Intent intent = new Intent(this, typeof(MisViajesDetalleActivity));

            // ServicioId goes under the key the detail screen reads with GetIntExtra; Marca and
            // Modelo go as strings.
            intent.PutExtra(MisViajesDetalleActivity.ExtraIntentServicioId, _selectedItem.ServicioId);
            intent.PutExtra(MisViajesDetalleActivity.ExtraIntentVehiculoMarca, _selectedItem.Marca);
            intent.PutExtra(MisViajesDetalleActivity.ExtraIntentVehiculoModelo, _selectedItem.Modelo);
            StartActivity(intent);
        }


        #region METHODS

        private async void GrabViews()
        {
            _emptyRecyclerView = FindViewById<TextView>(Resource.Id.empty_recycler_view);

            var recyclerView = FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.recycler_view);

            // The adapter keeps a reference to the view model's collection itself, so rows follow
            // its changes through CollectionChanged.
            _adapter = new MisViajesAdapter(this, ServicioViewModel.Instance.historialServicio);

            //Specify that changes in content do not change
            //the layout size of the RecyclerView
            recyclerView.HasFixedSize = true;

            recyclerView.SetAdapter(_adapter);
            // Card taps raise Button1Click, which opens the detail screen.
            _adapter.Button1Click += Adapter_CardClicked;

            // Loading is stopped in the finish handler, subscribed in OnCreate.
            await ServicioViewModel.Instance.ClienteObtenerListaHistorialServicio();
        }

        private void Instance_OnFinishLoadingHistorialServicio(object sender, BaseListEventArgs e)
        {
            // Runs on success and failure alike; the empty text shows only when the collection has
            // no items.
            StopLoading(true);

            _emptyRecyclerView.Visibility = ServicioViewModel.Instance.historialServicio.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
        }

        #endregion
    }
}
