/*
 * Adapter for a plain list that reports no items: Count is 0, and GetItem and GetItemId both
 * return the position itself. GetView reuses the view holder tagged on a recycled view, or creates
 * and tags a new one. Neither holder class carries any fields.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace DortaVanCliente.Droid.MisViajes.Detalle
{
    class MisViajesDetalleAdapter : BaseAdapter
    {
        Context context;

        public MisViajesDetalleAdapter(Context context)
        {
            this.context = context;
        }

        public override Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            MisViajesDetalleAdapterViewHolder holder = null;

            if (view != null)
                holder = view.Tag as MisViajesDetalleAdapterViewHolder;

            if (holder == null)
            {
                holder = new MisViajesDetalleAdapterViewHolder();
                var inflater = context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();
                view.Tag = holder;
            }

            return view;
        }

        /// <summary>
        /// With a count of 0, a list bound to this adapter shows no rows.
        /// </summary>
        public override int Count => 0;
    }

    class MisViajesDetalleAdapterViewHolder : Java.Lang.Object
    {
    }

    class MisViajesDetalleViewHolder
    {
    }
}
