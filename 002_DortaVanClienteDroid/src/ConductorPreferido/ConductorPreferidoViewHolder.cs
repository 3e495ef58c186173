/*
 * Keeps the views of one preferred-driver row on the management list, so binding does not search
 * the layout again. A tap on the row's delete icon goes to the adapter callback as a
 * RecyclerClickEventArgs that carries that icon and the row's position at the moment of the tap.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using FFImageLoading.Views;
using System;

using AndroidX.AppCompat.Widget;
using Android.Content;
using Android.Widget;

namespace DortaVanCliente.Droid.ConductorPreferido
{
    public class ConductorPreferidoViewHolder : RecyclerView.ViewHolder
    {
        public TextView _tv_nombreConductor { get; }
        public TextView _tv_telefonoConductor { get; }
        public TextView _tv_tipo { get; }        
        public TextView _tv_inscripcion { get; }
        public TextView _tv_documentos { get; }
        public ImageView _iv_documentos { get; }
        public ImageView _iv_eliminarConductorPreferido { get; }
        /// <summary>
        /// An ImageViewAsync, so the adapter's image loader can draw the round driver photo into
        /// it.
        /// </summary>
        public ImageViewAsync _iva_foto_conductor { get; }

        public ConductorPreferidoViewHolder(View itemView, Action<RecyclerClickEventArgs> click1) : base(itemView)
        {
            _tv_nombreConductor = itemView.FindViewById<TextView>(Resource.Id.tv_nombreConductor);
            _tv_telefonoConductor = itemView.FindViewById<TextView>(Resource.Id.tv_telefonoConductor);
            _tv_tipo = itemView.FindViewById<TextView>(Resource.Id.tv_tipo_conductor);
            _tv_inscripcion = itemView.FindViewById<TextView>(Resource.Id.tv_inscripcion);
            _tv_documentos = itemView.FindViewById<TextView>(Resource.Id.tv_documentacion);
            _iv_documentos = itemView.FindViewById<ImageView>(Resource.Id.iv_documentacion);
            _iv_eliminarConductorPreferido = itemView.FindViewById<ImageView>(Resource.Id.imv_eliminarConductorPreferido);
            _iva_foto_conductor = itemView.FindViewById<ImageViewAsync>(Resource.Id.iva_conductor);

            // AdapterPosition is read when the icon is tapped, so a recycled holder reports the
            // row it currently shows, not the row it was created for.
            itemView.FindViewById<ImageView>(Resource.Id.imv_eliminarConductorPreferido).Click += (sender, e) => click1(new RecyclerClickEventArgs { View = _iv_eliminarConductorPreferido, Position = AdapterPosition });
        }
    }
}
