/*
 * Binds the shared collection of preferred drivers to rows on the management screen. Each row
 * shows the name, phone, a role label, the registration date, a document-status icon and a round
 * photo. The adapter listens to the collection's CollectionChanged event and redraws the whole
 * list on the activity's UI thread, whichever thread raised the change. Release removes that
 * listener. A tap on a row's delete icon travels from the view holder through OnButton1Click to
 * the Button1Click subscribers.
 */
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using DortaVan.PCL.Models.Conductor;
using DortaVanCliente.Droid;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace DortaVanCliente.Droid.ConductorPreferido
{
    public class ConductorPreferidoAdapter : BaseRecyclerViewAdapter
    {
        readonly ObservableCollection<DortaVan.PCL.Models.Conductor.ConductorPreferido> _viewModel;
        readonly Activity _context;

        public ConductorPreferidoAdapter(Activity context, ObservableCollection<DortaVan.PCL.Models.Conductor.ConductorPreferido> viewModel)
        {
            _viewModel = viewModel;
            _context = context ?? throw new ArgumentNullException(nameof(context));

            _viewModel.CollectionChanged += _viewModel_CollectionChanged;
        }

        /// <summary>
        /// Any change, even a single add, redraws every row, and positions are read from the
        /// collection again in OnBindViewHolder.
        /// </summary>
        void _viewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args) => _context.RunOnUiThread(NotifyDataSetChanged);

        /// <summary>
        /// Detaches from the shared collection, which outlives the screen; the screen calls it
        /// when it is destroyed.
        /// </summary>
        public void Release() => _viewModel.CollectionChanged -= _viewModel_CollectionChanged;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;
            itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.conductor_preferido_item, parent, false);
            var vh = new ConductorPreferidoViewHolder(itemView, OnButton1Click);
            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The item is read before the holder type check; a holder of any other type leaves the
            // row unbound.
            var item = _viewModel[position];

            if (!(holder is ConductorPreferidoViewHolder vh)) return;
            vh._tv_nombreConductor.Text = item.nombreConductor;
            vh._tv_telefonoConductor.Text = item.telefonoConductor;
            vh._tv_tipo.Text = item.isSocio ? "Socio" : "Conductor";
            // fechaincripcion is appended as it is, with no date formatting here.
            vh._tv_inscripcion.Text = "Inscrito en: " + item.fechaincripcion;
            vh._iv_documentos.SetImageResource(getIconDocsAprovados(item.haveDocsRequeridos));
            // This label is the same for every row; only the icon above changes with
            // haveDocsRequeridos.
            vh._tv_documentos.Text = "Documentación en regla";

            // conductorFoto must not be null. Values starting with "http" are loaded as URLs;
            // anything else is treated as raw Base64 PNG data and given a data URI prefix. Both
            // are downsampled to 100 dip wide and cropped to a circle.
            if (item.conductorFoto.StartsWith("http"))
            {
                ImageService.Instance.LoadUrl(item.conductorFoto)
               .DownSampleInDip(width: 100)
               .Transform(new CircleTransformation())
               .Into(vh._iva_foto_conductor);
            }
            else
            {
                ImageService.Instance.LoadBase64String("data:image/png;base64," + item.conductorFoto)
               .DownSampleInDip(width: 100)
               .Transform(new CircleTransformation())
               .Into(vh._iva_foto_conductor);
            }
        }

        private int getIconDocsAprovados(bool haveDocsRequeridos) {
            if (haveDocsRequeridos)
            {
                return Resource.Drawable.ic_documenttoapproved;
            }
            else
            {
                return Resource.Drawable.ic_documenttonotapproved;
            }
        }

        /// <summary>
        /// Reads the shared collection directly, so the count matches what OnBindViewHolder can
        /// index.
        /// </summary>
        public override int ItemCount => _viewModel.Count;
    }
}
