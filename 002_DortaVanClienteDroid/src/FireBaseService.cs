/*
 * Receives push tokens and messages from Firebase Messaging and keeps the latest token under "fb"
 * and the latest message body under "fb_m" in one shared-preferences file. Each message body is
 * parsed into an id and flags and sent as a local "MyData" broadcast. When no in-app receiver
 * takes that broadcast, the same extras go into a system notification that opens MainActivity and
 * plays an alert sound. HandleIntent is overridden so that intents with extras are also rebuilt
 * into messages and passed through OnMessageReceived.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Util;
using AndroidX.Core.App;
using AndroidX.LocalBroadcastManager.Content;
using Firebase.Messaging;
using System;

namespace DortaVanCliente.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseService : FirebaseMessagingService
    {
        static readonly string TAG = "FirebaseService";

        // Set in OnCreate; OnMessageReceived needs it to hand each message to in-app receivers.
        LocalBroadcastManager broadcaster;

        public override void OnCreate()
        {
            broadcaster = LocalBroadcastManager.GetInstance(this);
        }

        // Each new registration token is logged and then stored in preferences, where getToken
        // reads it.
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);

            Log.Verbose(TAG + " fcm", token);

            System.Console.WriteLine("NEW_TOKEN", token);
            SendRegistrationToServer(token);
        }

        // Returns "empty" while no token has been stored yet.
        public static string getToken(Android.Content.Context context)
        {
            return context.GetSharedPreferences("com.dortavan.cliente.APP_PREFERENCES", FileCreationMode.Private).GetString("fb", "empty") ?? "";
        }

        public static string getM(Android.Content.Context context)
        {
            return context.GetSharedPreferences("com.dortavan.cliente.APP_PREFERENCES", FileCreationMode.Private).GetString("fb_m", "empty") ?? "";
        }

        // Stores an empty string instead of removing the key, so getM afterwards returns "" rather
        // than "empty".
        public static void clearM(Android.Content.Context context)
        {
            context.GetSharedPreferences("com.dortavan.cliente.APP_PREFERENCES", FileCreationMode.Private).Edit().PutString("fb_m", "").Apply();
        }

        // Writes the token to shared preferences under "fb". Apply persists it asynchronously.
        private void SendRegistrationToServer(string token)
        {
            ISharedPreferences sh = Android.App.Application.Context.GetSharedPreferences("com.dortavan.cliente.APP_PREFERENCES", FileCreationMode.Private);
            var editor = sh.Edit();

            editor.PutString("fb", token);
            editor.Apply();
        }

        // The body is comma-separated. The first field is the notification id and later fields are
        // flags. For example, "LlegoChofer,false,true" gives id "LlegoChofer", isServicioQUEUE
        // false and isCancelacion true, and leaves isCancelacionChofer unset. A message rebuilt
        // from the intent's extras by HandleIntent carries the body as the "gcm.notification.body"
        // data entry; a message with no body at all is ignored.
        public override void OnMessageReceived(RemoteMessage message)
        {
            var body = message.GetNotification()?.Body;
            if (body == null && !message.Data.TryGetValue("gcm.notification.body", out body))
                return;
            ISharedPreferences sh = Android.App.Application.Context.GetSharedPreferences("com.dortavan.cliente.APP_PREFERENCES", FileCreationMode.Private);
            var editor = sh.Edit();
            // The raw body is saved before parsing, so getM can read the last message later even
            // when the broadcast below finds a receiver.
            editor.PutString("fb_m", body);
            editor.Apply();
            Log.Debug(TAG +" extra OnMessageReceived", "Notification Message Body: " + body);

            Intent i = new Intent("MyData");
            Bundle b = new Bundle();
            i.PutExtra("mensaje", body);

            // A body with one field, or with more than four, matches no case and carries no flags,
            // only the id below.
            string[] val = body.Split(',');
            switch (val.Length)
            {

                case 4:
                    b.PutBoolean("isCancelacionChofer", val[3].Equals("true"));
                    goto case 3;
                case 3:
                    b.PutBoolean("isCancelacion", val[2].Equals("true"));
                    goto case 2;
                case 2:
                    b.PutBoolean("isServicioQUEUE", val[1].Equals("true"));
                    break;
            }
            // Split always yields at least one element, so val[0] exists even for an empty body.
            b.PutString("notificacionId", val[0]);
            i.PutExtras(b);

            // SendBroadcast returns false when no receiver is registered for the "MyData" action.
            // Only then is a system notification shown, so a message is never both delivered
            // in-app and notified.
            if (!broadcaster.SendBroadcast(i))
            {
                SendNotification(val[0], b);
            }
        }

        // Three known ids map to fixed Spanish texts, and any other id is shown as is. The extras
        // are forwarded so MainActivity gets the same flags the broadcast would carry. SingleTop
        // reuses a MainActivity already on top instead of starting another.
        void SendNotification(string messageBody, Bundle b)
        {
            switch (messageBody)
            {
                case "finishServiceCalificarChofer":
                    messageBody = "Tu viaje ha concluido, califica a tu conductor";
                    break;
                case "LlegoChofer":
                    messageBody = "Tu conductor ha llegado";
                    break;
                case "ConductorAceptaViaje":
                    messageBody = "Tu conductor ha aceptado el viaje";
                    break;
            }
            Intent intent = new Intent(this, typeof(MainActivity));
            intent.SetAction("android.intent.action.VIEW");
            intent.AddFlags(ActivityFlags.SingleTop);
            intent.PutExtras(b);
            // Reusing NOTIFICATION_ID with CancelCurrent replaces any earlier pending intent, and
            // Notify with that same id replaces the shown notification. As a result, only the
            // latest message's extras stay reachable.
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, MainActivity.NOTIFICATION_ID, intent, PendingIntentFlags.CancelCurrent);

            var notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.logo)
                .SetContentTitle("DortaVan")
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetDefaults(NotificationCompat.DefaultAll)
                .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Alarm))
                .SetContentIntent(pendingIntent);

            var notificationManager = NotificationManagerCompat.From(this);
            notificationManager.Notify(MainActivity.NOTIFICATION_ID, notificationBuilder.Build());
            MediaPlayer player = MediaPlayer.Create(this, Resource.Raw.alert);
            // Releases the player once the alert sound has finished.
            player.Completion += (s, e) => player.Release();
            player.Start();
        }

        // With extras present, every extra is copied as a string into a new RemoteMessage and
        // handed to OnMessageReceived. Any exception falls back to the base handling, for example
        // an extra whose value is null and whose ToString call throws, or an error inside
        // OnMessageReceived.
        public override void HandleIntent(Intent intent)
        {
            try
            {
                if (intent.Extras != null)
                {
                    var builder = new RemoteMessage.Builder("FirebaseService");

                    foreach (string key in intent.Extras.KeySet())
                    {
                        builder.AddData(key, intent.Extras.Get(key).ToString());
                    }

                    this.OnMessageReceived(builder.Build());
                }
                else
                {
                    base.HandleIntent(intent);
                }
            }
            catch (Exception)
            {
                base.HandleIntent(intent);
            }
        }
    }
}
