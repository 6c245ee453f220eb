// Stand-in for Android.App: the application, activities with their lifecycle, task stack and results, dialogs and toasts shown as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

    /// <summary>What the user would see besides the activities: toasts, dialogs, snackbars, opened links, as lines of text.</summary>
    public static class ScreenLog
    {
        public static readonly List<string> Entries = new List<string>();
        public static event Action<string> Added;
        public static void Add(string kind, string text)
        {
            var line = $"[{kind}] {text}";
            lock (Entries) Entries.Add(line);
            Console.WriteLine(line);
            Added?.Invoke(line);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public Type ParentActivity { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    public class Application : ContextWrapper
    {
        static Application current;
        readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() { current = this; }
        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { current = this; }

        internal static Application Instance => current;

        /// <summary>The application object (made plain when the host started none).</summary>
        public static Context Context => current ??= new Application();
        public override Context ApplicationContext => this;

        /// <summary>The app's label as the manifest takes it: the [Application] label, else the MainLauncher activity's.</summary>
        public static string Label
        {
            get
            {
                var types = (current?.GetType().Assembly ?? Assembly.GetEntryAssembly())?.GetTypes() ?? Type.EmptyTypes;
                return types.Select(t => t.GetCustomAttribute<ApplicationAttribute>()?.Label).FirstOrDefault(l => l != null)
                    ?? types.Select(t => t.GetCustomAttribute<ActivityAttribute>()).FirstOrDefault(a => a != null && a.MainLauncher)?.Label;
            }
        }

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Remove(callback);
        internal void Dispatch(Action<IActivityLifecycleCallbacks> call) { foreach (var c in callbacks.ToList()) call(c); }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class Service : ContextWrapper
    {
        public Service() { }
        public Service(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    /// <summary>An activity. The task's activities form <see cref="Stack"/>; starting, finishing and results run on the main looper as Android runs them.</summary>
    public class Activity : ContextWrapper
    {
        /// <summary>The task's back stack, top last.</summary>
        public static readonly List<Activity> Stack = new List<Activity>();
        public static Activity Top { get { lock (Stack) return Stack.LastOrDefault(); } }

        static int pendingLaunches;
        Activity caller;
        int requestCode = -1;
        Result resultCode = Result.Canceled;
        Intent resultData;
        View content;
        bool started, resumed, destroyed;

        public Activity() { }
        public Activity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Intent Intent { get; set; }
        public Application Application => (Application)Android.App.Application.Context;
        public override Context ApplicationContext => Android.App.Application.Context;
        public bool IsFinishing { get; private set; }
        public ScreenOrientation RequestedOrientation { get; set; }
        public IWindowManager WindowManager => Android.Views.WindowManager.Instance;
        public Display Display => Android.Views.WindowManager.Instance.DefaultDisplay;
        public Window Window { get; } = new Window();
        public View CurrentFocus => Window.DecorView.FindFocus();

        public virtual void SetContentView(int layoutResId) => SetContentView(LayoutInflater.From(this).Inflate(layoutResId, null));
        public virtual void SetContentView(View view)
        {
            Window.DecorView.RemoveAllViews();
            Window.DecorView.AddView(content = view);
        }
        public View FindViewById(int id) => Window.DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);
        public void RunOnUiThread(Action action) => Looper.MainLooper.Run(action);

        public void StartActivityForResult(Intent intent, int requestCode) => Launch(this, intent, requestCode);
        public void SetResult(Result resultCode) => SetResult(resultCode, null);
        public void SetResult(Result resultCode, Intent data) { this.resultCode = resultCode; resultData = data; }
        /// <summary>
        /// No permission prompt appears in this stub: each result is whatever CheckSelfPermission
        /// gives, posted straight to OnRequestPermissionsResult. Android instead asks the user
        /// about permissions not yet granted before it calls back.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            Looper.MainLooper.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => CheckSelfPermission(p)).ToArray()));
        /// <summary>
        /// Always false in this stub. Android returns true after the user has denied the permission
        /// once without choosing not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Looper.MainLooper.Post(() =>
            {
                bool wasTop = Top == this;
                PerformStop();
                OnDestroy();
                lock (Stack) Stack.Remove(this);
                if (caller != null && requestCode >= 0 && !caller.destroyed) caller.OnActivityResult(requestCode, resultCode, resultData);
                if (wasTop && pendingLaunches == 0) Top?.PerformResume(true);
            });
        }

        /// <summary>Starts the activity an intent names; an intent for another app is recorded on the screen log.</summary>
        internal static void Launch(Activity from, Intent intent, int requestCode)
        {
            if (intent.ComponentType == null)
            {
                ScreenLog.Add("intent", intent.ToString());
                return;
            }
            System.Threading.Interlocked.Increment(ref pendingLaunches);
            Looper.MainLooper.Post(() =>
            {
                System.Threading.Interlocked.Decrement(ref pendingLaunches);
                var activity = (Activity)System.Activator.CreateInstance(intent.ComponentType, true);
                activity.Intent = intent;
                activity.caller = from;
                activity.requestCode = requestCode;
                var previous = Top;
                previous?.PerformPause();
                lock (Stack) Stack.Add(activity);
                activity.OnCreate(null);
                activity.PerformResume(false);
                if (previous != null && !previous.IsFinishing) previous.PerformStop();
            });
        }

        internal void PerformResume(bool restart)
        {
            if (destroyed) return;
            if (!started)
            {
                if (restart) OnRestart();
                OnStart();
                if (!restart) OnPostCreate(null);
            }
            if (!resumed) OnResume();
        }

        /// <summary>The user leaves the app with the Home button: the top activity stops.</summary>
        public static void UserLeavesApp() => Top?.PerformStop();

        /// <summary>The user comes back to the app from the launcher: the top activity restarts.</summary>
        public static void UserReturnsToApp() => Top?.PerformResume(true);

        internal void PerformPause() { if (resumed) OnPause(); }
        internal void PerformStop() { PerformPause(); if (started) OnStop(); }

        protected virtual void OnCreate(Bundle savedInstanceState) => Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState) => OnCreate(savedInstanceState);
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnRestart() { }
        protected virtual void OnStart()
        {
            started = true;
            Application.Dispatch(c => c.OnActivityStarted(this));
            AndroidX.Lifecycle.ProcessLifecycleOwner.ActivityStarted();
        }
        protected virtual void OnResume() { resumed = true; Application.Dispatch(c => c.OnActivityResumed(this)); }
        protected virtual void OnPause() { resumed = false; Application.Dispatch(c => c.OnActivityPaused(this)); }
        protected virtual void OnStop()
        {
            started = false;
            Application.Dispatch(c => c.OnActivityStopped(this));
            AndroidX.Lifecycle.ProcessLifecycleOwner.ActivityStopped();
        }
        protected virtual void OnDestroy() { destroyed = true; Application.Dispatch(c => c.OnActivityDestroyed(this)); }
        public virtual void OnBackPressed() => Finish();
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual View OnCreateView(string name, Context context, Android.Util.IAttributeSet attrs) => null;
    }

    /// <summary>A dialog; the ones showing are in <see cref="Showing"/>, top last, and each show is written to the screen log.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public static readonly List<Dialog> Showing = new List<Dialog>();

        /// <summary>The dialogs the user sees: those of the top activity; a dialog of an activity below it waits on that activity's window.</summary>
        public static List<Dialog> Visible() { lock (Showing) return Showing.Where(d => !(d.Context is Activity a) || a == Activity.Top).ToList(); }

        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// The theme is ignored here, unlike Android, which builds the dialog's window with the
        /// given theme.
        /// </summary>
        public Dialog(Context context, int themeResId) { Context = context; }
        public Dialog(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Context Context { get; }
        public View ContentView { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public bool IsShowing { get { lock (Showing) return Showing.Contains(this); } }
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public void SetContentView(View view) => ContentView = view;
        public void SetCancelable(bool flag) => Cancelable = flag;
        public virtual void Show()
        {
            lock (Showing) { if (Showing.Contains(this)) return; Showing.Add(this); }
            ScreenLog.Add("dialog", Describe());
        }
        protected virtual string Describe() => GetType().Name;
        public void Dismiss()
        {
            lock (Showing) { if (!Showing.Remove(this)) return; }
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        public void Cancel()
        {
            // In this stub, a dialog set not cancelable ignores Cancel. On Android, cancel still
            // runs the cancel listener and dismisses; the flag only stops the back key and outside
            // touches.
            if (!Cancelable) return;
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        public const int ButtonPositive = -1, ButtonNegative = -2, ButtonNeutral = -3;
        readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

        protected AlertDialog(Context context) : base(context) { }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public void SetMessage(string message) => Message = message;
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[whichButton] = (text, handler);
        /// <summary>The buttons shown (Android shows none for a null label), positive first.</summary>
        public IEnumerable<(int which, string text)> Buttons => buttons.Where(b => b.Value.text != null).OrderByDescending(b => b.Key).Select(b => (b.Key, b.Value.text));
        /// <summary>The list of choices (SetItems), each tapped by its index.</summary>
        public IReadOnlyList<string> Items { get; private set; } = Array.Empty<string>();
        EventHandler<DialogClickEventArgs> itemChosen;

        /// <summary>The user taps a choice of the list: the dialog closes and its handler gets the index.</summary>
        public void Choose(int index)
        {
            Dismiss();
            itemChosen?.Invoke(this, new DialogClickEventArgs(index));
        }

        /// <summary>The user taps a button: its handler runs and the dialog closes.</summary>
        public void Click(int which)
        {
            var handler = buttons[which].handler;
            Dismiss();
            handler?.Invoke(this, new DialogClickEventArgs(which));
        }

        protected override string Describe() => $"{Title} | {Message} | {string.Join(" / ", Items.Concat(Buttons.Select(b => b.text)))}";

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;
            public Builder(Context context) { dialog = new AlertDialog(context); }
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { dialog.SetCancelable(cancelable); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons[ButtonPositive] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons[ButtonNegative] = (text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons[ButtonNeutral] = (text, handler); return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { dialog.Items = items; dialog.itemChosen = handler; return this; }
            public AlertDialog Create() => dialog;
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }

    /// <summary>Android's date dialog: the date it shows is its message; the user sets another (UpdateDate), and OK hands it on.</summary>
    public class DatePickerDialog : AlertDialog
    {
        /// <summary>
        /// This constructor ignores the listener and the date and sets no message or buttons. On
        /// Android, the dialog shows that date and reports the chosen one to the listener.
        /// </summary>
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context) { }
        DateTime date;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            UpdateDate(year, monthOfYear, dayOfMonth);
            SetButton(ButtonPositive, "OK", (s, e) => callBack?.Invoke(this, new DateSetEventArgs(date)));
            SetButton(ButtonNegative, "Cancel", null);
        }

        /// <summary>The month counts from 0, as Android's does.</summary>
        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            date = new DateTime(year, month + 1, dayOfMonth);
            SetMessage(date.ToString("yyyy-MM-dd"));
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date) { Date = date; }
            public DateTime Date { get; }
        }

        public interface IOnDateSetListener : IJavaObject { }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA", ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE", WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    /// <summary>The framework's own resources (android.R).</summary>
    public static class Resource
    {
        public static class Id { public const int Content = 0x01020002, Home = 0x0102002c; }
        public static class Color { public const int White = 0x0106000b; }
        public static class Style { public const int ThemeNoTitleBarFullscreen = 0x01030007; }
    }
}
