/*
 * Binds the shared ObservableCollection of HistorialServicio to a RecyclerView, with each row
 * showing the trip's date, end date, make and model, and total fare. The adapter subscribes to the
 * collection's CollectionChanged in its constructor and refreshes every row on the UI thread on
 * any change, until Release detaches it. Each MisViajesViewHolder wires its card's tap to the
 * click callback with the row's current position.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using DortaVan.PCL.Models.Servicios;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace DortaVanCliente.Droid.MisViajes
{
    public class MisViajesAdapter : BaseRecyclerViewAdapter
    {
        readonly ObservableCollection<HistorialServicio> _viewModel;
        readonly Activity _context;

        public MisViajesAdapter(Activity context,
            ObservableCollection<HistorialServicio> viewModel)
        {
            _viewModel = viewModel;
            // A null context throws ArgumentNullException. A null collection fails on the next
            // line when subscribing.
            _context = context ?? throw new ArgumentNullException("context");
            _viewModel.CollectionChanged += _viewModel_CollectionChanged;
        }

        void _viewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Any change, of any kind, rebinds every row. RunOnUiThread makes sure the
            // RecyclerView is notified on the UI thread, whichever thread changed the collection.
            _context.RunOnUiThread(NotifyDataSetChanged);
        }

        /// <summary>
        /// Detaches from the shared collection, which outlives the screen; the screen calls it
        /// when it is destroyed.
        /// </summary>
        public void Release() => _viewModel.CollectionChanged -= _viewModel_CollectionChanged;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;
            // With attachToRoot false, RecyclerView adds the row to the parent itself, and the
            // parent supplies only layout parameters.
            itemView = LayoutInflater.From(parent.Context)
                   .Inflate(Resource.Layout.view_row_mis_viajes, parent, false);

            MisViajesViewHolder vh = new MisViajesViewHolder(itemView, OnButton1Click);
            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            HistorialServicio historialServicio = _viewModel[position];

            MisViajesViewHolder h = holder as MisViajesViewHolder;
            // A holder of another type is left unbound.
            if (h == null)
            {
                return;
            }

            h._tv_fecha.Text = historialServicio.FechaMovil;
            h._tv_fecha_fin.Text = $"Terminó: {historialServicio.FechaTerminado}";
            h._tv_vehiculo.Text = historialServicio.Marca + " " + historialServicio.Modelo;
            // sCostoTotal is shown as given, with no formatting here.
            h._tv_total_tarifa.Text = historialServicio.sCostoTotal;
        }

        public override int ItemCount
        {
            get { return _viewModel.Count; }
        }
    }

    public class MisViajesViewHolder : RecyclerView.ViewHolder
    {
        public TextView _tv_fecha { get; }
        public TextView _tv_vehiculo { get; }
        public TextView _tv_fecha_fin { get; }
        public TextView _tv_total_tarifa { get; }
        public MisViajesViewHolder(View itemView, Action<RecyclerClickEventArgs> click1) : base(itemView)
        {
            // Locate and cache view references:
            _tv_fecha = itemView.FindViewById<TextView>(Resource.Id.row_mis_viajes_fecha_view);
            _tv_vehiculo = itemView.FindViewById<TextView>(Resource.Id.row_mis_viajes_vehiculo_view);
            _tv_fecha_fin = itemView.FindViewById<TextView>(Resource.Id.row_mis_viajes_fecha_fin_view);
            _tv_total_tarifa = itemView.FindViewById<TextView>(Resource.Id.row_mis_viajes_total_tarifa_view);
            FrameLayout btnCard1 = itemView.FindViewById<FrameLayout>(Resource.Id.frame_row_mis_viajes_container);
            // AdapterPosition is read when the tap happens, not when the holder is built, so a
            // recycled holder reports the row it currently shows.
            btnCard1.Click += (sender, e) => click1(new RecyclerClickEventArgs { View = itemView, Position = AdapterPosition });
        }
    }
}
