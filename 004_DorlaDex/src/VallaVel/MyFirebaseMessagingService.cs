using System;
using Android.App;
using Android.Content;
using DalviZo;
using Firebase.Messaging;
using ObdeTix.Extensions;

namespace VallaVel
{
    /// <summary>
    /// Receives the push notifications and the device token. A notification tapped opens the app
    /// with the message under the "data" extra, which the home screen acts on (a scanned horse).
    /// </summary>
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        const string DeviceTokenKey = "DeviceTokenKey";
        const string ChannelId = "horseapp_notifications";

        static MyFirebaseMessagingService _instance;

        /// <summary>
        /// The service the system started, or one made for sending the token.
        /// </summary>
        public static MyFirebaseMessagingService Instance => _instance ?? new MyFirebaseMessagingService();

        public MyFirebaseMessagingService()
        {
            _instance = this;
        }

        public override void OnNewToken(string token)
        {
            Xamarin.Essentials.Preferences.Set(DeviceTokenKey, token);
            if (User.Instance.IsLogged)
            {
                SendTokenToBackend();
            }
        }

        /// <summary>
        /// Registers this device's token for the logged user, so the server can notify it.
        /// </summary>
        public void SendTokenToBackend()
        {
            string token = Xamarin.Essentials.Preferences.Get(DeviceTokenKey, null);
            if (token == null)
            {
                Console.WriteLine("MyFirebaseMessagingService - no device token yet");
                return;
            }
            ObdeTix_Application.Instance.MyUserService.SendDeviceTokenToServer(token);
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
            intent.PutExtra("data", message);
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.CreateNotificationChannel(new NotificationChannel(ChannelId, "app_name".t(), NotificationImportance.Default));
            var notification = new Notification.Builder(this, ChannelId)
                .SetContentTitle(message.GetNotification()?.Title ?? "app_name".t())
                .SetContentText(message.GetNotification()?.Body)
                .SetSmallIcon(Resource.Mipmap.icon)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .Build();
            notificationManager.Notify(message.MessageId?.GetHashCode() ?? 0, notification);
        }
    }
}
