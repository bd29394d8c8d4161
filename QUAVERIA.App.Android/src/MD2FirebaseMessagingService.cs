/*
 * Turns each incoming Firebase message into a local notification that opens MainActivity. Every
 * key/value pair of the message's data payload is copied into the launch intent's extras, which is
 * how MainActivity receives "DeviceID". The title and body come from the message's notification
 * part, if it has one. On Android 8 and later a channel is created and bound first. Every
 * notification uses id 0, so a new one replaces the one already shown.
 */
using Android.App;
using Android.Content;
using Android.OS;

using Firebase.Messaging;

namespace QUAVERIA.App.Android
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MD2FirebaseMessagingService : FirebaseMessagingService
    {
        // On Android 8+ the notification is bound to this channel ID.
        const string CHANNEL_ID = "id";

        public override void OnMessageReceived(RemoteMessage message)
        {
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);

            // Extras are strings; MainActivity reads "DeviceID" from them with an "as string"
            // cast.
            if (message.Data != null)
                foreach (var item in message.Data)
                    intent.PutExtra(item.Key, item.Value);

            // Request code 0 is shared by every notification, so each new one reuses the same
            // pending intent slot; UpdateCurrent puts this message's extras in it.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);

            var notificationBuilder = new Notification.Builder(this)
                .SetSmallIcon(Resource.Drawable.ic_notification)
                .SetContentTitle(message.GetNotification()?.Title)
                .SetContentText(message.GetNotification()?.Body)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);

            var notificationManager = NotificationManager.FromContext(this);

            // Android 8 breaks notification
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // Android 8 notification channel creation
                var channel = new NotificationChannel(CHANNEL_ID, "Default", NotificationImportance.High);
                // Recreating a channel that already has this ID keeps the existing channel, so
                // doing this on each message is harmless.
                notificationManager.CreateNotificationChannel(channel);

                // Android 8 notification channel binding
                notificationBuilder = notificationBuilder.SetChannelId(CHANNEL_ID);
            }

            // The fixed id 0 means only the latest message's notification is visible at a time.
            notificationManager.Notify(0, notificationBuilder.Build());
        }
    }
}
