// Stand-in for the AndroidX and Material bindings: AppCompat, Fragment, RecyclerView, CoordinatorLayout, Core,
// LocalBroadcastManager, and Google.Android.Material (FloatingActionButton, Snackbar).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using static Android.Host.Sys;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : global::AndroidX.Fragment.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(global::AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            if (toolbar != null && toolbar.Title == null) toolbar.Title = GetType().GetCustomAttributes(typeof(ActivityAttribute), true).OfType<ActivityAttribute>().FirstOrDefault()?.Label ?? "";
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        readonly global::AndroidX.AppCompat.Widget.Toolbar bar;
        internal ActionBar(global::AndroidX.AppCompat.Widget.Toolbar bar) { this.bar = bar; }
        /// <summary>
        /// Both methods do nothing in this stub, while in AppCompat they show the up arrow and
        /// enable the home button.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetHomeButtonEnabled(bool enabled) { }
        public string Title { get => bar.Title; set => bar.Title = value; }
    }

    public abstract class AppCompatDelegate : Java.Lang.Object
    {
        public static bool CompatVectorFromResourcesEnabled { get; set; }
    }

    public class AppCompatDialog : Dialog { }

    public class AlertDialog : AppCompatDialog
    {
        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog d = new AlertDialog();
            public Builder(Context context) { d.Owner = context as Activity; }
            public Builder SetTitle(string title) { d.Title = title; return this; }
            public Builder SetMessage(string message) { d.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { d.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(D.R.String(textId), handler);

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                d.OkText = text;
                d.OkHandler = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                d.CancelText = text;
                d.CancelHandler = handler;
                return this;
            }

            public AlertDialog Create() => (AlertDialog)d.Copy();
        }
    }

    public class AppCompatDialogFragment : global::AndroidX.Fragment.App.DialogFragment { }
}

namespace AndroidX.AppCompat.Widget
{
    [Register("androidx/appcompat/widget/Toolbar")]
    public class Toolbar : ViewGroup
    {
        internal string Title;
        /// <summary>
        /// Ignored in this stub; the real Toolbar shows the given icon.
        /// </summary>
        public void SetNavigationIcon(int resId) { }
        internal override void Info(List<string> p, List<string> f) => p.Add("title=" + Q(Title));
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    [Register("androidx/coordinatorlayout/widget/CoordinatorLayout")]
    public class CoordinatorLayout : ViewGroup { }
}

namespace AndroidX.Core.App
{
    public class ActivityCompat : Java.Lang.Object
    {
        /// <summary>True once a request was denied and the permission is still denied.</summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => !D.PermissionsGranted && D.Rationale;

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => D.RequestPermissions(activity, permissions, requestCode);
    }

    public class NotificationCompat : Java.Lang.Object
    {
        public const int DefaultAll = -1;

        public class Builder : Java.Lang.Object
        {
            readonly Android.Host.Note n = new Android.Host.Note();
            /// <summary>
            /// The channel id is ignored here, while NotificationCompat.Builder keeps it on the
            /// notification.
            /// </summary>
            public Builder(Context context, string channelId) { }
            /// <summary>
            /// The icon, defaults and sound are dropped in this stub, while the real builder
            /// applies them to the notification.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetDefaults(int defaults) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetContentIntent(PendingIntent intent) { n.Intent = intent?.Intent; return this; }
            public Notification Build() => new Notification { Note = n };
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public void Notify(int id, Notification notification)
        {
            var n = notification.Note;
            D.Notify(new Android.Host.Note { Id = id, Title = n.Title, Text = n.Text, Intent = n.Intent, AutoCancel = n.AutoCancel });
        }
    }
}

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        /// <summary>
        /// One flag answers for every permission here, so the permission argument is ignored.
        /// Android checks each permission separately.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) => D.PermissionsGranted ? Permission.Granted : Permission.Denied;
    }
}

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        internal int Id;

        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public View View { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnDestroyView() { }

        internal virtual string Summary => GetType().Name;

        internal void Create(FragmentActivity a, ViewGroup container)
        {
            Activity = a;
            OnCreate(null);
            View = OnCreateView(LayoutInflater.From(a), container, null);
        }
    }

    /// <summary>Shown over its activity with its own view; the phone finds views in it first.</summary>
    public class DialogFragment : Fragment
    {
        public bool Cancelable { get; set; } = true;

        public void Show(FragmentManager manager, string tag) => D.Post(() =>
        {
            var a = manager.Activity;
            Create(a, null);
            a.Windows.Add(this);
            if (a.Resumed) OnResume();
        });

        public void Dismiss()
        {
            var a = Activity;
            if (a == null || !a.Windows.Remove(this)) return;
            if (a.Resumed) OnPause();
            OnDestroyView();
        }
    }

    public class FragmentActivity : Activity
    {
        FragmentManager fm;
        public FragmentManager SupportFragmentManager => fm ??= new FragmentManager(this);
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentActivity Activity;
        internal readonly List<Fragment> Added = new List<Fragment>();
        internal FragmentManager(FragmentActivity a) { Activity = a; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentById(int id) => Added.LastOrDefault(f => f.Id == id);

        internal void AddFromLayout(FrameLayout holder, Fragment f)
        {
            f.Id = holder.Id;
            holder.Hosted = f;
            Added.Add(f);
            f.Create(Activity, holder);
            if (f.View != null) holder.AddView(f.View);
        }

        internal void Replace(int id, Fragment f)
        {
            foreach (var old in Added.Where(x => x.Id == id).ToList())
            {
                if (Activity.Resumed) old.OnPause();
                Added.Remove(old);
            }
            var c = Activity.ContentView?.Find(id) as ViewGroup;
            f.Id = id;
            Added.Add(f);
            f.Create(Activity, c);
            if (c != null)
            {
                c.RemoveAllViews();
                if (f.View != null) c.AddView(f.View);
                if (c is FrameLayout fl) fl.Hosted = f;
            }
            if (Activity.Resumed) f.OnResume();
        }
    }

    /// <summary>Committed asynchronously, on the next turn of the UI thread.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager fm;
        readonly List<(int, Fragment)> ops = new List<(int, Fragment)>();
        internal FragmentTransaction(FragmentManager fm) { this.fm = fm; }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            ops.Add((containerViewId, fragment));
            return this;
        }

        public int Commit()
        {
            D.Post(() => { foreach (var (id, f) in ops) fm.Replace(id, f); });
            // Always returns 0 in this stub. Android returns the back-stack entry id, or a
            // negative number when the transaction was not added to the back stack.
            return 0;
        }
    }
}

namespace AndroidX.LocalBroadcastManager.Content
{
    /// <summary>One per process; a broadcast reaches the receivers registered for its action, on the UI thread.</summary>
    public class LocalBroadcastManager : Java.Lang.Object
    {
        readonly List<(BroadcastReceiver R, IntentFilter F)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
        LocalBroadcastManager() { }

        public static LocalBroadcastManager GetInstance(Context context) => Android.Host.Proc.Single<LocalBroadcastManager>();

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { lock (receivers) receivers.Add((receiver, filter)); }
        public void UnregisterReceiver(BroadcastReceiver receiver) { lock (receivers) receivers.RemoveAll(x => x.R == receiver); }

        public bool SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> hit;
            // Receivers are matched by action alone here. An Android IntentFilter also checks
            // categories and data.
            lock (receivers) hit = receivers.Where(x => x.F.Action == intent.Action).Select(x => x.R).ToList();
            foreach (var r in hit) D.Post(() => r.OnReceive(D.P.App, intent));
            return hit.Count > 0;
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>Binds every item through its adapter at the next layout (after SetAdapter or NotifyDataSetChanged);
    /// without app:layoutManager it lays out nothing, as on Android.</summary>
    [Register("androidx/recyclerview/widget/RecyclerView")]
    public class RecyclerView : ViewGroup
    {
        Adapter adapter;
        readonly List<ViewHolder> holders = new List<ViewHolder>();
        bool pending;
        internal string LayoutManagerName;

        public bool HasFixedSize { get; set; }

        public void SetAdapter(Adapter adapter)
        {
            this.adapter?.Views.Remove(this);
            this.adapter = adapter;
            adapter?.Views.Add(this);
            holders.Clear();
            RemoveAllViews();
            RequestLayout();
        }

        internal void RequestLayout()
        {
            if (pending) return;
            pending = true;
            D.Post(Layout);
        }

        void Layout()
        {
            pending = false;
            if (adapter == null || LayoutManagerName == null) return;
            int n = adapter.ItemCount;
            while (holders.Count < n) holders.Add(adapter.OnCreateViewHolder(this, 0));
            foreach (var h in holders.Skip(n)) h.AdapterPosition = -1;
            holders.RemoveRange(n, holders.Count - n);
            RemoveAllViews();
            for (int i = 0; i < n; i++)
            {
                holders[i].AdapterPosition = i;
                adapter.OnBindViewHolder(holders[i], i);
                AddView(holders[i].ItemView);
            }
        }

        internal IReadOnlyList<View> Rows => Kids.ToList();

        internal override void Info(List<string> p, List<string> f) =>
            p.Add(LayoutManagerName == null ? "(no layoutManager: shows nothing)" : Kids.Count + " rows");

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Views = new List<RecyclerView>();
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public abstract int ItemCount { get; }
            public void NotifyDataSetChanged() { foreach (var v in Views.ToList()) v.RequestLayout(); }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }
            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
        }
    }

    public class LinearLayoutManager : Java.Lang.Object { }
}

namespace Google.Android.Material.FloatingActionButton
{
    [Register("com/google/android/material/floatingactionbutton/FloatingActionButton")]
    public class FloatingActionButton : global::Android.Widget.ImageButton { }
}

namespace Google.Android.Material.Snackbar
{
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;

        readonly global::Android.Host.Snack s;
        Snackbar(global::Android.Host.Snack s) { this.s = s; }

        public static Snackbar Make(global::Android.Views.View view, string text, int duration) =>
            new Snackbar(new global::Android.Host.Snack { Text = text, Indefinite = duration == LengthIndefinite, Anchor = view });

        public Snackbar SetAction(string text, Action<global::Android.Views.View> clickHandler)
        {
            s.ActionText = text;
            s.Action = clickHandler;
            return this;
        }

        public void Show()
        {
            lock (D.Snackbars) foreach (var o in D.Snackbars) o.Open = false;
            D.Add(D.Snackbars, s);
        }
    }
}
