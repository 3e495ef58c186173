/*
 * Keeps one lazily created CurrentActivityImplementation, which tracks the current BaseActivity
 * through an ActivityLifecycleContextListener registered on the Application. Init must run,
 * directly or through the Activity setter, before Activity returns anything but null.
 * ActivityStateChanged is raised through RaiseStateChanged, with the activity cast to
 * BaseActivity.
 */
using System;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using DortaVanCliente.Droid;



namespace Plugin.CurrentActivity
{
    public static class CurrentActivityDelegate
    {
        /// <summary>
        /// Implementation for Feature
        /// </summary>
        public static ICurrentActivity Instance
        {
            get
            {
                var ret = implementation.Value;
                if (ret == null)
                {
                    throw NotImplementedInReferenceAssembly();
                }
                return ret;
            }
        }

        /// <summary>
        /// PublicationOnly lets several threads run the factory at once on first access. The first
        /// stored result is the one every caller then sees.
        /// </summary>
        static Lazy<ICurrentActivity> implementation = new Lazy<ICurrentActivity>(() => CreateCurrentActivity(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static ICurrentActivity CreateCurrentActivity()
        {
            return new CurrentActivityImplementation();
        }

        internal static Exception NotImplementedInReferenceAssembly()
        {
            return
                new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
        }
    }

    [Android.Runtime.Preserve(AllMembers = true)]
    public class CurrentActivityImplementation : ICurrentActivity
    {
        ActivityLifecycleContextListener lifecycleListener;

        /// <summary>
        /// Returns null until the first Init or assignment creates the listener.
        /// </summary>
        public BaseActivity Activity
        {
            get
            {
                return lifecycleListener?.Activity;
            }
            set
            {
                // The first assignment also registers the listener. The assigned activity is stored on
                // the listener, which the getter reports until a later lifecycle step replaces it.
                if (lifecycleListener == null)
                {
                    Init(value, null);
                }
                else
                {
                    lifecycleListener.Activity = value;
                }
            }
        }


        public event EventHandler<ActivityEventArgs> ActivityStateChanged;

        internal void RaiseStateChanged(Activity activity, ActivityEvent ev)
        {
            // An activity that is not a BaseActivity arrives as null in the event args.
            ActivityStateChanged?.Invoke(this, new ActivityEventArgs(activity as BaseActivity, ev));
        }

        public Context AppContext => Application.Context;



        public void Init(Application application)
        {
            // Registers at most once per instance, so later calls with any application do nothing.
            if (lifecycleListener != null) return; //that was easy

            lifecycleListener = new ActivityLifecycleContextListener();

            application.RegisterActivityLifecycleCallbacks(lifecycleListener);
        }

        /// <summary>
        /// The bundle is ignored. The activity reaches its Application and becomes the current one.
        /// </summary>
        public void Init(Activity activity, Bundle bundle)
        {
            Init(activity.Application);
            // The same cast applies here, so an activity that is not a BaseActivity leaves
            // Activity null.
            lifecycleListener.Activity = activity as BaseActivity;
        }

    }

    public class ActivityEventArgs : EventArgs
    {

        internal ActivityEventArgs(BaseActivity activity, ActivityEvent ev)
        {
            Event = ev;
            Activity = activity;
        }

        public ActivityEvent Event { get; }

        public BaseActivity Activity { get; }
    }
}
