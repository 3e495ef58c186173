/*
 * Base adapter that exposes six click-style events, each with a protected raiser. Subclasses wire
 * their row controls to OnItemClick, OnButton1Click and the others, and callers subscribe to the
 * matching event. A raiser does nothing when no handler is subscribed.
 */
using System;

using AndroidX.RecyclerView.Widget;
using Android.Views;

namespace DortaVanCliente.Droid
{
    public abstract class BaseRecyclerViewAdapter : RecyclerView.Adapter
    {
        public event EventHandler<RecyclerClickEventArgs> MainEvent;
        public event EventHandler<RecyclerClickEventArgs> ItemClick;
        public event EventHandler<RecyclerClickEventArgs> Button1Click;
        public event EventHandler<RecyclerClickEventArgs> Button2Click;
        public event EventHandler<RecyclerClickEventArgs> Button3Click;
        public event EventHandler<RecyclerClickEventArgs> Button4Click;

        protected void OnMainEvent(RecyclerClickEventArgs args)
        {
            MainEvent?.Invoke(this, args);
        }
        protected void OnItemClick(RecyclerClickEventArgs args)
        {
            ItemClick?.Invoke(this, args);
        }

        protected void OnButton1Click(RecyclerClickEventArgs args)
        {
            Button1Click?.Invoke(this, args);
        }

        protected void OnButton2Click(RecyclerClickEventArgs args)
        {
            Button2Click?.Invoke(this, args);
        }

        protected void OnButton3Click(RecyclerClickEventArgs args)
        {
            Button3Click?.Invoke(this, args);
        }

        protected void OnButton4Click(RecyclerClickEventArgs args)
        {
            Button4Click?.Invoke(this, args);
        }
    }

    /// <summary>
    /// Identifies the source of an event: the view that was touched and the position that the
    /// raiser's caller sets.
    /// </summary>
    public class RecyclerClickEventArgs : EventArgs
    {
        public View View { get; set; }
        public int Position { get; set; }
    }
}
