// Stand-in for the Android system itself (no SDK counterpart): the device, its UI thread, the app process, the
// activity stack, resources and the inputs a person or a test gives the phone.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Android.Host
{
    /// <summary>A user error on the device (no such view, nothing to answer ...).</summary>
    public sealed class HostException : System.Exception { public HostException(string m) : base(m) { } }

    public sealed class Snack
    {
        public string Text, ActionText;
        public bool Indefinite, Open = true;
        internal Action<View> Action;
        internal View Anchor;
    }

    public sealed class Note
    {
        public int Id;
        public string Title, Text;
        public Intent Intent;
        public bool AutoCancel;
    }

    /// <summary>The phone: one app process at a time, its UI thread, and what the person does to it.</summary>
    public sealed class Device
    {
        public static Device Current { get; private set; }

        public Device(string dataDir)
        {
            DataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(DataDir);
            HttpWatch.Start();
            Current?.P?.Ui.Quit();
            Current = this;
        }

        public string DataDir { get; }
        public bool PermissionsGranted { get; set; } = true;
        public bool GpsEnabled { get; set; } = true;
        public (double Lat, double Lng)? Position { get; set; }
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(100);
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(15);
        public List<string> Toasts { get; } = new List<string>();
        public List<Snack> Snackbars { get; } = new List<Snack>();
        public List<Note> Notifications { get; } = new List<Note>();
        public List<Note> Posted { get; } = new List<Note>();
        public List<System.Exception> Crashes { get; } = new List<System.Exception>();
        public Assembly App { get; private set; }
        public string PackageName => App?.GetName().Name.ToLowerInvariant();
        internal bool Rationale;
        internal Proc P;
        internal Res R;
        int workers;

        // ---- process ----

        public void Boot(Assembly app)
        {
            P?.Ui.Quit();
            Current = this;
            App = app;
            R = new Res(app);
            Statics.Reset(app);
            P = new Proc(Crash);
            Call(() =>
            {
                var at = app.GetTypes().FirstOrDefault(t => t.IsSubclassOf(typeof(Application)) && t.IsDefined(typeof(ApplicationAttribute)));
                P.App = at == null ? new Application()
                    : (Application)Activator.CreateInstance(at, IntPtr.Zero, Runtime.JniHandleOwnership.DoNotTransfer);
                P.App.OnCreate();
                var main = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                    ?? throw new HostException("no MainLauncher activity");
                var i = new Intent(P.App, main).SetAction(Intent.ActionMain);
                i.AddFlags(ActivityFlags.NewTask);
                Launch(null, i, -1);
            });
            // The push token is a random value kept in the data folder, not one issued by
            // Firebase. OnNewToken therefore runs only on a boot where that file is missing, and
            // never again after restarts.
            var token = Path.Combine(DataDir, "fcm_token");
            if (!File.Exists(token) && MessagingService() != null)
            {
                File.WriteAllText(token, Guid.NewGuid().ToString("N"));
                var svc = CreateService(MessagingService());
                Worker(() => svc.OnNewToken(File.ReadAllText(token)));
            }
            WaitIdle();
        }

        /// <summary>The app process dies and starts again; files in the data folder stay.</summary>
        public void Restart() => Boot(App);

        public IReadOnlyList<Activity> Activities => P.Stack.ToList();
        public Activity Top => P?.Stack.LastOrDefault();
        public Dialog OpenDialog => Top?.Windows.LastOrDefault() as Dialog;
        public DialogFragment OpenDialogFragment => Top?.Windows.OfType<DialogFragment>().LastOrDefault();

        // ---- threads and idling ----

        internal bool OnUi => P?.Ui.OnThread == true;
        internal void Post(Action a) => P.Ui.Post(_ => a(), null);
        /// <summary>Work is queued for the UI or the thread pool (where the app's awaits continue), an HTTP request is out, or a worker runs.</summary>
        public bool Busy => !(P?.Ui.Idle ?? true) || ThreadPool.PendingWorkItemCount > 0 || HttpWatch.InFlight > 0 || Volatile.Read(ref workers) > 0;

        internal void Crash(System.Exception e)
        {
            lock (Crashes) Crashes.Add(e);
        }

        internal void Worker(Action a)
        {
            Interlocked.Increment(ref workers);
            Task.Run(() =>
            {
                try { a(); }
                catch (System.Exception e) { Crash(e); }
                finally { Interlocked.Decrement(ref workers); }
            });
        }

        /// <summary>Runs on the UI thread and waits for it; app exceptions are recorded as crashes.</summary>
        internal void Call(Action a)
        {
            if (OnUi) { a(); return; }
            System.Exception ex = null;
            using var done = new ManualResetEventSlim();
            P.Ui.Post(_ => { try { a(); } catch (System.Exception e) { ex = e; } finally { done.Set(); } }, null);
            if (!done.Wait(Timeout)) throw new HostException("the UI thread is blocked");
            if (ex is HostException) throw ex;
            if (ex != null) Crash(ex);
        }

        /// <summary>Runs on the UI thread, then waits until the app is idle.</summary>
        public void Run(Action a) { Call(a); WaitIdle(); }

        /// <summary>Runs on the UI thread without waiting for idle (to read the screen).</summary>
        public void Read(Action a) => Call(a);

        /// <summary>Waits until the UI queue is empty, no HTTP request is in flight and no worker runs, for a quiet window.</summary>
        public bool WaitIdle()
        {
            var sw = Stopwatch.StartNew();
            var quiet = Stopwatch.StartNew();
            while (sw.Elapsed < Timeout)
            {
                if (Busy) quiet.Restart();
                else if (quiet.Elapsed >= Quiet) return true;
                Thread.Sleep(5);
            }
            return false;
        }

        public bool WaitFor(Func<bool> condition, TimeSpan? timeout = null)
        {
            var sw = Stopwatch.StartNew();
            while (sw.Elapsed < (timeout ?? Timeout))
            {
                bool ok = false;
                Call(() => ok = condition());
                if (ok) return true;
                Thread.Sleep(20);
            }
            return false;
        }

        // ---- what a person does ----

        public View Find(string id)
        {
            View v = null;
            Call(() => v = FindOnUi(id));
            return v;
        }

        public T Find<T>(string id) where T : View => (T)Find(id);

        View FindOnUi(string id)
        {
            var top = Top ?? throw new HostException("no activity is open");
            var n = R.IdOf(id);
            if (n == null) throw new HostException("no id named " + id);
            foreach (var df in top.Windows.OfType<DialogFragment>().Reverse())
                if (df.View?.Find(n.Value) is View dv) return dv;
            return top.ContentView?.Find(n.Value) ?? throw new HostException("no view " + id + " on " + top.GetType().Name);
        }

        View Touchable(string id)
        {
            if (OpenDialog != null) throw new HostException("a dialog is open: answer it with dialog ok|cancel");
            var v = FindOnUi(id);
            if (!v.IsShown) throw new HostException(id + " is not visible");
            if (!v.Enabled) throw new HostException(id + " is disabled");
            return v;
        }

        public void Tap(string id) => Run(() => Touchable(id).PerformClick());

        public void Type(string id, string text) => Run(() =>
        {
            if (Touchable(id) is not TextView t) throw new HostException(id + " takes no text");
            t.RequestFocus();
            t.Text = text;
        });

        public void Check(string id) => Run(() =>
        {
            if (Touchable(id) is not CompoundButton c) throw new HostException(id + " is not a check box");
            c.PerformClick();
        });

        public void Select(string id, int n) => Run(() =>
        {
            if (Touchable(id) is not Spinner s) throw new HostException(id + " is not a spinner");
            if (s.Adapter == null || n < 0 || n >= s.Adapter.Count) throw new HostException("no item " + n);
            s.SelectItem(n);
        });

        /// <summary>Taps row n of a list: the view with the given id inside it, else the first clickable view of the row.</summary>
        public void Row(string list, int n, string id = null) => Run(() =>
        {
            if (Touchable(list) is not AndroidX.RecyclerView.Widget.RecyclerView rv) throw new HostException(list + " is not a list");
            var rows = rv.Rows;
            if (n < 0 || n >= rows.Count) throw new HostException(list + " has no row " + n);
            var row = rows[n];
            View v = id == null ? row.All().FirstOrDefault(x => x.HasClick)
                : row.Find(R.IdOf(id) ?? throw new HostException("no id named " + id));
            if (v == null) throw new HostException("row " + n + " has no " + (id ?? "clickable view"));
            if (!v.IsShown || !v.Enabled) throw new HostException("that view is not tappable");
            v.PerformClick();
        });

        public void DialogOk() => Run(() => (OpenDialog ?? throw new HostException("no dialog open")).Press(true));

        public void DialogCancel() => Run(() => (OpenDialog ?? throw new HostException("no dialog open")).Press(false));

        /// <summary>The newest snackbar still shown on the top activity.</summary>
        public Snack OpenSnackbar
        {
            get { lock (Snackbars) return Snackbars.LastOrDefault(x => x.Open && x.Anchor?.Context == Top && Top != null); }
        }

        public void TapSnackbar() => Run(() =>
        {
            var s = OpenSnackbar;
            if (s?.Action == null) throw new HostException("no snackbar action");
            s.Open = false;
            s.Action(s.Anchor);
        });

        public void Back() => Run(() =>
        {
            var top = Top ?? throw new HostException("no activity is open");
            var w = top.Windows.LastOrDefault();
            if (w is Dialog d) { if (d.Cancelable) d.Dismiss(); }
            else if (w is DialogFragment df) { if (df.Cancelable) df.Dismiss(); }
            else top.OnBackPressed();
        });

        public void Up() => Run(() =>
        {
            if (Top is not AndroidX.AppCompat.App.AppCompatActivity a || a.SupportActionBar == null) throw new HostException("no toolbar with a home button");
            a.OnOptionsItemSelected(new MenuItem(Android.Resource.Id.Home));
        });

        public void Gps(double lat, double lng)
        {
            Position = (lat, lng);
            List<TaskCompletionSource<(double, double)>> w;
            lock (fixWaiters) { w = fixWaiters.ToList(); fixWaiters.Clear(); }
            Run(() => w.ForEach(t => t.TrySetResult((lat, lng))));
        }

        readonly List<TaskCompletionSource<(double, double)>> fixWaiters = new List<TaskCompletionSource<(double, double)>>();

        internal Task<(double, double)> NextFix()
        {
            var t = new TaskCompletionSource<(double, double)>();
            lock (fixWaiters) fixWaiters.Add(t);
            return t.Task;
        }

        public void Deny() { PermissionsGranted = false; }
        public void Grant() { PermissionsGranted = true; Rationale = false; }

        public void Scan(string text)
        {
            var s = P.Scanner ?? throw new HostException("no scanner is scanning");
            if (s.Paused) throw new HostException("the scanner is paused");
            Worker(() => s.Handler(new ZXing.Result(text)));
            WaitIdle();
        }

        /// <summary>Answers the open camera (copies the file to its output) or gallery request (returns the file).</summary>
        public void Pick(string file) => Run(() =>
        {
            if (Top is not ExternalActivity x || (x.Kind != "camera" && x.Kind != "gallery")) throw new HostException("no camera or gallery request is open");
            var path = Path.GetFullPath(file);
            if (!File.Exists(path)) throw new HostException("no file " + file);
            var data = new Intent();
            if (x.Kind == "camera")
            {
                var target = (x.Intent.Extras?.Get(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri)?.Path
                    ?? throw new HostException("the camera request has no output");
                File.Copy(path, target, true);
                data = null;
            }
            else data.SetData(Android.Net.Uri.FromFile(new Java.IO.File(path)));
            x.SetResult(Result.Ok, data);
            x.Finish();
        });

        public void Push(string text)
        {
            var t = MessagingService() ?? throw new HostException("the app has no messaging service");
            var svc = CreateService(t);
            var i = new Intent("com.google.firebase.MESSAGING_EVENT");
            i.PutExtra("from", "push");
            i.PutExtra("google.message_id", Guid.NewGuid().ToString("N"));
            i.PutExtra("gcm.notification.body", text);
            Worker(() => svc.HandleIntent(i));
            WaitIdle();
        }

        public void TapNotification() => Run(() =>
        {
            Note n;
            lock (Notifications) n = Notifications.LastOrDefault() ?? throw new HostException("no notification");
            if (n.AutoCancel) lock (Notifications) Notifications.Remove(n);
            if (n.Intent == null) return;
            n.Intent.AddFlags(ActivityFlags.NewTask);
            Launch(null, n.Intent, -1);
        });

        Type MessagingService() => App.GetTypes().FirstOrDefault(t =>
            t.IsSubclassOf(typeof(Firebase.Messaging.FirebaseMessagingService)) && t.IsDefined(typeof(ServiceAttribute)));

        Firebase.Messaging.FirebaseMessagingService CreateService(Type t)
        {
            var s = (Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(t);
            Call(s.OnCreate);
            return s;
        }

        internal ComponentName StartService(Intent i)
        {
            // Each call builds and creates a new service instance and never calls OnStartCommand
            // or OnDestroy. An IntentService's work runs on its own pool task, so several intents
            // can be handled at once. Android instead reuses a running service, and an
            // IntentService handles intents one at a time.
            var s = (Service)Activator.CreateInstance(i.Component);
            Call(s.OnCreate);
            if (s is IntentService w) Worker(() => w.OnHandleIntent(i));
            return new ComponentName();
        }

        internal void Notify(Note n)
        {
            lock (Notifications)
            {
                Notifications.RemoveAll(x => x.Id == n.Id);
                Notifications.Add(n);
                Posted.Add(n);
            }
        }

        internal void Add<T>(List<T> list, T item) { lock (list) list.Add(item); }

        // ---- activity stack (UI thread) ----

        internal void Start(Context from, Intent intent, int requestCode) => Post(() => Launch(from as Activity, intent, requestCode));

        internal void Launch(Activity caller, Intent it, int req)
        {
            var s = P.Stack;
            var t = it.Component;
            var f = it.Flags;
            if (f.HasFlag(ActivityFlags.NewTask) && f.HasFlag(ActivityFlags.ClearTask))
                foreach (var a in s.ToArray()) Remove(a, false);
            else if (t != null)
            {
                var mode = t.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? 0;
                var old = s.LastOrDefault(a => a.GetType() == t && !a.Finishing);
                bool singleTop = mode == Content.PM.LaunchMode.SingleTop || f.HasFlag(ActivityFlags.SingleTop);
                if (old != null && (mode == Content.PM.LaunchMode.SingleTask || f.HasFlag(ActivityFlags.ClearTop)))
                {
                    foreach (var a in s.Skip(s.IndexOf(old) + 1).Reverse().ToArray()) Remove(a, false);
                    if (mode == Content.PM.LaunchMode.SingleTask || singleTop) { Renew(old, it); return; }
                    Remove(old, false);
                }
                else if (singleTop && old != null && old == Top) { Renew(old, it); return; }
            }
            var top = Top;
            Pause(top);
            // An intent with no component always opens an ExternalActivity that shows nothing.
            // Android would instead resolve it to a matching app or throw
            // ActivityNotFoundException.
            var act = t == null ? new ExternalActivity() : (Activity)Activator.CreateInstance(t);
            act.Intent = it;
            act.RequestCode = req;
            act.Caller = req >= 0 ? caller : null;
            s.Add(act);
            act.Attach(P.App);
            // The activity always gets a null saved state and never gets OnStart, OnStop or
            // OnRestart. Only the application's callbacks hear of starts and stops, and
            // OnActivityStarted fires only when a stopped activity comes back. Android calls these
            // on the activity itself and reports every start.
            act.OnCreate(null);
            Resume(act);
            if (top != null && s.Contains(top))
            {
                top.Stopped = true;
                P.App.Each(c => c.OnActivityStopped(top));
                if (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) Remove(top, false);
            }
        }

        void Renew(Activity a, Intent it)
        {
            Pause(a);
            a.OnNewIntent(it);
            Resume(a);
        }

        internal void Pause(Activity a)
        {
            if (a == null || !a.Resumed) return;
            a.Resumed = false;
            a.OnPause();
            foreach (var f in a.Fragments) f.OnPause();
        }

        internal void Resume(Activity a)
        {
            if (a == null || a.Resumed || a.Finishing || a != Top) return;
            if (a.Stopped) { a.Stopped = false; P.App.Each(c => c.OnActivityStarted(a)); }
            var rs = a.Results.ToList();
            a.Results.Clear();
            foreach (var (code, result, data) in rs) a.OnActivityResult(code, result, data);
            a.Resumed = true;
            a.OnResume();
            foreach (var f in a.Fragments) f.OnResume();
        }

        internal void Remove(Activity a, bool settle)
        {
            var s = P.Stack;
            if (!s.Contains(a)) return;
            bool wasTop = a == Top;
            a.Finishing = true;
            Pause(a);
            s.Remove(a);
            if (a.Caller != null && s.Contains(a.Caller)) a.Caller.Results.Add((a.RequestCode, a.ResultCode, a.ResultData));
            if (settle && wasTop) Resume(Top);
            foreach (var w in a.Windows.ToArray()) if (w is Dialog d) d.Dismiss(); else ((DialogFragment)w).Dismiss();
            a.OnDestroy();
        }

        internal void FinishAffinity(Activity a) => Post(() =>
        {
            var s = P.Stack;
            int i = s.IndexOf(a);
            for (; i >= 0; i--) { s[i].Caller = null; Remove(s[i], false); }
            Resume(Top);
        });

        internal void RequestPermissions(Activity a, string[] perms, int code) => Post(() =>
        {
            bool resumed = a.Resumed;
            Pause(a);
            // Every requested permission gets the same answer from the device-wide
            // PermissionsGranted flag, and no dialog is shown. Android asks about each permission
            // and can remember a refusal.
            var r = perms.Select(_ => PermissionsGranted ? Content.PM.Permission.Granted : Content.PM.Permission.Denied).ToArray();
            if (!PermissionsGranted) Rationale = true;
            a.OnRequestPermissionsResult(code, perms, r);
            if (resumed) Resume(a);
        });

        // ---- reading the screen ----

        public string IdName(View v) => v.Id == 0 ? null : R.Name("Id", v.Id);
        public string DrawableName(int id) => R.Name("Drawable", id);
        public View ContentView(Activity a) => a.ContentView;
        public IEnumerable<View> Children(View v) => (v as ViewGroup)?.Kids ?? Enumerable.Empty<View>();
        public IReadOnlyList<View> Rows(AndroidX.RecyclerView.Widget.RecyclerView rv) => rv.Rows;
        public string Describe(View v) => v.Describe();
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int id) { ItemId = id; }
        public int ItemId { get; }
    }

    /// <summary>An activity of another app (camera, gallery, settings ...): it shows nothing and waits for back or pick.</summary>
    internal sealed class ExternalActivity : Activity
    {
        internal string Kind => Intent.Action switch
        {
            Android.Provider.MediaStore.ActionImageCapture => "camera",
            Intent.ActionGetContent or "android.intent.action.CHOOSER" => "gallery",
            _ => Intent.Action ?? "?",
        };
    }

    /// <summary>One run of the app process.</summary>
    internal sealed class Proc
    {
        public Proc(Action<System.Exception> crash) { Ui = new Looper(crash); }
        public readonly Looper Ui;
        public Application App;
        public readonly List<Activity> Stack = new List<Activity>();
        public readonly Dictionary<string, Prefs> Prefs = new Dictionary<string, Prefs>();
        public readonly Dictionary<Type, object> Singles = new Dictionary<Type, object>();
        public ZXing.Mobile.ZXingScannerFragment Scanner;

        public static T Single<T>() where T : class
        {
            var p = Device.Current.P;
            lock (p.Singles)
            {
                if (!p.Singles.TryGetValue(typeof(T), out var o)) p.Singles[typeof(T)] = o = Activator.CreateInstance(typeof(T), true);
                return (T)o;
            }
        }

        public static Prefs Store(string path)
        {
            var p = Device.Current.P;
            lock (p.Prefs)
            {
                if (!p.Prefs.TryGetValue(path, out var s)) p.Prefs[path] = s = new Prefs(path);
                return s;
            }
        }
    }

    /// <summary>The UI thread: one queue, and the SynchronizationContext the app's awaits resume on.</summary>
    internal sealed class Looper : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> q = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;
        readonly Action<System.Exception> crash;
        volatile bool dead;
        int pending;

        public Looper(Action<System.Exception> crash)
        {
            this.crash = crash;
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool OnThread => Thread.CurrentThread == thread;
        public bool Idle => Volatile.Read(ref pending) == 0;

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (cb, s) in q.GetConsumingEnumerable())
            {
                try { if (!dead) cb(s); }
                catch (System.Exception e) { crash(e); }
                finally { Interlocked.Decrement(ref pending); }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            if (dead) return;
            Interlocked.Increment(ref pending);
            try { q.Add((d, state)); }
            catch (InvalidOperationException) { Interlocked.Decrement(ref pending); }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (OnThread || dead) { if (!dead) d(state); return; }
            using var done = new ManualResetEventSlim();
            Post(_ => { try { d(state); } finally { done.Set(); } }, null);
            done.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;

        public void Quit()
        {
            dead = true;
            q.CompleteAdding();
        }
    }

    /// <summary>Counts HTTP requests in flight (HttpClient and WebClient), from their start until their reply is read,
    /// through the runtime's HTTP events.</summary>
    internal sealed class HttpWatch : System.Diagnostics.Tracing.EventListener
    {
        public static int InFlight;
        static HttpWatch it;

        public static void Start()
        {
            lock (typeof(HttpWatch)) it ??= new HttpWatch();
        }

        protected override void OnEventSourceCreated(System.Diagnostics.Tracing.EventSource source)
        {
            if (source.Name == "System.Net.Http") EnableEvents(source, System.Diagnostics.Tracing.EventLevel.Informational);
        }

        protected override void OnEventWritten(System.Diagnostics.Tracing.EventWrittenEventArgs e)
        {
            if (e.EventName == "RequestStart") Interlocked.Increment(ref InFlight);
            else if (e.EventName == "RequestStop") Interlocked.Decrement(ref InFlight);
        }
    }

    /// <summary>Resets the statics of the app and its own libraries to their values at first boot (a new process).
    /// The snapshot keeps pristine copies of the objects the type initializers made (a Lazy, a list ...).</summary>
    internal static class Statics
    {
        static Assembly app;
        static readonly HashSet<Assembly> scope = new HashSet<Assembly>();
        static readonly Dictionary<FieldInfo, object> snap = new Dictionary<FieldInfo, object>();
        static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);
        const BindingFlags Fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// A restart copies field values back from the first-boot snapshot instead of running type
        /// initializers again, as a real new process would. Statics of signed assemblies, of
        /// assemblies outside the app's folder and of generic types are never reset. A field that
        /// fails to copy or set keeps its current value.
        /// </summary>
        public static void Reset(Assembly a)
        {
            if (app == a)
            {
                foreach (var (f, v) in snap)
                    try
                    {
                        var fresh = Copy(v, new Dictionary<object, object>());
                        var cur = f.GetValue(null);
                        if (!f.IsInitOnly) f.SetValue(null, fresh);
                        else if (cur is Array ca) Array.Copy((Array)fresh, ca, ca.Length);
                        else if (cur != null && cur != fresh && !cur.GetType().IsValueType)
                            for (var t = cur.GetType(); t != null; t = t.BaseType)
                                foreach (var x in t.GetFields(Fields | BindingFlags.Instance)) x.SetValue(cur, x.GetValue(fresh));
                    }
                    catch (System.Exception) { }
                return;
            }
            app = a;
            snap.Clear();
            scope.Clear();
            foreach (var asm in Scope(a)) scope.Add(asm);
            foreach (var asm in scope)
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (var t in types.Where(x => !x.ContainsGenericParameters))
                    foreach (var f in t.GetFields(Fields | BindingFlags.Static))
                        if (!f.IsLiteral) try { snap[f] = Copy(f.GetValue(null), new Dictionary<object, object>()); } catch (System.Exception) { }
            }
        }

        /// <summary>A deep copy of the app's own objects, collections and Lazy values; anything else is shared.</summary>
        static object Copy(object o, Dictionary<object, object> seen)
        {
            if (o == null) return null;
            var t = o.GetType();
            if (!t.IsArray && !scope.Contains(t.Assembly) && t.Namespace?.StartsWith("System.Collections") != true
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Lazy<>))) return o;
            if (seen.TryGetValue(o, out var c)) return c;
            if (o is Array a)
            {
                var b = (Array)a.Clone();
                seen[o] = b;
                if (b.Rank == 1 && !t.GetElementType().IsPrimitive)
                    for (int i = 0; i < b.Length; i++) b.SetValue(Copy(a.GetValue(i), seen), i);
                return b;
            }
            seen[o] = c = clone.Invoke(o, null);
            for (; t != null; t = t.BaseType)
                foreach (var f in t.GetFields(Fields | BindingFlags.Instance))
                    if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum) f.SetValue(c, Copy(f.GetValue(o), seen));
            return c;
        }

        static IEnumerable<Assembly> Scope(Assembly app)
        {
            var dir = Path.GetDirectoryName(app.Location);
            var seen = new HashSet<string>();
            var q = new Queue<Assembly>();
            q.Enqueue(app);
            while (q.Count > 0)
            {
                var a = q.Dequeue();
                yield return a;
                foreach (var n in a.GetReferencedAssemblies())
                {
                    if (!seen.Add(n.Name) || n.GetPublicKeyToken()?.Length > 0) continue;
                    Assembly r;
                    try { r = Assembly.Load(n); } catch (System.Exception) { continue; }
                    if (r != typeof(Device).Assembly && Path.GetDirectoryName(r.Location) == dir) q.Enqueue(r);
                }
            }
        }
    }

    /// <summary>Shared preferences (and secure storage): one live map per file, written through on Apply/Commit.</summary>
    internal sealed class Prefs : Java.Lang.Object, ISharedPreferences
    {
        readonly string path;
        internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();

        public Prefs(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                Map[p.Name] = p.Value.ValueKind switch
                {
                    JsonValueKind.String => p.Value.GetString(),
                    JsonValueKind.True => true,
                    JsonValueKind.False => false,
                    JsonValueKind.Number => p.Value.TryGetInt32(out var i) ? (object)i : p.Value.GetInt64(),
                    _ => null,
                };
        }

        T Get<T>(string key, T def) { lock (Map) return Map.TryGetValue(key, out var v) ? (T)v : def; }
        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        internal void Change(Action<Dictionary<string, object>> a)
        {
            lock (Map)
            {
                a(Map);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonSerializer.Serialize(Map));
            }
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly Prefs p;
            readonly List<Action<Dictionary<string, object>>> ops = new List<Action<Dictionary<string, object>>>();
            public Editor(Prefs p) { this.p = p; }
            ISharedPreferencesEditor Op(Action<Dictionary<string, object>> a) { ops.Add(a); return this; }
            public ISharedPreferencesEditor PutString(string key, string value) => Op(m => m[key] = value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Op(m => m[key] = value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Op(m => m[key] = value);
            public ISharedPreferencesEditor Remove(string key) => Op(m => m.Remove(key));
            /// <summary>
            /// Edits run in the order they were called and are written to the file before Apply
            /// returns, and Commit always returns true. Android's editor applies removals first
            /// whatever the call order and writes to disk asynchronously on Apply. So a Remove
            /// after a Put of the same key deletes the key here, where Android keeps the put value.
            /// </summary>
            public void Apply() => p.Change(m => ops.ForEach(o => o(m)));
            public bool Commit() { Apply(); return true; }
        }
    }

    /// <summary>The app's resources as Android reads them: ids through its Resource class, layouts and strings from Resources/.</summary>
    internal sealed class Res
    {
        readonly Assembly app;
        readonly string dir;
        readonly Dictionary<(string, int), string> names = new Dictionary<(string, int), string>();
        readonly Dictionary<(string, string), int> ids = new Dictionary<(string, string), int>();
        readonly Dictionary<string, XElement> layouts = new Dictionary<string, XElement>();
        Dictionary<string, string> strings;
        static Dictionary<string, Type> registered;
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android", App = "http://schemas.android.com/apk/res-auto";

        public Res(Assembly app)
        {
            this.app = app;
            dir = Path.Combine(Path.GetDirectoryName(app.Location), "Resources");
            var rn = app.GetCustomAttribute<Runtime.ResourceDesignerAttribute>()?.FullName;
            var r = rn == null ? null : app.GetType(rn);
            foreach (var k in r?.GetNestedTypes() ?? Type.EmptyTypes)
                foreach (var f in k.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var v = (int)f.GetValue(null);
                    names[(k.Name, v)] = f.Name;
                    ids[(k.Name, f.Name)] = v;
                }
        }

        public string Name(string kind, int id) => names.TryGetValue((kind, id), out var n) ? n : null;

        public int? IdOf(string name) => ids.TryGetValue(("Id", name), out var v) ? v : null;

        int IdFor(string name)
        {
            if (ids.TryGetValue(("Id", name), out var v)) return v;
            // Ids declared in a layout but missing from the Resource class get invented numbers,
            // counted up from 0x7f0f0000 plus the number of known ids. They depend on inflation
            // order, unlike the fixed ids Android compiles in.
            v = 0x7f0f0000 + ids.Count;
            while (names.ContainsKey(("Id", v))) v++;
            ids[("Id", name)] = v;
            names[("Id", v)] = name;
            return v;
        }

        static Content.Res.Resources.NotFoundException NotFound(string what) => new Content.Res.Resources.NotFoundException(what);

        public string String(int id)
        {
            // The system OK string is always the English "OK", not text in the device's language.
            if (id == Android.Resource.String.Ok) return "OK";
            return StringNamed(Name("String", id) ?? throw NotFound("String resource ID #0x" + id.ToString("x")));
        }

        string StringNamed(string name)
        {
            if (strings == null)
            {
                strings = new Dictionary<string, string>();
                var vd = Path.Combine(dir, "values");
                foreach (var f in Directory.Exists(vd) ? Directory.GetFiles(vd, "*.xml") : Array.Empty<string>())
                    foreach (var e in XDocument.Load(f).Root.Elements("string"))
                        strings[(string)e.Attribute("name")] = Unescape(e.Value);
            }
            return strings.TryGetValue(name, out var s) ? s : throw NotFound("string/" + name);
        }

        static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length > 1 && s[0] == '"' && s[^1] == '"') s = s[1..^1];
            else s = System.Text.RegularExpressions.Regex.Replace(s, @"\s+", " ");
            var b = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
                if (s[i] == '\\' && i + 1 < s.Length) { i++; b.Append(s[i] == 'n' ? '\n' : s[i] == 't' ? '\t' : s[i]); }
                else b.Append(s[i]);
            return b.ToString();
        }

        string Text(string v) => v == null ? null : v.StartsWith("@string/") ? StringNamed(v.Substring(8))
            : v.StartsWith("@android:string/") ? v.Substring(16) : v;

        /// <summary>Builds the view tree of a layout; &lt;fragment&gt; elements are added to the activity's fragment manager.</summary>
        public View Inflate(int layout, Context ctx)
        {
            var name = Name("Layout", layout) ?? throw NotFound("Resource ID #0x" + layout.ToString("x"));
            if (!layouts.TryGetValue(name, out var x))
            {
                var f = Path.Combine(dir, "layout", name + ".xml");
                if (!File.Exists(f)) throw NotFound("layout/" + name);
                layouts[name] = x = XDocument.Load(f).Root;
            }
            return Build(x, ctx);
        }

        View Build(XElement e, Context ctx)
        {
            var tag = e.Name.LocalName;
            string Attr(string n) => (string)e.Attribute(A + n);
            var idName = Attr("id")?.Split('/').Last();
            if (tag == "fragment")
            {
                var fa = ctx as FragmentActivity ?? throw new InflateException("<fragment> needs an activity");
                var ft = Lookup(Attr("name") ?? Attr("class") ?? "", typeof(Fragment)) ?? throw new InflateException("Error inflating class fragment " + Attr("name"));
                var holder = new FrameLayout { Context = ctx };
                if (idName != null) holder.Id = IdFor(idName);
                fa.SupportFragmentManager.AddFromLayout(holder, (Fragment)Activator.CreateInstance(ft));
                return holder;
            }
            var t = tag == "view" ? Lookup(Attr("class") ?? "", typeof(View)) : Lookup(tag, typeof(View));
            if (t == null) throw new InflateException("Binary XML file: Error inflating class " + tag);
            var v = (View)Activator.CreateInstance(t, true);
            v.Context = ctx;
            if (idName != null) v.Id = IdFor(idName);
            // Only visibility, enabled, text, hint, checked and the layout manager are read from a
            // layout. Sizes, margins, styles, onClick and every other attribute are ignored.
            v.Visibility = Attr("visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
            if (Attr("enabled") == "false") v.Enabled = false;
            if (v is TextView tv)
            {
                tv.SetTextSilently(Text(Attr("text")) ?? "");
                tv.Hint = Text(Attr("hint"));
            }
            if (v is CompoundButton cb) cb.Checked = Attr("checked") == "true";
            if (v is AndroidX.RecyclerView.Widget.RecyclerView rv) rv.LayoutManagerName = (string)e.Attribute(App + "layoutManager");
            foreach (var c in e.Elements())
                (v as ViewGroup ?? throw new InflateException(tag + " cannot hold child views")).AddView(Build(c, ctx));
            return v;
        }

        /// <summary>A Java class name (bare widget names as Android resolves them) to the stand-in type or an app type.</summary>
        Type Lookup(string name, Type baseType)
        {
            if (registered == null)
            {
                var d = new Dictionary<string, Type>();
                foreach (var t in typeof(Res).Assembly.GetTypes())
                    if (t.GetCustomAttribute<Runtime.RegisterAttribute>() is { } r) d[r.Name] = t;
                registered = d;
            }
            var keys = name.Contains('.') ? new[] { name.Replace('.', '/') }
                : new[] { "android/widget/", "android/webkit/", "android/app/", "android/view/" }.Select(p => p + name).ToArray();
            foreach (var k in keys) if (registered.TryGetValue(k, out var t) && baseType.IsAssignableFrom(t)) return t;
            return app.GetTypes().FirstOrDefault(t => baseType.IsAssignableFrom(t) && !t.IsAbstract
                && (t.FullName == name || (t.Namespace?.ToLowerInvariant() + "." + t.Name) == name
                    || t.GetCustomAttribute<Runtime.RegisterAttribute>()?.Name == name.Replace('.', '/')));
        }
    }
}
