// Plays Android's launcher and the user: starts the app's [Application] and its MainLauncher activity on a main looper thread, runs the user's commands there and reads back the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.DrawerLayout.Widget;
using Google.Android.Material.Snackbar;
using Environment = System.Environment;

namespace HorseApp.Host
{
    /// <summary>
    /// The app in this process, driven as a user drives it. <see cref="Start"/> launches it; <see cref="Run"/> takes one command
    /// (screen, tap, drag, type, back, background, wait, reader, photo, barcode, location, push) and returns the screen once the app has settled.
    /// </summary>
    public sealed class AppDriver
    {
        static readonly object gate = new object();
        static Thread mainThread;

        readonly string appAssembly;
        int logMark, deviceMark;
        Snackbar seenSnackbar;

        /// <param name="dataDir">The app's data folder (preferences, files); HORSEAPP_DATA_DIR and HOME point there.</param>
        /// <param name="serverUrl">The server stand-in's base URL, or null to keep the environment's settings.</param>
        /// <param name="appAssembly">The assembly holding the app's [Application] and [Activity] classes.</param>
        public AppDriver(string dataDir, string serverUrl = null, string appAssembly = "VallaVel")
        {
            DataDir = Path.GetFullPath(dataDir);
            ServerUrl = serverUrl?.TrimEnd('/');
            this.appAssembly = appAssembly;
        }

        public string DataDir { get; }
        public string ServerUrl { get; }
        /// <summary>How long the app may take to settle after a command.</summary>
        public TimeSpan SettleLimit { get; set; } = TimeSpan.FromSeconds(10);
        /// <summary>How long `wait` waits for its text.</summary>
        public TimeSpan WaitLimit { get; set; } = TimeSpan.FromSeconds(20);

        /// <summary>Pairs a microchip reader with the phone: a Bluetooth device answering the SDK named (V8MSDK, VALBELIOSDK, OMNIMAXSDK).</summary>
        public static void AddReader(string name, string address, string sdk, bool ble = false, string protocol = null) =>
            JavaLibraries.Readers.Add(name, address, sdk, ble, protocol);

        /// <summary>Android starts the app: its [Application] (OnCreate), then its MainLauncher activity. Returns the screen.</summary>
        public string Start()
        {
            // The app's own files go to the Personal and LocalApplicationData folders, which .NET finds under HOME only when they exist.
            Directory.CreateDirectory(Path.Combine(DataDir, "Documents"));
            Directory.CreateDirectory(Path.Combine(DataDir, ".local", "share"));
            Environment.SetEnvironmentVariable("HORSEAPP_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("HOME", DataDir);
            Context.DataDirPath = DataDir;
            if (ServerUrl != null)
            {
                Environment.SetEnvironmentVariable("HORSEAPP_API_URL", ServerUrl);
                Environment.SetEnvironmentVariable("HORSEAPP_MOBILE_API_URL", ServerUrl + "/mobile-api");
                Environment.SetEnvironmentVariable("HORSEAPP_S3_URL", ServerUrl + "/s3");
                Environment.SetEnvironmentVariable("HORSEAPP_DATA_URL", ServerUrl + "/data");
            }
            // The Java libraries behind the app's bindings ship in its package: loaded, the JNI stand-in finds their classes.
            _ = typeof(JavaLibraries.Readers).Assembly;
            HttpWatch.Install();
            EnsureMainThread();
            OnMain(() =>
            {
                // A process that ran the app before: the old task goes away first.
                foreach (var a in Activity.Stack.ToList()) a.Finish();
                return 0;
            });
            OnMain(() =>
            {
                lock (Activity.Stack) Activity.Stack.Clear();
                lock (Dialog.Showing) Dialog.Showing.Clear();
                lock (ScreenLog.Entries) ScreenLog.Entries.Clear();
                lock (NotificationManager.Posted) NotificationManager.Posted.Clear();
                Snackbar.Current?.Dismiss();
                AndroidHUD.AndHUD.Shared.Dismiss();
                foreach (var p in Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Reverse())
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(p, false);
                logMark = 0;
                deviceMark = Xamarin.Essentials.DeviceActions.Log.Count;
                return 0;
            });
            OnMain(() => { AsUser(Launch); return 0; });
            Settle();
            return Output(true);
        }

        void Launch()
        {
            var types = AppTypes(Assembly.Load(appAssembly));
            var appType = types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute)));
            var app = appType == null ? (Application)Application.Context : Make<Application>(appType);
            app.OnCreate();
            var launcher = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new HostException($"{appAssembly} has no MainLauncher activity");
            app.StartActivity(new Intent(app, launcher).AddFlags(ActivityFlags.NewTask));
        }

        static Type[] AppTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        /// <summary>Makes an Android class as the runtime does: through its (IntPtr, JniHandleOwnership) constructor when it has one.</summary>
        static T Make<T>(Type type)
        {
            var jni = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            return (T)(jni != null ? jni.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }) : Activator.CreateInstance(type, true));
        }

        /// <summary>The screen now, with what happened since the last command's screen (toasts, opened links, crashes, …).</summary>
        public string Screen() => Output(false);

        /// <summary>Runs one command and returns the screen once the app has settled. A command the screen does not allow throws <see cref="HostException"/>.</summary>
        public string Run(string command)
        {
            command = command.Trim();
            var space = command.IndexOf(' ');
            var verb = (space < 0 ? command : command.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            OnMain(() =>
            {
                // A snackbar that was up for a whole command has timed out.
                var snack = Snackbar.Current;
                if (snack != null && snack == seenSnackbar && snack.Duration != Snackbar.LengthIndefinite) snack.Dismiss();
                seenSnackbar = snack;
                return 0;
            });
            switch (verb)
            {
                case "":
                    break;
                case "screen":
                    // "screen colors": the screen with the colours of its Forms text and calendar dates.
                    if (rest.Equals("colors", StringComparison.OrdinalIgnoreCase)) { Settle(); return Output(true, true); }
                    break;
                case "tap":
                    var m = Regex.Match(rest, @"^(.*?)\s+#(\d+)$");
                    var query = m.Success ? m.Groups[1].Value : rest;
                    int nth = m.Success ? int.Parse(m.Groups[2].Value) : 1;
                    OnMain(() => { var t = Find(query, false, nth); AsUser(t.Tap); return 0; });
                    break;
                case "drag":
                    var dm = Regex.Match(rest, @"^(\S+)\s+(-?[\d.]+)\s+(-?[\d.]+)\s+(-?[\d.]+)\s+(-?[\d.]+)$");
                    if (!dm.Success) throw new HostException("drag ID X Y X2 Y2");
                    float F(int g) => float.Parse(dm.Groups[g].Value, CultureInfo.InvariantCulture);
                    OnMain(() => { AsUser(() => Drag(dm.Groups[1].Value, F(2), F(3), F(4), F(5))); return 0; });
                    break;
                case "type":
                    var (target, text) = SplitTarget(rest);
                    var which = Regex.Match(text, @"^#(\d+)\s+(.*)$");
                    if (which.Success) text = Unquote(which.Groups[2].Value);
                    OnMain(() => { var t = Find(target, true, which.Success ? int.Parse(which.Groups[1].Value) : 1); AsUser(() => t.Type(text)); return 0; });
                    break;
                case "back":
                    OnMain(() => { AsUser(Back); return 0; });
                    break;
                case "background":
                    return Background();
                case "wait":
                    if (rest.Length == 0) throw new HostException("wait what?");
                    var end = DateTime.UtcNow + WaitLimit;
                    while (Output(false).IndexOf(Unquote(rest), StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        if (DateTime.UtcNow > end) throw new HostException($"{Quote(rest)} did not show within {WaitLimit.TotalSeconds:0} s\n{Output(true)}");
                        Thread.Sleep(100);
                    }
                    break;
                case "reader":
                    if (!JavaLibraries.Readers.Read(Unquote(rest))) throw new HostException("no reader is connected to the app");
                    break;
                case "photo":
                    var file = Path.GetFullPath(Unquote(rest));
                    if (!File.Exists(file)) throw new HostException("no such picture: " + file);
                    Android.Hardware.Camera.PicturePath = file;
                    Plugin.Media.CrossMedia.NextPicture = file;
                    break;
                case "barcode":
                    OnMain(() => { AsUser(() => ZXing.Mobile.MobileBarcodeScanner.Show(Unquote(rest))); return 0; });
                    break;
                case "location":
                    // The user turns the location off and refuses the app its permission, or is somewhere.
                    var refused = Xamarin.Essentials.Permissions.Refused;
                    if (rest == "off")
                    {
                        lock (refused) refused.Add(nameof(Xamarin.Essentials.Permissions.LocationWhenInUse));
                        Xamarin.Essentials.Geolocation.DeviceLocation = null;
                        break;
                    }
                    var ll = rest.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (ll.Length != 2 || !double.TryParse(ll[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                        || !double.TryParse(ll[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
                        throw new HostException("location LAT LNG | location off");
                    lock (refused) refused.Remove(nameof(Xamarin.Essentials.Permissions.LocationWhenInUse));
                    Xamarin.Essentials.Geolocation.DeviceLocation = new Xamarin.Essentials.Location(lat, lng);
                    break;
                case "push":
                    Push(rest);
                    break;
                default:
                    throw new HostException($"unknown command {Quote(verb)} (screen, tap, drag, type, back, background, wait, reader, photo, barcode, location, push)");
            }
            Settle();
            return Output(true);
        }

        static string Quote(string s) => "\"" + s + "\"";
        static string Unquote(string s) => s.Length > 1 && s[0] == '"' && s[^1] == '"' ? s.Substring(1, s.Length - 2) : s;

        static (string target, string text) SplitTarget(string rest)
        {
            if (rest.StartsWith("\""))
            {
                int close = rest.IndexOf('"', 1);
                if (close < 0) throw new HostException("type TARGET TEXT");
                return (rest.Substring(1, close - 1), Unquote(rest.Substring(close + 1).Trim()));
            }
            int space = rest.IndexOf(' ');
            return space < 0 ? (rest, "") : (rest.Substring(0, space), Unquote(rest.Substring(space + 1).Trim()));
        }

        Target Find(string query, bool typing, int nth)
        {
            if (query.Length == 0) throw new HostException(typing ? "type TARGET TEXT" : "tap TARGET");
            var found = ScreenView.Read(Array.Empty<string>()).Find(Unquote(query), typing);
            if (found.Count < nth)
                throw new HostException($"nothing {(typing ? "to type into" : "to tap")} called {Quote(Unquote(query))}{(nth > 1 ? " #" + nth : "")} on the screen");
            return found[nth - 1];
        }

        /// <summary>The user leaves the app with the Home button and, once Android has seen it in the background, opens it again; whileAway runs in between.</summary>
        public string Background(Action whileAway = null)
        {
            OnMain(() => { AsUser(Activity.UserLeavesApp); return 0; });
            Thread.Sleep(1000);
            OnMain(() => { whileAway?.Invoke(); AsUser(Activity.UserReturnsToApp); return 0; });
            Settle();
            return Output(true);
        }

        /// <summary>The back key: a dialog takes it first, then an open drawer, then the top activity.</summary>
        static void Back()
        {
            var dialog = Dialog.Visible().LastOrDefault();
            if (dialog != null) { dialog.Cancel(); return; }
            if (ZXing.Mobile.MobileBarcodeScanner.Scanning) { ZXing.Mobile.MobileBarcodeScanner.Show(null); return; }
            var top = Activity.Top;
            if (top == null) throw new HostException("no activity to go back from");
            var drawer = Descendants(top.Window.DecorView).OfType<DrawerLayout>().FirstOrDefault(d => d.IsOpen);
            if (drawer != null) { drawer.CloseDrawer(null); return; }
            top.OnBackPressed();
        }

        /// <summary>A finger goes down on the view (by its id name) at x, y, moves to x2, y2 and is lifted there.</summary>
        static void Drag(string id, float x, float y, float x2, float y2)
        {
            var view = Activity.Top == null ? null : Descendants(Activity.Top.Window.DecorView)
                .FirstOrDefault(v => v.Visibility == ViewStates.Visible && v.Id > 0 && Android.Content.Res.Resources.NameOf(v.Id) == "id/" + id);
            if (view == null) throw new HostException($"nothing to drag called {Quote(id)} on the screen");
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, x, y));
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, x2, y2));
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, x2, y2));
        }

        static IEnumerable<View> Descendants(View v)
        {
            yield return v;
            if (v is ViewGroup g)
                foreach (var c in g.Children)
                    foreach (var d in Descendants(c)) yield return d;
        }

        /// <summary>A push notification arrives: {"data": {...}, "notification": {"title", "body"}}, or a flat object taken as the data.</summary>
        void Push(string json)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            string title = null, body = null;
            try
            {
                using var doc = JsonDocument.Parse(Unquote(json));
                var root = doc.RootElement;
                string Str(JsonElement e) => e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
                if (root.TryGetProperty("notification", out var n))
                {
                    if (n.TryGetProperty("title", out var t)) title = Str(t);
                    if (n.TryGetProperty("body", out var b)) body = Str(b);
                }
                var fields = root.TryGetProperty("data", out var d) ? d : root;
                foreach (var p in fields.EnumerateObject())
                    if (!(fields.Equals(root) && p.Name == "notification")) data[p.Name] = Str(p.Value);
            }
            catch (JsonException e) { throw new HostException("push JSON: " + e.Message); }
            var type = AppTypes(Assembly.Load(appAssembly)).FirstOrDefault(t => typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract)
                ?? throw new HostException($"{appAssembly} has no push service");
            var service = type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null) as Firebase.Messaging.FirebaseMessagingService
                ?? Make<Firebase.Messaging.FirebaseMessagingService>(type);
            service.Deliver(new Firebase.Messaging.RemoteMessage(Guid.NewGuid().ToString("N"), data, title, body));
        }

        /// <summary>The user's action, run as Android runs a handler: what the app throws crashes it (written to the screen log).</summary>
        static void AsUser(Action action)
        {
            try { action(); }
            catch (HostException) { throw; }
            catch (Exception e)
            {
                if (e is TargetInvocationException { InnerException: { } inner }) e = inner;
                Console.Error.WriteLine("[crash] " + e);
                AndroidEnvironment.RaiseUnhandled(e);
                ScreenLog.Add("crash", e.GetType().Name + ": " + e.Message);
            }
        }

        string Output(bool consume, bool colors = false) => OnMain(() =>
        {
            List<string> events;
            lock (ScreenLog.Entries)
                events = ScreenLog.Entries.Skip(logMark).Where(e => !e.StartsWith("[dialog]") && !e.StartsWith("[snackbar]") && !e.StartsWith("[notification]")).ToList();
            var device = Xamarin.Essentials.DeviceActions.Log;
            events.AddRange(device.Skip(deviceMark).Select(d => "[device] " + d));
            var text = ScreenView.Read(events, colors).ToString();
            if (consume)
            {
                lock (ScreenLog.Entries) logMark = ScreenLog.Entries.Count;
                deviceMark = device.Count;
            }
            return text;
        });

        /// <summary>Waits until the app is idle: no request to the server in flight, no loader, and the screen unchanged for a moment.</summary>
        void Settle()
        {
            var end = DateTime.UtcNow + SettleLimit;
            string last = null;
            int stable = 0;
            while (DateTime.UtcNow < end)
            {
                var now = Output(false);
                bool busy = HttpWatch.InFlight > 0 || Android.OS.Handler.DelayedPending > 0 || AndroidHUD.AndHUD.Shared.ShownOn != null;
                stable = !busy && now == last ? stable + 1 : 0;
                if (stable >= 5) return;
                last = now;
                Thread.Sleep(40);
            }
        }

        /// <summary>The app's main thread: a looper started once for the process.</summary>
        static void EnsureMainThread()
        {
            lock (gate)
            {
                if (mainThread != null) return;
                mainThread = new Thread(() => Looper.MainLooper.Loop()) { IsBackground = true, Name = "main" };
                mainThread.Start();
                while (Looper.MainLooper.Thread == null) Thread.Sleep(1);
            }
        }

        T OnMain<T>(Func<T> work)
        {
            if (Looper.MainLooper.Thread == Thread.CurrentThread) return work();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            new Handler(Looper.MainLooper).Post(() =>
            {
                try { done.SetResult(work()); }
                catch (Exception e) { done.SetException(e); }
            });
            if (!((IAsyncResult)done.Task).AsyncWaitHandle.WaitOne(SettleLimit + WaitLimit))
                throw new HostException("the app's main thread is blocked");
            return done.Task.GetAwaiter().GetResult();
        }
    }

    /// <summary>Counts the app's HTTP requests in flight, through the diagnostics every HttpClient reports to.</summary>
    sealed class HttpWatch : IObserver<System.Diagnostics.DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        static int inFlight, installed;
        public static int InFlight => Volatile.Read(ref inFlight);

        public static void Install()
        {
            if (Interlocked.Exchange(ref installed, 1) == 0) System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        public void OnNext(System.Diagnostics.DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this);
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref inFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref inFlight);
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }
}
