/*
 * Binds preferred-driver records to rows that show only the name and phone, for the screen where
 * drivers are searched and added. Any change to the collection redraws all rows on the activity's
 * UI thread. A tap on a row's add icon reaches the Button1Click subscribers through
 * OnButton1Click.
 */
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using DortaVan.PCL.Models;
using DortaVan.PCL.Models.Conductor;
using DortaVanCliente.Droid;
using System;
using System.Collections.ObjectModel;

namespace DortaVanCliente.Droid.ConductorPreferido
{
    public class ConductorPreferidoAgregarAdapter : BaseRecyclerViewAdapter
    {
        readonly ObservableCollection<DortaVan.PCL.Models.Conductor.ConductorPreferido> _viewModel;
        readonly Activity _context;

        public ConductorPreferidoAgregarAdapter(Activity context, ObservableCollection<DortaVan.PCL.Models.Conductor.ConductorPreferido> viewModel)
        {
            _viewModel = viewModel;
            _context = context ?? throw new ArgumentNullException(nameof(context));

            // RunOnUiThread moves the redraw onto the UI thread when the change is raised on
            // another thread.
            _viewModel.CollectionChanged += (sender, args) => _context.RunOnUiThread(NotifyDataSetChanged);
        }

                
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;
            itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.buscar_conductor_preferido_item, parent, false);
            var vh = new ConductorPreferidoAgregarViewHolder(itemView, OnButton1Click);
            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = _viewModel[position];

            // Rows from a holder of any other type are left unbound.
            if (!(holder is ConductorPreferidoAgregarViewHolder vh)) return;
            vh._tv_nombreConductor.Text = item.nombreConductor;
            vh._tv_telefonoConductor.Text = item.telefonoConductor;
        }

        public override int ItemCount => _viewModel.Count;
    }
}
