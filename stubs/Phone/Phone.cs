// The text-mode phone (no SDK counterpart): parses a person's commands and prints the top screen after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Host;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace TextPhone
{
    public class Phone
    {
        int toasts, snacks, notes, crashes;

        public Phone(Device device) { Device = device; }

        public Device Device { get; }

        /// <summary>The app in a folder: the assembly whose ResourceDesigner attribute marks it as the application.</summary>
        public static Assembly FindApp(string dir) => Directory.GetFiles(dir, "*.dll").Select(f =>
        {
            try { return Assembly.LoadFrom(f); } catch (Exception) { return null; }
        }).FirstOrDefault(a => a != null && a.GetCustomAttribute<ResourceDesignerAttribute>()?.IsApplication == true)
            ?? throw new HostException("no app assembly in " + dir);

        public string Boot(Assembly app) => Do(() => Device.Boot(app));

        /// <summary>Runs one command and returns what the phone prints.</summary>
        public string Run(string command)
        {
            var parts = command.Trim().Split(' ', 2);
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            var a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int N(int i) => int.Parse(a[i], CultureInfo.InvariantCulture);
            double F(int i) => double.Parse(a[i], CultureInfo.InvariantCulture);
            var d = Device;
            return Do(parts[0] switch
            {
                "tap" when rest == "snackbar" => d.TapSnackbar,
                "tap" => () => d.Tap(rest),
                "type" => () => d.Type(a[0], rest.Substring(a[0].Length).TrimStart()),
                "check" => () => d.Check(rest),
                "select" => () => d.Select(a[0], N(1)),
                "row" => () => d.Row(a[0], N(1), a.Length > 2 ? a[2] : null),
                "dialog" when rest == "ok" => d.DialogOk,
                "dialog" when rest == "cancel" => d.DialogCancel,
                "back" => d.Back,
                "up" => d.Up,
                "gps" => () => d.Gps(F(0), F(1)),
                "deny" => d.Deny,
                "grant" => d.Grant,
                "scan" => () => d.Scan(rest),
                "pick" => () => d.Pick(rest),
                "push" => () => d.Push(rest),
                "notification" => d.TapNotification,
                "restart" => d.Restart,
                "screen" => () => { },
                _ => () => throw new HostException("unknown command: " + command.Trim()),
            });
        }

        string Do(Action action)
        {
            var sb = new StringBuilder();
            try { action(); }
            catch (HostException e) { sb.AppendLine("! " + e.Message); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { sb.AppendLine("! bad arguments"); }
            if (!Device.WaitIdle()) sb.AppendLine("! the app is still busy");
            return Screen(sb) + News();
        }

        public string Screen() => Screen(new StringBuilder());

        string Screen(StringBuilder sb)
        {
            var d = Device;
            string s = null;
            d.Read(() =>
            {
                var top = d.Top;
                if (top == null) sb.AppendLine("== (no app screen) ==");
                else if (top.GetType().Name == "ExternalActivity")
                    sb.AppendLine("== (another app: " + top.Intent.Action + ") -- pick <file> or back ==");
                else
                {
                    sb.AppendLine("== " + top.GetType().Name + " ==");
                    if (d.ContentView(top) is View root) Walk(root, sb);
                    if (d.OpenDialogFragment is { } df)
                    {
                        sb.AppendLine("-- DIALOG " + df.GetType().Name + " --");
                        if (df.View != null) Walk(df.View, sb);
                    }
                    if (d.OpenDialog is { } dialog) sb.AppendLine("DIALOG " + dialog);
                }
                if (d.OpenSnackbar is { Indefinite: true } x)
                    sb.AppendLine("SNACKBAR " + x.Text + (x.ActionText != null ? " [" + x.ActionText + "]" : ""));
                s = sb.ToString();
            });
            return s;
        }

        void Walk(View v, StringBuilder sb)
        {
            var d = Device;
            var id = d.IdName(v);
            if (id != null || (v is TextView t && t.Text != ""))
                sb.AppendLine("  " + (id != null ? "[" + id + "] " : "") + d.Describe(v));
            if (v.Visibility != ViewStates.Visible) return;
            if (v is RecyclerView rv)
            {
                var rows = d.Rows(rv);
                for (int i = 0; i < rows.Count; i++)
                    sb.AppendLine("    row " + i + ": " + string.Join(" | ", Texts(rows[i])));
                return;
            }
            foreach (var k in d.Children(v)) Walk(k, sb);
        }

        System.Collections.Generic.IEnumerable<string> Texts(View v)
        {
            if (v.Visibility != ViewStates.Visible) yield break;
            if (v is TextView t && t.Text != "") yield return t.Text;
            foreach (var k in Device.Children(v))
                foreach (var s in Texts(k)) yield return s;
        }

        /// <summary>Toasts, snackbars, notifications and crashes that appeared since the last print.</summary>
        string News()
        {
            var d = Device;
            var sb = new StringBuilder();
            lock (d.Toasts) for (; toasts < d.Toasts.Count; toasts++) sb.AppendLine("TOAST " + d.Toasts[toasts]);
            lock (d.Snackbars)
                for (; snacks < d.Snackbars.Count; snacks++)
                    if (!d.Snackbars[snacks].Indefinite) sb.AppendLine("SNACKBAR " + d.Snackbars[snacks].Text);
            lock (d.Notifications)
                for (; notes < d.Posted.Count; notes++) sb.AppendLine("NOTIFICATION " + d.Posted[notes].Title + ": " + d.Posted[notes].Text);
            lock (d.Crashes)
                for (; crashes < d.Crashes.Count; crashes++)
                {
                    var e = d.Crashes[crashes];
                    sb.AppendLine("CRASH " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
                }
            return sb.ToString();
        }
    }
}
