// Stand-in for Android.App's system services the app calls: the download manager (a real HTTP download into the app's files, then the DOWNLOAD_COMPLETE broadcast, sent also when the download fails; a query gives each download's status) and notifications (written to the screen log; tapping one sends its pending intent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public enum DownloadVisibility { Visible = 0, VisibleNotifyCompleted = 1, Hidden = 2 }
    [Flags] public enum PendingIntentFlags { UpdateCurrent = 134217728, Immutable = 67108864 }
    public enum NotificationImportance { Default = 3, High = 4 }
    public enum DownloadStatus { Successful = 8, Failed = 16 }

    public class DownloadManager : Java.Lang.Object
    {
        public const string ActionDownloadComplete = "android.intent.action.DOWNLOAD_COMPLETE", ExtraDownloadId = "extra_download_id", ColumnStatus = "status";
        static readonly HttpClient http = new HttpClient();
        static long nextId;
        static readonly Dictionary<long, CancellationTokenSource> running = new Dictionary<long, CancellationTokenSource>();
        static readonly Dictionary<long, DownloadStatus> statuses = new Dictionary<long, DownloadStatus>();
        readonly Context context;

        public DownloadManager(Context context) { this.context = context; }

        public long Enqueue(Request request)
        {
            long id = Interlocked.Increment(ref nextId);
            var cts = new CancellationTokenSource();
            lock (running) running[id] = cts;
            Task.Run(async () =>
            {
                var status = DownloadStatus.Failed;
                try
                {
                    var message = new HttpRequestMessage(HttpMethod.Get, request.Uri.ToString());
                    foreach (var h in request.Headers)
                        if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value)) { }
                    using var response = await http.SendAsync(message, cts.Token);
                    if (response.IsSuccessStatusCode)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(request.Destination));
                        await File.WriteAllBytesAsync(request.Destination, await response.Content.ReadAsByteArrayAsync(cts.Token), cts.Token);
                        status = DownloadStatus.Successful;
                    }
                }
                catch (HttpRequestException) { }
                catch (OperationCanceledException) { return; }
                lock (running) { running.Remove(id); statuses[id] = status; }
                if (request.Visibility == DownloadVisibility.VisibleNotifyCompleted)
                    ScreenLog.Add("notification", (status == DownloadStatus.Successful ? "Download complete: " : "Download unsuccessful: ") + Path.GetFileName(request.Destination));
                context.SendBroadcast(new Intent(ActionDownloadComplete).PutExtra(ExtraDownloadId, id));
            });
            return id;
        }

        /// <summary>
        /// Only downloads still running are cancelled and counted. A finished id, or one that is
        /// not known, gives 0 and keeps its status. Android's remove also deletes finished
        /// downloads and their files.
        /// </summary>
        public int Remove(params long[] ids)
        {
            int n = 0;
            lock (running)
                foreach (var id in ids)
                    if (running.Remove(id, out var cts)) { cts.Cancel(); n++; }
            return n;
        }

        /// <summary>A cursor with one row, holding the status column, for each asked download that has ended.</summary>
        public Android.Database.ICursor InvokeQuery(Query query)
        {
            // Downloads still running have no row here, unlike Android, which lists them with a
            // running or pending status.
            lock (running) return new StatusCursor(query.Ids.Where(statuses.ContainsKey).Select(id => (int)statuses[id]).ToList());
        }

        public class Query : Java.Lang.Object
        {
            /// <summary>
            /// A query whose filter is never set asks for no ids and gives an empty cursor, whereas
            /// Android's unfiltered query lists every download.
            /// </summary>
            internal long[] Ids = new long[0];
            public Query SetFilterById(params long[] ids) { Ids = ids; return this; }
        }

        class StatusCursor : Java.Lang.Object, Android.Database.ICursor
        {
            readonly List<int> rows;
            int position = -1;
            public StatusCursor(List<int> rows) { this.rows = rows; }
            public bool MoveToFirst() { position = 0; return rows.Count > 0; }
            public int GetColumnIndex(string columnName) => columnName == ColumnStatus ? 0 : -1;
            /// <summary>
            /// The column index is ignored, so any index gives the status.
            /// </summary>
            public int GetInt(int columnIndex) => rows[position];
        }

        public class Request : Java.Lang.Object
        {
            internal readonly List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
            internal string Destination;
            internal DownloadVisibility Visibility;
            public Request(Android.Net.Uri uri) { Uri = uri; }
            public Android.Net.Uri Uri { get; }
            public Request AddRequestHeader(string header, string value) { Headers.Add(new KeyValuePair<string, string>(header, value)); return this; }
            public Request SetAllowedOverRoaming(bool allowed) => this;
            public Request SetNotificationVisibility(DownloadVisibility visibility) { Visibility = visibility; return this; }
            public Request SetDestinationInExternalFilesDir(Context context, string dirType, string subPath)
            {
                Destination = System.IO.Path.Combine(context.GetExternalFilesDir(dirType).AbsolutePath, subPath);
                return this;
            }
        }
    }

    public class PendingIntent : Java.Lang.Object
    {
        readonly Context context;
        readonly Intent intent;
        PendingIntent(Context context, Intent intent) { this.context = context; this.intent = intent; }
        /// <summary>
        /// The request code and flags are ignored and each call makes a new object. Android uses
        /// them to find or update an existing pending intent.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent);
        public void Send() => context.StartActivity(intent);
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; }
        public string Id { get; }
        public string Name { get; }
    }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; private set; }
        public string Text { get; private set; }
        public PendingIntent ContentIntent { get; private set; }
        public bool AutoCancel { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public Builder(Context context, string channelId) { }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Notification Build() => n;
        }
    }

    /// <summary>The notification shade: what is posted is written to the screen log and kept in <see cref="Posted"/>.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public static readonly Dictionary<int, Notification> Posted = new Dictionary<int, Notification>();
        public void CreateNotificationChannel(NotificationChannel channel) { }
        public void Notify(int id, Notification notification)
        {
            lock (Posted) Posted[id] = notification;
            ScreenLog.Add("notification", $"{notification.Title} | {notification.Text}");
        }

        /// <summary>The user taps a posted notification.</summary>
        public static void Tap(int id)
        {
            Notification n;
            lock (Posted) { if (!Posted.TryGetValue(id, out n)) return; if (n.AutoCancel) Posted.Remove(id); }
            n.ContentIntent?.Send();
        }
    }
}

namespace Android.Content
{
    public partial class Context
    {
        /// <summary>Delivers to the receivers the app declares ([BroadcastReceiver] with an [IntentFilter] naming the action), on the main looper.</summary>
        public virtual void SendBroadcast(Intent intent)
        {
            var receivers = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));
            foreach (var type in receivers.ToList())
                Looper.MainLooper.Post(() => ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(this, intent));
        }

        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            // The folder lies under DataDirPath/files, in the app's own data folder, while Android
            // puts it in external storage. A null type gives that files folder itself.
            var path = System.IO.Path.Combine(DataDirPath, "files", type ?? "");
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}

namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryDownloads = "Download";
    }
}

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        int GetInt(int columnIndex);
    }
}
