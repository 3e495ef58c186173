/*
 * Base class for fragments that inflates the layout named by LayoutResource. It offers dialog,
 * toast and loading-overlay helpers matching the activity base, all routed through the hosting
 * Activity and its UI thread. Every helper uses Activity, so the fragment must be attached when
 * they are called.
 */
using System;

using Android.OS;
using Android.Views;

using AndroidX.Fragment.App;
using AndroidX.AppCompat.App;
using Android.Widget;
using Android.Views.Animations;

namespace DortaVanCliente.Droid
{
    public abstract class BaseFragment : Fragment, IFragmentVisible
    {
        /// <summary>
        /// Subclasses must override this with a real layout id, because OnCreateView inflates it as
        /// is and the default 0 names no layout.
        /// </summary>
        protected virtual int LayoutResource => 0;

        public virtual void BecameVisible()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to
            // container itself.
            return inflater.Inflate(LayoutResource, container, false);
        }

        public void SendMessage(string message, string title = null)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            builder.SetTitle(title ?? string.Empty)
                    .SetMessage(message)
                    .SetPositiveButton(Android.Resource.String.Ok, (sender, args) =>
                    {
                        //cancel
                    });

            Activity.RunOnUiThread(() =>
            {
                AlertDialog dialog = builder.Create();
                dialog.Show();
            });
        }

        public void SendToast(string message)
        {
            Activity.RunOnUiThread(() =>
            {
                Toast.MakeText(Activity, message, ToastLength.Long).Show();
            });
        }

        /// <summary>
        /// Converts milliseconds since 1970-01-01 UTC to a UTC DateTime; for example, 86,400,000
        /// gives 1970-01-02 00:00. A result outside DateTime's range makes AddMilliseconds throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static DateTime FromUnixTime(long unixTimeMillis)
        {
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.AddMilliseconds(unixTimeMillis);
        }

        /// <summary>
        /// Unlike the activity's overload of the same shape, this dialog stays cancelable, so Back
        /// closes it without calling confirmationAction.
        /// </summary>
        public void SendConfirmation(string message, string title, string okLabel, string cancelLabel, Action<bool> confirmationAction)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            builder.SetTitle(title ?? string.Empty)
                    .SetMessage(message)
                    .SetPositiveButton(okLabel, (sender, args) =>
                    {
                        confirmationAction(true);
                    })
                    .SetNegativeButton(cancelLabel, (sender, args) =>
                    {
                        confirmationAction(false);
                    });
            Activity.RunOnUiThread(() =>
            {
                AlertDialog dialog = builder.Create();
                dialog.Show();
            });
        }

        /// <summary>
        /// The caller passes the overlay on each call. The fade-in animation is created on the
        /// calling thread and applied on the UI thread.
        /// </summary>
        protected void StartLoading(FrameLayout _progressBarHolder)
        {

            Animation inAnimation = new AlphaAnimation(0f, 1f) { Duration = 200 };
            Activity.RunOnUiThread(() =>
            {
                _progressBarHolder.Animation = inAnimation;
                _progressBarHolder.Visibility = ViewStates.Visible;
            });
        }

        /// <summary>
        /// Posts up to two UI-thread actions in order, so a requested fade-out animation is
        /// assigned before the overlay is set to Gone.
        /// </summary>
        protected void StopLoading(FrameLayout _progressBarHolder, bool animate = true)
        {

            if (animate)
            {
                Animation outAnimation = new AlphaAnimation(1f, 0f) { Duration = 200 };

                Activity.RunOnUiThread(() =>
                {
                    _progressBarHolder.Animation = outAnimation;
                });
            }
            Activity.RunOnUiThread(() =>
            {
                _progressBarHolder.Visibility = ViewStates.Gone;
            });
        }


    }
}
