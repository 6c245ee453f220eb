// Stand-in for Android.Content: contexts, intents, shared preferences (a JSON file in the app's data folder), dialogs' interfaces, receivers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using System.Text.Json;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000, ClearTop = 0x4000000, NoAnimation = 0x10000 }

    [Register("android/content/Context", DoNotGenerateAcw = true)]
    public partial class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method", LayoutInflaterService = "layout_inflater", WindowService = "window", DownloadService = "download", NotificationService = "notification";

        /// <summary>The app's data folder (preferences, files); a setting, so runs and tests can start clean.</summary>
        public static string DataDirPath = System.Environment.GetEnvironmentVariable("HORSEAPP_DATA_DIR") ?? System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        public static string AppPackageName = System.Environment.GetEnvironmentVariable("ANDROID_PACKAGE") ?? "org.rendario.horseapp";

        public Context() { }
        public Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Resources Resources => Resources.System;
        public virtual string PackageName => AppPackageName;
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual Context BaseContext => this;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public string GetString(int resId) => Resources.GetString(resId);
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id);
        /// <summary>
        /// The configuration is ignored and the same context is returned, so its resources do not
        /// change.
        /// </summary>
        public Context CreateConfigurationContext(Configuration config) => this;

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                case LayoutInflaterService: return new Android.Views.LayoutInflater(this);
                case WindowService: return Android.Views.WindowManager.Instance;
                case DownloadService: return new Android.App.DownloadManager(this);
                case NotificationService: return new Android.App.NotificationManager();
                default: return null;
            }
        }
        /// <summary>
        /// Same-named files share one cached instance, keyed by path, so every caller sees the same
        /// values.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        public virtual void StartActivity(Intent intent) => Activity.Launch(this as Activity, intent, -1);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        /// <summary>
        /// Every permission is reported as granted, unlike Android, which answers from what the
        /// user and manifest allow.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public class ContentResolver
    {
        /// <summary>
        /// The uri's path is opened as a local file. Android resolves content and other schemes
        /// through their providers.
        /// </summary>
        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW", ActionSend = "android.intent.action.SEND", ActionSendto = "android.intent.action.SENDTO",
            ActionChooser = "android.intent.action.CHOOSER", ExtraEmail = "android.intent.extra.EMAIL", ExtraIntent = "android.intent.extra.INTENT", ExtraTitle = "android.intent.extra.TITLE";

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context context, Type type) { ComponentType = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public Type ComponentType { get; set; }
        public ActivityFlags Flags { get; set; }
        Bundle extras;
        public Bundle Extras => extras;
        Bundle E => extras ??= new Bundle();

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri uri) { Data = uri; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string key, string value) { E.Put(key, value); return this; }
        public Intent PutExtra(string key, bool value) { E.Put(key, value); return this; }
        public Intent PutExtra(string key, double value) { E.Put(key, value); return this; }
        public Intent PutExtra(string key, long value) { E.Put(key, value); return this; }
        public Intent PutExtra(string key, string[] value) { E.Put(key, value); return this; }
        public Intent PutExtra(string key, Java.Lang.Object value) { E.Put(key, value); return this; }
        public bool HasExtra(string key) => extras != null && extras.ContainsKey(key);
        public string GetStringExtra(string key) => extras?.GetString(key);
        public bool GetBooleanExtra(string key, bool def) => extras?.GetBoolean(key, def) ?? def;
        public double GetDoubleExtra(string key, double def) => extras?.GetDouble(key, def) ?? def;
        public long GetLongExtra(string key, long def) => extras?.GetLong(key, def) ?? def;
        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

        public override string ToString() => ComponentType?.Name ?? $"{Action} {Data}".Trim();
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }
        protected BroadcastReceiver(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject { void OnClick(IDialogInterface dialog, int which); }
    public interface IDialogInterfaceOnDismissListener : IJavaObject { void OnDismiss(IDialogInterface dialog); }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public interface ISharedPreferences : IJavaObject
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        void Apply();
    }

    /// <summary>One preferences file: a JSON object under DataDirPath/shared_prefs/NAME.json.</summary>
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly string path;
        readonly Dictionary<string, string> values;

        SharedPreferences(string path)
        {
            this.path = path;
            values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        public static SharedPreferences Open(string name)
        {
            var path = Path.Combine(Context.DataDirPath, "shared_prefs", name + ".json");
            lock (open)
            {
                if (!open.TryGetValue(path, out var p)) open[path] = p = new SharedPreferences(path);
                return p;
            }
        }

        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public string GetString(string key, string defValue) { lock (values) return values.TryGetValue(key, out var v) ? v : defValue; }
        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, string> changes = new Dictionary<string, string>();
            public Editor(SharedPreferences p) { prefs = p; }
            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor Remove(string key) { changes[key] = null; return this; }
            public void Apply()
            {
                lock (prefs.values)
                {
                    foreach (var c in changes) { if (c.Value == null) prefs.values.Remove(c.Key); else prefs.values[c.Key] = c.Value; }
                    Directory.CreateDirectory(Path.GetDirectoryName(prefs.path));
                    // The file is written at once, inside the lock, whereas Android's apply
                    // updates memory and writes to disk in the background.
                    File.WriteAllText(prefs.path, JsonSerializer.Serialize(prefs.values, new JsonSerializerOptions { WriteIndented = true }));
                }
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public class PackageManager : Java.Lang.Object
    {
        public static readonly PackageManager Instance = new PackageManager();
        /// <summary>The app's version name, as its manifest gives it; a setting.</summary>
        public static string VersionName = System.Environment.GetEnvironmentVariable("ANDROID_VERSION_NAME") ?? "1.0";
        /// <summary>
        /// Any package name gives this app's version, and the flags are ignored. Android throws
        /// NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo { VersionName = VersionName, ApplicationInfo = new ApplicationInfo() };
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
        public ApplicationInfo ApplicationInfo { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        /// <summary>The label of the [Application], else of the MainLauncher [Activity], as the manifest takes it.</summary>
        public string LoadLabel(PackageManager pm) => Android.App.Application.Label;
    }
}
