/*
 * Keeps the name, phone and add-icon views of one search-result row. A tap on the add icon becomes
 * a RecyclerClickEventArgs that carries that icon and the row's position, and is passed to the
 * adapter's callback.
 */
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using FFImageLoading.Views;
using System;
using Android.Widget;

namespace DortaVanCliente.Droid.ConductorPreferido
{
    public class ConductorPreferidoAgregarViewHolder : RecyclerView.ViewHolder
    {
        public TextView _tv_nombreConductor { get; }
        public TextView _tv_telefonoConductor { get; }
        public ImageView _iv_agregarConductorPreferido { get; }

        public ConductorPreferidoAgregarViewHolder(View itemView, Action<RecyclerClickEventArgs> click1) : base(itemView)
        {
            _tv_nombreConductor = itemView.FindViewById<TextView>(Resource.Id.tv_nombreConductor);
            _tv_telefonoConductor = itemView.FindViewById<TextView>(Resource.Id.tv_telefonoConductor);
            _iv_agregarConductorPreferido = itemView.FindViewById<ImageView>(Resource.Id.imv_agregarConductorPreferido);

            // AdapterPosition is read when the icon is tapped, not when the holder is built, so a
            // recycled holder reports the row it currently shows.
            itemView.FindViewById<ImageView>(Resource.Id.imv_agregarConductorPreferido).Click += (sender, e) => click1(new RecyclerClickEventArgs { View = _iv_agregarConductorPreferido, Position = AdapterPosition });
        }
    }
}
