/*
 * Lists a driver's documents. Each row shows the document name and a success or error icon for
 * whether the document is valid. The adapter listens to the shared observable collection from
 * construction until Release, and it redraws the full list on the UI thread after any change. Rows
 * take no click callback, so taps on them are not reported.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using DortaVan.PCL.Models.Conductor;
using DortaVanCliente.Droid;

namespace DortaVanCliente.Droid.Home.ConductorDocumento
{
    public class ConductorDocumentoAdapter : BaseRecyclerViewAdapter
    {
        private readonly ObservableCollection<DocumentoConductor> _viewModel;
        private readonly Activity _context;

        public ConductorDocumentoAdapter(Activity context, ObservableCollection<DocumentoConductor> viewModel)
        {
            _viewModel = viewModel;
            // A null context throws at construction. The context is what moves redraws onto the UI
            // thread.
            _context = context ?? throw new ArgumentNullException(nameof(context));
            _viewModel.CollectionChanged += _viewModelOnCollectionChanged;
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;
            itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.conductor_documento_item_view, parent, false);
            // The holder is built without a click callback, unlike the other adapters here.
            var vh = new ConductorDocumentoViewHolder(itemView);
            return vh;
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var model = _viewModel[position];
            var vh = holder as ConductorDocumentoViewHolder;

            if (vh == null)
                return;

            vh._tvDocumentoNombre.Text = model.nombreDocumento;
            // The icon is picked again on every bind, so a reused holder never keeps a previous
            // row's icon.
            vh._ivDocumentoEstatus.SetImageResource(getIconStatusDoc(model.IsDocumentoValido));

            return;
        }
        /// <summary>
        /// Maps validity to a drawable: true gives ic_alert_success and false gives ic_alert_error.
        /// </summary>
        private int getIconStatusDoc(bool isDocumentoValido)
        {
            if (isDocumentoValido){
                return Resource.Drawable.ic_alert_success;
            }else{
                return Resource.Drawable.ic_alert_error;
            }

        }
        /// <summary>
        /// The row count follows the collection directly; an empty collection binds no rows.
        /// </summary>
        public override int ItemCount => _viewModel.Count;


        private void _viewModelOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
                // Any change to the collection redraws every row, not just the items that changed.
                _context.RunOnUiThread(NotifyDataSetChanged);
        }

        /// <summary>
        /// Detaches from the shared collection, which outlives the screen; the screen calls it
        /// when it is destroyed.
        /// </summary>
        public void Release() => _viewModel.CollectionChanged -= _viewModelOnCollectionChanged;
        
    }
}
