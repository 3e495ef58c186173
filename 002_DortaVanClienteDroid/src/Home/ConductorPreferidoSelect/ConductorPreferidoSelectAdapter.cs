/*
 * Builds the list of preferred drivers to choose from. A real driver's row shows the name plus
 * arrival time, phone, partner-or-driver type, sign-up date, document status and a round photo.
 * Binding branches on conductorID, and entries at zero or below show only the name. The photo is
 * loaded asynchronously by FFImageLoading, either from a URL or from base64 data. Taps reach
 * OnButton1Click through the holder, and any change to the shared collection redraws the list on
 * the UI thread until Release.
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


using Android.Gms.Maps.Model;
using Xamarin.Essentials;
using FFImageLoading;
using FFImageLoading.Transformations;
using DortaVan.PCL;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Java.IO;

namespace DortaVanCliente.Droid.Home.ConductorPreferidoSelect
{
    public class ConductorPreferidoSelectAdapter : BaseRecyclerViewAdapter
    {
        private readonly ObservableCollection<ConductorPreferidoTiempo> _viewModel;
        private readonly Activity _context;

        public ConductorPreferidoSelectAdapter(Activity context, ObservableCollection<ConductorPreferidoTiempo> viewModel)
        {
            _viewModel = viewModel;
            _context = context ?? throw new ArgumentNullException(nameof(context));
            // Any change to the shared collection redraws the whole list, until Release.
            _viewModel.CollectionChanged += _viewModelOnCollectionChanged;
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;
            itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.conductor_preferido_select_item_view, parent, false);
            // The holder forwards taps to the inherited OnButton1Click and reads the position when
            // the tap happens.
            var vh = new ConductorPreferidoSelectViewHolder(itemView, OnButton1Click);
            return vh;
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var model = _viewModel[position];
            var vh = holder as ConductorPreferidoSelectViewHolder;

            if (vh == null)
                return;

            // A conductorID of zero or below marks an entry with no real driver. Only the name is
            // set, and the other detail views are hidden; a driver row shows them again, since
            // holders are reused.
            var detalle = model.conductorID > 0 ? ViewStates.Visible : ViewStates.Gone;
            vh._ll_docs.Visibility = detalle;
            vh._ll_tipo.Visibility = detalle;
            vh._ll_celular.Visibility = detalle;
            vh._tv_tiempoLlegada.Visibility = detalle;
            // The name is set for every row, including entries with no real driver.
            vh._tv_nombreConductor.Text = model.conductorNombre;
            vh._iva_foto_conductor.Visibility = detalle;
            vh._iv_documentos.Visibility = detalle;
            vh._iv_celular.Visibility = detalle;
            if (model.conductorID > 0)
            {
                // Labels are built by concatenation: a tiempoLlegada that prints as 5 min gives
                // "Tiempo de llegada en: 5 min".
                vh._tv_tiempoLlegada.Text = "Tiempo de llegada en: " + model.tiempoLlegada;
                vh._tv_celular.Text = model.celular;
                // isSocio true shows "Socio"; false shows "Conductor".
                vh._tv_tipo.Text = model.isSocio ? "Socio" : "Conductor";
                vh._tv_inscripcion.Text = "Inscrito en: " + model.fechaincripcion;

                // The icon follows haveDocsRequeridos through getIconDocsAprovados.
                vh._iv_documentos.SetImageResource(getIconDocsAprovados(model.haveDocsRequeridos));
                vh._tv_documentos.Text = "Documentación en regla";
                // Any value that starts with "http" is loaded as a URL, and that includes "https".
                // Anything else is treated as raw base64 PNG data and wrapped in a data URI.
                if (model.conductorFoto.StartsWith("http")){
                    // The photo is downsampled to 100 dip wide, with the height left at 0 to keep
                    // the aspect ratio, and cut to a circle before it goes into the async image
                    // view.
                    ImageService.Instance
                   .LoadUrl(model.conductorFoto)
                   .DownSampleInDip(100, 0)
                   .Transform(new CircleTransformation())
                   .Into(vh._iva_foto_conductor);

                }else
                {
                    ImageService.Instance
                 .LoadBase64String("data:image/png;base64," + model.conductorFoto)
                 .DownSampleInDip(100, 0)
                 .Transform(new CircleTransformation())
                 .Into(vh._iva_foto_conductor);
                }
                
            }
            return;
        }
        /// <summary>
        /// true gives ic_alert_success and false gives ic_alert_error, the same icons as the
        /// document list.
        /// </summary>
        private int getIconDocsAprovados(bool haveDocsRequeridos)
        {
            if (haveDocsRequeridos)
            {
                return Resource.Drawable.ic_alert_success;
            }
            else
            {
                return Resource.Drawable.ic_alert_error;
            }

        }
        public override int ItemCount => _viewModel.Count;

        private void _viewModelOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Every collection change redraws all rows, posted to the UI thread.
            _context.RunOnUiThread(NotifyDataSetChanged);
        }

        /// <summary>
        /// Detaches from the shared collection, which outlives the screen; the screen calls it
        /// when it is destroyed.
        /// </summary>
        public void Release() => _viewModel.CollectionChanged -= _viewModelOnCollectionChanged;

    }
}
