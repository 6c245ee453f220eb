/*
 * Android application object for the process: it stores itself in the static Instance, builds the
 * app's service objects, tracks the current activity and reports when the whole app moves between
 * foreground and background. OnCreate registers this object as a process-wide lifecycle observer
 * and as the activity lifecycle callback, then builds the services in InitServices. Other code
 * reaches those services through Instance. Created, started and resumed activities are handed to
 * CrossCurrentActivity, and process OnStart/OnStop events raise the static foreground and
 * background events.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using DalviZo;
using System;
using AndroidX.Lifecycle;
using Java.Interop;
using DalviZo.Services;
using static Android.OS.PowerManager;
using AndroidHUD;

namespace VallaVel
{
    /// <summary>
    /// The attribute registers this class as the manifest's application class, so Android creates
    /// it before any activity.
    /// </summary>
    [Application]
    public class ObdeTix_Application : Application, Application.IActivityLifecycleCallbacks, ILifecycleObserver
    {
        public static ObdeTix_Application Instance { get; private set; }

        public static int STATIC_CELLS_NUMBER = 3;
        public static event EventHandler OnAppMovedToForeground;
        public static event EventHandler OnAppMovedToBackground;
        /// <summary>
        /// Stays false until the first OnStop, so the OnStart at launch raises no foreground event;
        /// it is never reset, so every later OnStart raises one.
        /// </summary>
        bool IsComeFromBackground;
        public static Bundle PendingExtra { get; set; }

        /// <summary>
        /// Retrieve the current Android app version number as defined by the &lt;version&gt; tag 
        /// in the AndroidManifest.xml
        /// </summary>
        public string AppVersion
        {
            get
            {
                // Any failure in the package lookup yields an empty string instead of an
                // exception.
                try
                {
                    return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;
                }
                catch (Exception e)
                {
                    return "";
                }
            }
        }

        public string AppName
        {
            get
            {
                return Application.Context.GetString(Resource.String.app_name);
            }
        }

        /// <summary>
        /// Mutable slots that screens share through Instance; this class only stores them and never
        /// sets or clears them itself.
        /// </summary>
        public HorseDocumentPart currentDocumentPart { get; set; }

        public HorseDocument currentDocument { get; set; }

        public HorseIdentityGender currentIdentityGender { get; set; }

        public HorseDetailsFilesForFragment horseDetailsFilesForFragment { get; set; }

        /// <summary>
        /// Constructor used when the Java runtime creates the managed peer; it only passes the
        /// handle to the base class.
        /// </summary>
        public ObdeTix_Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        override public void OnCreate()
        {
            System.Console.WriteLine("[HorseAppLifecycle] ObdeTix_Application.OnCreate()");
            base.OnCreate();
            // ProcessLifecycleOwner reports start and stop for the whole process, not per
            // activity; this drives OnMoveToForeground and OnMoveToBackground.
            ProcessLifecycleOwner.Get().Lifecycle.AddObserver(this);
            RegisterActivityLifecycleCallbacks(this);
            // Instance is assigned before InitServices runs, so any code reading Instance during
            // that call sees null service properties.
            Instance = this;
            InitServices();

            // The handler only logs the exception message and changes nothing else.
            AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) =>
            {
                System.Console.WriteLine("[HorseAppLifecycle] ObdeTix_Application.UnhandledExceptionRaiser()");
                System.Console.WriteLine("[HorseAppLifecycle] " + args.Exception.Message);
            };
            System.Console.WriteLine("[HorseAppLifecycle] ObdeTix_Application.OnCreate() - End");
        }

        public override void OnTerminate()
        {
            System.Console.WriteLine("[HorseAppLifecycle] ObdeTix_Application.OnTerminate()");
            base.OnTerminate();
            // Removes the callback registration made in OnCreate.
            UnregisterActivityLifecycleCallbacks(this);
        }

        void InitServices()
        {
            ConfigService = new ConfigService();
            CountriesService = new CountriesService(new CountriesRepository());
            // Both outcomes of the countries download are only logged; nothing here retries or
            // waits for the result.
            CountriesService.DownloadCountries(
                    () =>
                    {
                        System.Console.WriteLine("Download countries success");
                    },
                    () => { System.Console.WriteLine("Download countries failed"); });
            LanguagesService = new LanguagesService(new LanguagesRepository());
            LanguagesService.LanguagesInitialization();

            //Account Service
            MyAccountService = new AccountService(new AccountRepository());
            MyUserService = new UserService();

            //Bluetooth Reader Service
            MyBluetoothReaderService = new BluetoothReaderService(new BluetoothReaderRepository());

            // Horse Service
            HorseService = new HorseService(new HorseRepository());

            // VetExamination Service
            VetExaminationService = new VetExaminationService();
        }

        /** Required inreface implementation for Android Activity Lifecycle Callbacks */
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            // Created, started and resumed all set the current activity, so it tracks the most
            // recently shown one; paused, stopped and destroyed leave it unchanged.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
            System.Console.WriteLine("[HorseAppLifecycle] ObdeTix_Application.OnActivityCreated() : " + activity.GetType().Name);
        }

        /** Required inreface implementation for Android Activity Lifecycle Callbacks */
        public void OnActivityDestroyed(Activity activity)
        {
            System.Console.WriteLine("[HorseAppLifecycle] ObdeTix_Application.OnActivityDestroyed() : " + activity.GetType().Name);
        }

        /** Required inreface implementation for Android Activity Lifecycle Callbacks */
        public void OnActivityPaused(Activity activity)
        {
            System.Console.WriteLine("[HorseAppLifecycle] ObdeTix_Application.OnActivityPaused() : " + activity.GetType().Name);
        }

        /** Required inreface implementation for Android Activity Lifecycle Callbacks */
        public void OnActivityResumed(Activity activity)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
            System.Console.WriteLine("[HorseAppLifecycle] ObdeTix_Application.OnActivityResumed() : " + activity.GetType().Name);
        }

        /** Required inreface implementation for Android Activity Lifecycle Callbacks */
        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
            System.Console.WriteLine("[HorseAppLifecycle] ObdeTix_Application.OnActivitySaveInstanceState() : " + activity.GetType().Name);
        }

        /** Required inreface implementation for Android Activity Lifecycle Callbacks */
        public void OnActivityStarted(Activity activity)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
            System.Console.WriteLine("[HorseAppLifecycle] ObdeTix_Application.OnActivityStarted() : " + activity.GetType().Name);
        }

        /** Required inreface implementation for Android Activity Lifecycle Callbacks */
        public void OnActivityStopped(Activity activity)
        {
            System.Console.WriteLine("[HorseAppLifecycle] ObdeTix_Application.OnActivityStopped() : " + activity.GetType().Name);
        }

        /// <summary>
        /// Export makes the method visible to Java so the lifecycle attribute can bind it to the
        /// process OnStart event.
        /// </summary>
        [Lifecycle.Event.OnStart]
        [Export]
        public void OnMoveToForeground()
        {
            // Example: launch gives OnStart with the flag false, so no event; then home gives
            // OnStop, which sets the flag; on return, OnStart raises OnAppMovedToForeground.
            if (IsComeFromBackground)
            {
                // Subscribers get a null sender and null arguments, so they cannot tell which
                // activity came forward.
                OnAppMovedToForeground?.Invoke(null, null);
            }
        }

        [Export]
        [Lifecycle.Event.OnStop]
        public void OnMoveToBackground()
        {
            // The flag is set before the event fires, so the next process start counts as a return
            // from the background.
            IsComeFromBackground = true;
            OnAppMovedToBackground?.Invoke(null, null);
        }

        /// <summary>
        /// Private setters: these services are assigned only in InitServices and stay null until
        /// OnCreate has run.
        /// </summary>
        public ConfigService ConfigService { get; private set; }
        public CountriesService CountriesService { get; private set; }
        public LanguagesService LanguagesService { get; private set; }

        //Account Service
        public AccountService MyAccountService { get; private set; }
        public UserService MyUserService { get; private set; }

        //Bluetooth Reader Service
        public BluetoothReaderService MyBluetoothReaderService { get; private set; }

        //Horse Service
        public HorseService HorseService { get; private set; }

        // VetExamination Service
        public VetExaminationService VetExaminationService { get; private set; }

        /// <summary>
        /// Settable references to a fragment and a page; this class never clears them, so they keep
        /// whatever was stored last.
        /// </summary>
        public HorseDetailsFragment HorseDetailsFragment { get; set; }

        public DorlaDex.Pages.HorseProfilePage HorseProfilePage { get; set; }
    }
}
