/*
 * Base class for the app's activities: in OnCreate it applies an optional layout and toolbar, and
 * it gives subclasses helpers for dialogs, long toasts, connectivity and API-level checks,
 * navigation and a fading loading overlay. Subclasses choose the layout, back icon and overlay by
 * overriding LayoutResource, BackButtonIcon and progressBarHolder. The dialog and toast helpers
 * build their content on the calling thread and post the showing to the UI thread, so background
 * code can call them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Net;
using AndroidX.AppCompat.App;
using Android.OS;
using Android.Views.Animations;
using Android.Widget;
using Plugin.CurrentActivity;
using Android.Views;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace DortaVanCliente.Droid
{
    public abstract class BaseActivity : AppCompatActivity
    {
        public Toolbar Toolbar { get; set; }
        /// <summary>
        /// With the default 0 no content view is set, so the toolbar lookup returns null and all
        /// toolbar setup is skipped.
        /// </summary>
        protected virtual int LayoutResource => 0;

        /// <summary>
        /// Must be assigned before StartLoading or StopLoading runs, because both use it without a
        /// null check.
        /// </summary>
        protected virtual FrameLayout progressBarHolder { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {

            // Set our view from the "main" layout resource
            base.OnCreate(savedInstanceState);

            if (LayoutResource != 0)
                SetContentView(LayoutResource);
            // Get our toolbar from the layout resource,
            Toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            if (Toolbar != null)
            {
                // and attach it to the Activity's ActionBar
                SetSupportActionBar(Toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
                // Order matters here. The app logo replaces the up arrow enabled above as the
                // navigation icon, and a subclass's non-zero BackButtonIcon then replaces the logo
                // in turn.
                ActionBarIcon = Resource.Drawable.logo_app_180x120;
                if (BackButtonIcon != 0)
                    Toolbar.SetNavigationIcon(BackButtonIcon);
            }
        }


        protected int ActionBarIcon
        {
            set { Toolbar?.SetNavigationIcon(value); }
        }

        protected virtual int BackButtonIcon => 0;

        protected string ToolbarTitle
        {
            set
            {
                // SupportActionBar is only set in OnCreate when a toolbar was found, so without a
                // toolbar the title is ignored.
                if (Toolbar != null)
                {
                    SupportActionBar.Title = value;
                }
            }
        }

        /// <summary>
        /// The OK button only closes the dialog, and a null title shows as empty.
        /// </summary>
        public void SendMessage(string message, string title = null)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle(title ?? string.Empty)
                    .SetMessage(message)
                    .SetPositiveButton(Android.Resource.String.Ok, (sender, args) =>
                    {
                        //cancel
                    });
            RunOnUiThread(() =>
            {
                AlertDialog dialog = builder.Create();
                dialog.Show();
            });

        }

        public void SendToast(string message)
        {
            RunOnUiThread(() =>
            {
                Toast.MakeText(this, message, ToastLength.Long).Show();
            });

        }

        /// <summary>
        /// The labels are the literal Ok and the cancel string resource. The dialog stays
        /// cancelable, so closing it with Back calls confirmationAction with neither value.
        /// </summary>
        public void SendConfirmation(string message, string title, Action<bool> confirmationAction)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle(title ?? string.Empty)
                    .SetMessage(message)
                    .SetPositiveButton("Ok", (sender, args) =>
                    {
                        confirmationAction(true);
                    })
                    .SetNegativeButton(GetString(Resource.String.cancel), (sender, args) =>
                    {
                        confirmationAction(false);
                    });
            RunOnUiThread(() =>
            {
                AlertDialog dialog = builder.Create();
                dialog.Show();
            });
        }

        /// <summary>
        /// The labels are chosen by the caller and the dialog is non-cancelable. Back does not
        /// close it, so it ends only through a button that reports true or false.
        /// </summary>
        public void SendConfirmation(string message, string title, string okLabel, string cancelLabel, Action<bool> confirmationAction)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle(title ?? string.Empty)
                    .SetMessage(message)
                    .SetCancelable(false)
                    .SetPositiveButton(okLabel, (sender, args) =>
                    {
                        confirmationAction(true);
                    })
                    .SetNegativeButton(cancelLabel, (sender, args) =>
                    {
                        confirmationAction(false);
                    });
            RunOnUiThread(() =>
            {
                AlertDialog dialog = builder.Create();
                dialog.Show();
            });
        }

        /// <summary>
        /// Returns false when there is no active network; otherwise it returns that network's
        /// connected state.
        /// </summary>
        public bool IsInternetAvailable
        {
            get
            {
                var connectivityManager = (ConnectivityManager)GetSystemService(ConnectivityService);
                var activeConnection = connectivityManager.ActiveNetworkInfo;

                if (activeConnection == null)
                    return false;

                return activeConnection.IsConnected;
            }
        }

        /// <summary>
        /// Each ApiLevelNN property is true on that API level or newer; for example, ApiLevel21 on
        /// a level 23 device is true.
        /// </summary>
        public bool ApiLevel21
        {
            get
            {
                return Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop;
            }
        }

        public bool ApiLevel19
        {
            get
            {
                return Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat;
            }
        }

        public bool ApiLevel24
        {
            get
            {
                return Build.VERSION.SdkInt >= BuildVersionCodes.N;
            }
        }

        public bool ApiLevel26
        {
            get
            {
                return Build.VERSION.SdkInt >= BuildVersionCodes.O;
            }
        }

        public bool ValidateApiLevel(BuildVersionCodes minVersion)
        {
            return Build.VERSION.SdkInt >= minVersion;
        }

        /// <summary>
        /// Starts T and then may finish. When endTask is set it wins over end and finishes this
        /// activity and those below it in the task with the same affinity; end alone finishes only
        /// this one. A null flags list adds no flags.
        /// </summary>
        protected void RedirectTo<T>(bool end = false, bool endTask = false, List<ActivityFlags> flags = null) where T : BaseActivity
        {
            Intent intent = new Intent(this, typeof(T));
            flags?.ForEach(f => intent.AddFlags(f));
            StartActivity(intent);
            if (endTask)
                FinishAffinity();
            else if (end)
                Finish();
        }

        /// <summary>
        /// On API 24 and later it returns a new context built from the context's current
        /// configuration. Earlier levels write that same configuration back into the context's
        /// resources and return the context itself. Either way the configuration is read unchanged,
        /// so the locale stays as it is.
        /// </summary>
        private static Context UpdateBaseContextLocale(Context context)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                Configuration config = context.Resources.Configuration;
                return context.CreateConfigurationContext(config);
            }
            else
            {
                var config = context.Resources.Configuration;
                context.Resources.UpdateConfiguration(config, context.Resources.DisplayMetrics);
                return context;
            }
        }

        protected override void AttachBaseContext(Context @base)
        {
            Context context = UpdateBaseContextLocale(@base);
            base.AttachBaseContext(context);
        }

        /// <summary>
        /// Fades the overlay in over 200 ms. Unlike the fragment version it does not post to the UI
        /// thread, so it must be called on it.
        /// </summary>
        protected void StartLoading()
        {
            Animation inAnimation = new AlphaAnimation(0f, 1f) { Duration = 200 };
            progressBarHolder.Animation = inAnimation;
            progressBarHolder.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// With animate false the overlay is hidden without assigning a fade-out animation.
        /// </summary>
        protected void StopLoading(bool animate = true)
        {

            if (animate)
            {

                Animation outAnimation = new AlphaAnimation(1f, 0f) { Duration = 200 };
                progressBarHolder.Animation = outAnimation;
            }
            progressBarHolder.Visibility = ViewStates.Gone;
        }
    }
}
