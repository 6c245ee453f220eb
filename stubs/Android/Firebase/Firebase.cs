// Stand-in for Firebase: Crashlytics (recorded exceptions and crashes stay as unsent reports in the app's data folder until sent or deleted) and Cloud Messaging (the service receiving pushes and tokens, the remote message).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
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
        static readonly object gate = new object();
        bool collectionEnabled = true;

        // A crash of the app (an exception its main thread does not catch) is a report too.
        FirebaseCrashlytics() => AndroidEnvironment.UnhandledExceptionRaiser += (s, e) => Record(e.Exception.GetType().Name + ": " + e.Exception.Message);

        /// <summary>The reports not sent yet, kept from one start of the app to the next.</summary>
        static string UnsentFile => Path.Combine(Android.Content.Context.DataDirPath, "crashlytics_unsent.json");

        static List<string> Unsent() => File.Exists(UnsentFile) ? JsonSerializer.Deserialize<List<string>>(File.ReadAllText(UnsentFile)) : new List<string>();

        static void Keep(List<string> reports)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(UnsentFile));
            File.WriteAllText(UnsentFile, JsonSerializer.Serialize(reports));
        }

        public void SetCrashlyticsCollectionEnabled(bool enabled) => collectionEnabled = enabled;

        public void RecordException(Java.Lang.Throwable throwable) => Record(throwable.ToString());

        void Record(string report)
        {
            Console.WriteLine("[crashlytics] " + report);
            lock (gate) Keep(Unsent().Append(report).ToList());
            if (collectionEnabled) SendUnsentReports();
        }

        public Android.Gms.Tasks.Task CheckForUnsentReports()
        {
            bool any;
            lock (gate) any = Unsent().Count > 0;
            return new Android.Gms.Tasks.Task(Task.FromResult<object>(any));
        }

        public void SendUnsentReports() => Clear("sent");
        public void DeleteUnsentReports() => Clear("deleted");

        static void Clear(string how)
        {
            lock (gate)
            {
                var reports = Unsent();
                if (reports.Count == 0) return;
                Keep(new List<string>());
                ScreenLog.Add("crashlytics", $"{reports.Count} crash report{(reports.Count > 1 ? "s" : "")} {how}");
            }
        }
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
