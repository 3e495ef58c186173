/*
 * Finds and keeps every view of one preferred-driver row, so the adapter can fill or hide them on
 * each bind: three detail groups, six text views, two icons and the async photo view. A tap
 * anywhere on the row's container raises the click callback with the row view and the adapter
 * position at the moment of the tap. The views are looked up once per holder, and RecyclerView
 * reuses that holder across different drivers, so the adapter must reset visibility on every bind.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FFImageLoading.Views;

namespace DortaVanCliente.Droid.Home.ConductorPreferidoSelect
{
    public class ConductorPreferidoSelectViewHolder : RecyclerView.ViewHolder
    {
        public LinearLayout _ll_docs { get; }
        public LinearLayout _ll_tipo { get; }
        public LinearLayout _ll_celular { get; }
        public TextView _tv_nombreConductor { get; }
        public TextView _tv_tiempoLlegada { get; }
        public TextView _tv_celular { get; }
        public TextView _tv_tipo { get; }
        public TextView _tv_inscripcion { get; }
        public TextView _tv_documentos { get; }

        public ImageView _iv_documentos { get; }
        public ImageView _iv_celular { get; }
        /// <summary>
        /// An FFImageLoading ImageViewAsync, the target the adapter loads driver photos into.
        /// </summary>
        public ImageViewAsync _iva_foto_conductor { get; }



        /// <summary>
        /// click1 is kept only inside the tap handler's closure; the holder stores no other
        /// reference to it.
        /// </summary>
        public ConductorPreferidoSelectViewHolder(View itemView, Action<RecyclerClickEventArgs> click1) : base(itemView)
        {
            _ll_docs = itemView.FindViewById<LinearLayout>(Resource.Id.ll_docs);
            _ll_tipo = itemView.FindViewById<LinearLayout>(Resource.Id.ll_tipo);
            _ll_celular = itemView.FindViewById<LinearLayout>(Resource.Id.ll_celular);
            _tv_nombreConductor = itemView.FindViewById<TextView>(Resource.Id.tv_nombreConductor);
            _tv_tiempoLlegada = itemView.FindViewById<TextView>(Resource.Id.tv_tiempoLlegada);
            _tv_celular = itemView.FindViewById<TextView>(Resource.Id.tv_celular);
            _tv_tipo = itemView.FindViewById<TextView>(Resource.Id.tv_tipo);
            _tv_inscripcion = itemView.FindViewById<TextView>(Resource.Id.tv_inscripcion);
            _tv_documentos = itemView.FindViewById<TextView>(Resource.Id.tv_documentos);
            _iv_documentos = itemView.FindViewById<ImageView>(Resource.Id.iv_documentos);
            _iv_celular = itemView.FindViewById<ImageView>(Resource.Id.iv_celular);
            _iva_foto_conductor = itemView.FindViewById<ImageViewAsync>(Resource.Id.iva_foto_conductor);


            // The whole fl_container area is the tap target. AdapterPosition is read when the tap
            // happens, so a reused holder reports its current row. It can be
            // RecyclerView.NoPosition (-1) while the row is being removed.
            var constraintLayout = itemView.FindViewById<FrameLayout>(Resource.Id.fl_container);
            constraintLayout.Click += (sender, e) => click1(new RecyclerClickEventArgs{View = itemView, Position = AdapterPosition});
        }
    }

}
