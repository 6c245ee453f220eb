// Stand-in for Firebase: Crashlytics (recorded exceptions stay as unsent reports until sent or deleted) and Cloud Messaging (the service receiving pushes and tokens, the remote message).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object { }
}

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object { }
}

namespace Firebase.Crashlytics
{
    public class FirebaseCrashlytics : Java.Lang.Object
    {
        public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics();
        readonly List<Java.Lang.Throwable> unsent = new List<Java.Lang.Throwable>();
        bool collectionEnabled = true;

        public void SetCrashlyticsCollectionEnabled(bool enabled) => collectionEnabled = enabled;

        public void RecordException(Java.Lang.Throwable throwable)
        {
            Console.WriteLine("[crashlytics] " + throwable);
            lock (unsent) unsent.Add(throwable);
            if (collectionEnabled) SendUnsentReports();
        }

        public Android.Gms.Tasks.Task CheckForUnsentReports()
        {
            bool any;
            lock (unsent) any = unsent.Count > 0;
            return new Android.Gms.Tasks.Task(Task.FromResult<object>(any));
        }

        public void SendUnsentReports() { lock (unsent) { foreach (var t in unsent) Console.WriteLine("[crashlytics] sent: " + t.Message); unsent.Clear(); } }
        public void DeleteUnsentReports() { lock (unsent) unsent.Clear(); }
    }
}

namespace Firebase.Messaging
{
    /// <summary>The app's push service: the host delivers a push with <see cref="Deliver"/> and a token with OnNewToken.</summary>
    public abstract class FirebaseMessagingService : Service
    {
        protected FirebaseMessagingService() { }
        protected FirebaseMessagingService(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual void OnMessageReceived(RemoteMessage message) { }
        public virtual void OnNewToken(string token) { }
        public void Deliver(RemoteMessage message) => Android.OS.Looper.MainLooper.Post(() => OnMessageReceived(message));
    }

    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;
        public RemoteMessage(string messageId, IDictionary<string, string> data, string title = null, string body = null)
        {
            MessageId = messageId;
            Data = data ?? new Dictionary<string, string>();
            if (title != null || body != null) notification = new Notification(title, body);
        }

        public string MessageId { get; }
        public IDictionary<string, string> Data { get; }
        public Notification GetNotification() => notification;

        public class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body) { Title = title; Body = body; }
            public string Title { get; }
            public string Body { get; }
        }
    }
}
