/*
 * Declares the lifecycle events an activity can report, and a contract for tracking the current
 * BaseActivity, the application context and lifecycle changes, set up from an application or from
 * an activity.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using DortaVanCliente.Droid;
using Plugin.CurrentActivity;

public enum ActivityEvent
{
    Created,
    Resumed,
    Paused,
    Destroyed,
    SaveInstanceState,
    Started,
    Stopped
}
public interface ICurrentActivity
{
    BaseActivity Activity { get; set; }
    Context AppContext { get; }
    event EventHandler<ActivityEventArgs> ActivityStateChanged;
    void Init(Application application);
    void Init(Activity activity, Bundle bundle);
}
