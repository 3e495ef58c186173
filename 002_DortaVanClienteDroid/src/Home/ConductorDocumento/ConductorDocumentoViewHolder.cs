/*
 * Caches the name text and status icon of one document row, so the adapter can fill them on each
 * bind without searching the layout again.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace DortaVanCliente.Droid.Home.ConductorDocumento
{
    public class ConductorDocumentoViewHolder : RecyclerView.ViewHolder
    {
        public TextView _tvDocumentoNombre { get; set; }
        public ImageView _ivDocumentoEstatus { get; set; }

         public ConductorDocumentoViewHolder(View itemView) : base(itemView)
        {
            // Both views are looked up once per holder. RecyclerView then reuses the holder across
            // rows.
            _tvDocumentoNombre = itemView.FindViewById<TextView>(Resource.Id.tv_conductorDocumentoEstatus);
            _ivDocumentoEstatus = itemView.FindViewById<ImageView>(Resource.Id.iv_conductorDocumentoEstatus);
        }

    }

}
