/*
 * Binds each card in an observable collection to a row that shows its masked number. The
 * constructor subscribes to the collection, and any change redraws the whole list on the UI thread
 * until Release detaches it. Taps on rows are passed on through the inherited click callback.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using DortaVan.PCL.Models.Conekta;
using DortaVanCliente.Droid;

namespace DortaVanCliente.Droid.FormaPago
{
    public class FormaPagoAdapter : BaseRecyclerViewAdapter
    {
        private readonly ObservableCollection<CardResponse> _viewModel;
        private readonly Activity _context;
       
        public FormaPagoAdapter(Activity context, ObservableCollection<CardResponse> viewModel)
        {
            _viewModel = viewModel;
            // A null context throws here, at construction. The context is needed to post redraws
            // to the UI thread.
            _context = context ?? throw new ArgumentNullException(nameof(context));
            _viewModel.CollectionChanged += _viewModel_CollectionChanged;
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;
                itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.forma_pago_card_item_view, parent, false);
            // Row taps are forwarded through OnButton1Click, which comes from
            // BaseRecyclerViewAdapter.
            var vh = new FormaPagoViewHolder(itemView, OnButton1Click);
            return vh;
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var model = _viewModel[position];
            var vh = holder as FormaPagoViewHolder;

            if (vh == null)
                return;
            // Only the number view is filled here. The payment-type view that the holder finds
            // keeps whatever the layout gives it.
            vh._tv_tarjetaTerminacion.Text = model.MaskedCardNumber;
        }

        public override int ItemCount => _viewModel.Count;

        private void _viewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
                // Every kind of change, whether add, remove or reset, redraws all rows.
                // RunOnUiThread keeps that redraw on the UI thread.
                _context.RunOnUiThread(NotifyDataSetChanged);
        }

        /// <summary>
        /// Detaches from the shared collection, which outlives the screen; the screen calls it
        /// when it is destroyed.
        /// </summary>
        public void Release() => _viewModel.CollectionChanged -= _viewModel_CollectionChanged;

    }
}
