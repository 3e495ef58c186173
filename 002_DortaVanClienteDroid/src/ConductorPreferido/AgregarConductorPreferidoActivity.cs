/*
 * Lets the user look up drivers by phone number and add one of them as a preferred driver. A
 * search sends the typed text to the shared ConductorViewModel singleton, which fills its
 * conductorPreferidoByTelefono collection; the adapter shows that collection, and the
 * load-finished event stops the spinner and toggles the empty view. Tapping a row's button adds
 * that driver by id, and on success the screen returns Result.Ok and closes. Both handlers are
 * attached in OnResume and detached in OnPause, and OnDestroy swaps in a fresh empty collection.
 */
namespace DortaVanCliente.Droid.ConductorPreferido
{
    using Android.Content.PM;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using System;
    using DortaVan.PCL.Helpers;
    using DortaVan.PCL.ViewModels;

    [Activity(        
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class AgregarConductorPreferidoActivity : BaseActivity
    {
        public const int InsertConductorRequest = 5421;

        private TextView _emptyRecyclerView;
        private EditText _edTelefono;
        private ImageView _ivBuscar;        
        private ConductorPreferidoAgregarAdapter _adapter;

        protected override int LayoutResource => Resource.Layout.conductor_preferido_agregar;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.spinnerCargando);       

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            GrabViews();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // The view model is a singleton that outlives this activity, so detaching here keeps a
            // paused or finished screen from handling its events.
            ConductorViewModel.Instance.OnFinishInsertingConductoresPreferidos -= Instance_OnFinishInsertingConductoresPreferidos;
            ConductorViewModel.Instance.OnFinishLoadingConductoresPreferidosTelefono -= Instance_OnFinishLoadingConductoresPreferidosTelefono;
        }

        protected override void OnResume()
        {
            base.OnResume();
            ConductorViewModel.Instance.OnFinishInsertingConductoresPreferidos += Instance_OnFinishInsertingConductoresPreferidos;
            ConductorViewModel.Instance.OnFinishLoadingConductoresPreferidosTelefono += Instance_OnFinishLoadingConductoresPreferidosTelefono;
            // Redraws the list on return so it shows any change made to the shared collection
            // while paused.
            _adapter.NotifyDataSetChanged();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // A new collection is assigned instead of clearing the old one, so the next instance
            // of this screen binds its adapter in GrabViews to an empty list.
            ConductorViewModel.Instance.conductorPreferidoByTelefono = new System.Collections.ObjectModel.ObservableCollection<DortaVan.PCL.Models.Conductor.ConductorPreferido>();            
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    this.OnBackPressed();
                    break;
                default:
                    return base.OnOptionsItemSelected(item);
            }

            return true;
        }        

        private async void BuscarConductor_Clicked(object sender, EventArgs e)
        {
            // More than six characters are required: "5551234" (7) starts a search, while "555123"
            // (6) only shows the toast.
            if(_edTelefono.Text.Length > 6)
            {
                // The spinner is stopped by Instance_OnFinishLoadingConductoresPreferidosTelefono
                // once the view model reports back.
                StartLoading();
                await ConductorViewModel.Instance.ClienteObtenerConductorPreferidoByTelefono(_edTelefono.Text);
            }            
            else
            {
                SendToast("Introduce un numero de celular");
            }
        }

        private async void Adapter_AgregarConductorPreferidoClicked(object sender, RecyclerClickEventArgs e)
        {
            StartLoading();
            // The row position indexes the same shared collection the adapter displays.
            var conductor = ConductorViewModel.Instance.conductorPreferidoByTelefono[e.Position];
            // The driver id is sent as a string; the outcome arrives through
            // Instance_OnFinishInsertingConductoresPreferidos.
            await ConductorViewModel.Instance.ClienteAgregarConductorPreferido(conductor.IdConductor.ToString());
        }

        private async void GrabViews()
        {
            _edTelefono = FindViewById<EditText>(Resource.Id.edTelefono);
            _ivBuscar = FindViewById<ImageView>(Resource.Id.buscarDriver);
            _emptyRecyclerView = FindViewById<TextView>(Resource.Id.empty_view);
            var recentesReorderRecyclerView = FindViewById<global::AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.recientesListView);

            _adapter = new ConductorPreferidoAgregarAdapter(this, ConductorViewModel.Instance.conductorPreferidoByTelefono);
            recentesReorderRecyclerView.HasFixedSize = true;
            recentesReorderRecyclerView.SetAdapter(_adapter);
            _adapter.Button1Click += Adapter_AgregarConductorPreferidoClicked;
            _ivBuscar.Click += BuscarConductor_Clicked;
        }

        private void Instance_OnFinishInsertingConductoresPreferidos(object sender, BaseEventArgs e)
        {
            StopLoading();
            if(e.Success)
            {      
                // The result is set before Finish so the calling screen receives Result.Ok in its
                // OnActivityResult.
                this.SetResult(Result.Ok);
                Finish();
            }
            else
            {
                SendToast("Ha ocurrido un problema al guardar su conductor preferido.");
            }                        
        }        

        private void Instance_OnFinishLoadingConductoresPreferidosTelefono(object sender, BaseListEventArgs e)
        {
            StopLoading();
            // The empty view shows only when the search returned no drivers, e.g. Count 0 gives
            // Visible and Count 2 gives Gone.
            _emptyRecyclerView.Visibility = ConductorViewModel.Instance.conductorPreferidoByTelefono.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
