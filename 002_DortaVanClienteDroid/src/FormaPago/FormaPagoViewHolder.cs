/*
 * Keeps the views of one card row and turns a tap on its container into a click event that carries
 * the row view and its current adapter position.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;


namespace DortaVanCliente.Droid.FormaPago
{
    public class FormaPagoViewHolder : RecyclerView.ViewHolder
    {
        public TextView _tv_tipoFormaPago { get; }
        public TextView _tv_tarjetaTerminacion { get; }

        public FormaPagoViewHolder(View itemView, Action<RecyclerClickEventArgs> click1) : base(itemView)
        {
            _tv_tipoFormaPago =  itemView.FindViewById<TextView>(Resource.Id.tv_tipoFormaPago);
            _tv_tarjetaTerminacion = itemView.FindViewById<TextView>(Resource.Id.tv_numc);

            var constraintLayout = itemView.FindViewById<FrameLayout>(Resource.Id.fl_container);
            // AdapterPosition is read when the tap happens, not when the holder is built, so a
            // reused holder reports the row it shows now.
            constraintLayout.Click += (sender, e) => click1(new RecyclerClickEventArgs{View = itemView, Position = AdapterPosition});
        }
    }

}
