// Stand-in for Mono.Android's views and widgets: Android.Views(.Animations/.InputMethods), Android.Widget, Android.Text,
// Android.Animation and the placeholder namespaces Android.Text.Util and Android.Preferences.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;
using static Android.Host.Sys;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Register("android/view/View")]
    public class View : Java.Lang.Object
    {
        internal ViewGroup Parent;
        internal bool Focused;

        /// <summary>
        /// Id starts at 0 here, while an Android view starts at View.NO_ID, which is -1.
        /// </summary>
        public int Id { get; set; }
        public Context Context { get; internal set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public Java.Lang.Object Tag { get; set; }
        public Animations.Animation Animation { get; set; }
        /// <summary>
        /// Each view here has a token from creation, while Android returns null until the view is
        /// attached to a window.
        /// </summary>
        public OS.IBinder WindowToken { get; } = new Token();
        public event EventHandler Click;

        internal bool HasClick => Click != null;
        internal bool IsShown => Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown);
        internal virtual void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        public T FindViewById<T>(int id) where T : View => (T)Find(id);
        internal View Find(int id) => All().FirstOrDefault(v => v.Id == id);

        internal IEnumerable<View> All()
        {
            yield return this;
            if (this is ViewGroup g)
                foreach (var k in g.Kids.ToList())
                    foreach (var v in k.All()) yield return v;
        }

        /// <summary>
        /// Always returns true and takes focus even when disabled or not visible, whereas Android
        /// returns false for a view that cannot take focus.
        /// </summary>
        public bool RequestFocus()
        {
            var root = this;
            while (root.Parent != null) root = root.Parent;
            foreach (var v in root.All()) v.Focused = false;
            Focused = true;
            return true;
        }

        /// <summary>
        /// Each call returns a new animator, whereas Android hands back the same animator for a
        /// given view.
        /// </summary>
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator();
        /// <summary>
        /// The colour is ignored, while Android repaints the background; SetBackgroundDrawable
        /// below likewise ignores its drawable.
        /// </summary>
        public void SetBackgroundColor(Color color) { }
        public void SetBackgroundDrawable(Graphics.Drawables.Drawable d) { }

        /// <summary>Type, contents and state, for the phone's screen.</summary>
        internal string Describe()
        {
            var p = new List<string>();
            var f = new List<string>();
            Info(p, f);
            if (Visibility != ViewStates.Visible) f.Add(Visibility.ToString().ToLowerInvariant());
            if (!Enabled) f.Add("disabled");
            if (Focused) f.Add("focused");
            return string.Join(" ", new[] { GetType().Name }.Concat(p)) + (f.Count > 0 ? " (" + string.Join(", ", f) + ")" : "");
        }

        internal virtual void Info(List<string> p, List<string> f) { }
        internal static string Q(string s) => "\"" + s?.Replace("\n", "\\n") + "\"";

        sealed class Token : Java.Lang.Object, OS.IBinder { }
    }

    public abstract class ViewGroup : View
    {
        internal readonly List<View> Kids = new List<View>();

        /// <summary>
        /// A view that still has another parent is added without complaint, where Android's addView
        /// throws an IllegalStateException.
        /// </summary>
        internal void AddView(View v)
        {
            v.Parent = this;
            Kids.Add(v);
        }

        internal void RemoveAllViews()
        {
            foreach (var k in Kids) k.Parent = null;
            Kids.Clear();
        }
    }

    public class InflateException : Java.Lang.Exception
    {
        public InflateException(string message) : base(message) { }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;
        LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public static LayoutInflater FromContext(Context context) => From(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var v = D.R.Inflate(resource, context);
            if (root == null || !attachToRoot) return v;
            root.AddView(v);
            return root;
        }
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
    }

    /// <summary>Animations do nothing, but a listener still hears the start and the end.</summary>
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        internal ViewPropertyAnimator() { }
        public ViewPropertyAnimator Rotation(float value) => this;
        public ViewPropertyAnimator Alpha(float value) => this;
        public ViewPropertyAnimator TranslationY(float value) => this;

        public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener listener)
        {
            if (listener != null)
                D.Post(() =>
                {
                    // The listener gets null for the animator, while Android passes it a non-null
                    // Animator.
                    listener.OnAnimationStart(null);
                    listener.OnAnimationEnd(null);
                });
            return this;
        }
    }
}

namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
    }

    public class AlphaAnimation : Animation
    {
        /// <summary>
        /// Both alpha values are dropped, so only Duration is kept; Android fades between them.
        /// </summary>
        public AlphaAnimation(float fromAlpha, float toAlpha) { }
    }
}

namespace Android.Views.InputMethods
{
    [Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// Hides nothing and ignores the token and flags, while Android asks the input method to
        /// hide the soft keyboard.
        /// </summary>
        public bool HideSoftInputFromWindow(OS.IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}

namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
        public interface IAnimatorListener : IJavaObject
        {
            void OnAnimationStart(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationCancel(Animator animation);
            void OnAnimationRepeat(Animator animation);
        }
    }
}

namespace Android.Text
{
    public interface IEditable : IJavaObject
    {
        int Length();
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    internal sealed class Editable : Java.Lang.Object, IEditable
    {
        readonly string s;
        public Editable(string s) { this.s = s; }
        public int Length() => s.Length;
        public override string ToString() => s;
    }
}

namespace Android.Text.Util
{
    public static class Linkify { }
}

namespace Android.Preferences
{
    public static class PreferenceManager { }
}

namespace Android.Widget
{
    [Register("android/widget/TextView")]
    public class TextView : View
    {
        string text = "";

        /// <summary>Setting it tells the AfterTextChanged listeners, as on Android.</summary>
        public string Text
        {
            get => text;
            set
            {
                text = value ?? "";
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(text)));
            }
        }

        public string Hint { get; set; }
        public string Error { get; set; }
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        /// <summary>
        /// The colour is ignored; Android changes the text colour.
        /// </summary>
        public void SetTextColor(Color color) { }
        internal void SetTextSilently(string t) => text = t;

        internal override void Info(List<string> p, List<string> f)
        {
            if (text != "" || Hint == null) p.Add(Q(text));
            else p.Add("hint=" + Q(Hint));
            if (Error != null) p.Add("error=" + Q(Error));
        }
    }

    [Register("android/widget/EditText")] public class EditText : TextView { }
    [Register("android/widget/Button")] public class Button : TextView { }

    public abstract class CompoundButton : Button
    {
        public bool Checked { get; set; }

        internal override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }

        internal override void Info(List<string> p, List<string> f)
        {
            base.Info(p, f);
            f.Add(Checked ? "checked" : "unchecked");
        }
    }

    [Register("android/widget/CheckBox")] public class CheckBox : CompoundButton { }

    [Register("android/widget/ImageView")]
    public class ImageView : View
    {
        internal int Image;
        internal string Source;

        public void SetImageResource(int resId)
        {
            Image = resId;
            Source = null;
        }

        internal override void Info(List<string> p, List<string> f)
        {
            if (Source != null) p.Add("src=" + Source);
            else if (Image != 0) p.Add("image=" + (D.DrawableName(Image) ?? Image.ToString()));
        }
    }

    [Register("android/widget/ImageButton")] public class ImageButton : ImageView { }
    [Register("android/widget/ProgressBar")] public class ProgressBar : View { }

    [Register("android/widget/FrameLayout")]
    public class FrameLayout : ViewGroup
    {
        internal AndroidX.Fragment.App.Fragment Hosted;
        internal override void Info(List<string> p, List<string> f) { if (Hosted != null) p.Add("[" + Hosted.Summary + "]"); }
    }

    [Register("android/widget/LinearLayout")] public class LinearLayout : ViewGroup { }
    [Register("android/widget/RelativeLayout")] public class RelativeLayout : ViewGroup { }
    [Register("android/widget/ScrollView")] public class ScrollView : FrameLayout { }

    public abstract class AdapterView : ViewGroup
    {
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        internal void RaiseItemSelected(int position) => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }

    /// <summary>Like Android, it reports the first item as selected at its first layout after the adapter is set.</summary>
    [Register("android/widget/Spinner")]
    public class Spinner : AdapterView
    {
        ISpinnerAdapter adapter;
        int told = -1;

        public ISpinnerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                SelectedItemPosition = value?.Count > 0 ? 0 : -1;
                told = -1;
                D.Post(() => { if (SelectedItemPosition >= 0) SelectItem(SelectedItemPosition); });
            }
        }

        public int SelectedItemPosition { get; private set; } = -1;

        internal void SelectItem(int n)
        {
            SelectedItemPosition = n;
            if (n == told) return;
            told = n;
            RaiseItemSelected(n);
        }

        internal override void Info(List<string> p, List<string> f)
        {
            var items = Enumerable.Range(0, adapter?.Count ?? 0).Select(i => (i == SelectedItemPosition ? "*" : "") + adapter.GetItem(i));
            p.Add("[" + string.Join(", ", items) + "]");
        }
    }

    public interface ISpinnerAdapter : IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
    }

    public abstract class BaseAdapter : Java.Lang.Object, ISpinnerAdapter
    {
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public abstract int Count { get; }
    }

    /// <summary>Keeps the list it is given by reference.</summary>
    public class ArrayAdapter<T> : BaseAdapter
    {
        readonly Context context;
        readonly IList<T> items;

        /// <summary>
        /// textViewResourceId is ignored and GetView builds a bare TextView, whereas Android
        /// inflates that layout for each item.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            items = objects;
        }

        public void SetDropDownViewResource(int resource) { }
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Wrap(items[position]);
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent) => new TextView { Context = context, Text = items[position]?.ToString() };
        public override int Count => items.Count;
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        string text;
        /// <summary>
        /// The context and duration are ignored; only the text is kept.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() => D.Add(D.Toasts, text);
    }
}
