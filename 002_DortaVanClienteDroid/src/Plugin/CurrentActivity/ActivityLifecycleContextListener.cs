/*
 * Registered as the application's lifecycle callback, it stores the newest created or resumed
 * activity in a weak reference, so the stored activity can still be collected. Only Created and
 * Resumed change the stored activity; the other callbacks only forward their event.
 */
using System;
using Android.App;
using Android.OS;
using DortaVanCliente.Droid;

namespace Plugin.CurrentActivity
{
    /// <summary>
    /// Keeps the activity last created or resumed and reports every lifecycle step to the
    /// current-activity implementation.
    /// </summary>
    public class ActivityLifecycleContextListener : Java.Lang.Object, Application.IActivityLifecycleCallbacks
    {
        readonly WeakReference<BaseActivity> currentActivity = new WeakReference<BaseActivity>(null);

        public BaseActivity Activity
        {
            // Null when nothing was stored or the activity has been collected.
            get => currentActivity.TryGetTarget(out var activity) ? activity : null;
            set => currentActivity.SetTarget(value);
        }

        /// <summary>
        /// The cast throws InvalidCastException if CurrentActivityDelegate.Instance is not a
        /// CurrentActivityImplementation.
        /// </summary>
        void Raise(Activity activity, ActivityEvent ev)
        {
            ((CurrentActivityImplementation)CurrentActivityDelegate.Instance).RaiseStateChanged(activity, ev);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            // The `as` cast gives null for an activity that does not derive from BaseActivity, so
            // Activity reports null while that activity is in front.
            currentActivity.SetTarget(activity as BaseActivity);
            Raise(activity, ActivityEvent.Created);
        }

        public void OnActivityResumed(Activity activity)
        {
            currentActivity.SetTarget(activity as BaseActivity);
            Raise(activity, ActivityEvent.Resumed);
        }

        public void OnActivityPaused(Activity activity) => Raise(activity, ActivityEvent.Paused);

        public void OnActivityDestroyed(Activity activity) => Raise(activity, ActivityEvent.Destroyed);

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) => Raise(activity, ActivityEvent.SaveInstanceState);

        public void OnActivityStarted(Activity activity) => Raise(activity, ActivityEvent.Started);

        public void OnActivityStopped(Activity activity) => Raise(activity, ActivityEvent.Stopped);
    }
}
