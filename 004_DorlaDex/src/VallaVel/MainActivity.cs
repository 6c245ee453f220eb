/*
 * Launcher activity that sets up process-wide services and then sends the user to the first real
 * screen. OnCreate runs a fixed order of steps: base setup and the static Instance, invariant
 * culture, analytics and crash settings, plugin and Forms setup, version tracking, then the API
 * bundle and user agent. It then keeps any intent extras on the application object. A logged-in
 * user triggers a config download and opens StartActAsActivity or the horse details screen; anyone
 * else gets the login screen. The int extensions convert between dp and pixels.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using PribeNia.Essentials;
using DalviZo;
using AndroidX.Fragment.App;
using Plugin.CurrentActivity;
using Xamarin.Essentials;
using Permission = Android.Content.PM.Permission;
using Android.Content.PM;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using LabelHtml.Forms.Plugin.Droid;
using DalviZo.Services;
using Firebase.Crashlytics;
using Android.Util;
using XamForms.Controls.Droid;
using Calendar = XamForms.Controls.Droid.Calendar;
using ZXing.Mobile;
using Plugin.Fingerprint;
using Android.Runtime;
using Java.Interop;

namespace VallaVel {

    [Activity(Label = "RENDARIO HorseApp", MainLauncher = true, Icon = "@mipmap/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : BaseActivity {
        /// <summary>
        /// Set on every OnCreate, so it points at the most recently created instance and is null
        /// before the first one.
        /// </summary>
        public static MainActivity Instance { get; private set; }

        public const int RequestCode_Camera = 1;
        public const int RequestCode_Storage = 2;


        protected override void OnCreate(Bundle savedInstanceState) {

            Console.WriteLine("[HorseAppLifecycle] MainActivity.OnCreate()");

            base.OnCreate(savedInstanceState);
            Instance = this;
            // Threads that have not set their own culture format numbers and dates without the
            // device locale, so 1.5 never becomes 1,5.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            InitCrashlytics();
            InitGoogleAnalytics();
            // Runs before InitHorseApp, which calls VersionTracking from Xamarin.Essentials and so
            // needs Platform.Init done first.
            InitPlugins(savedInstanceState);
            InitSentry();
            InitHorseApp();
            ConfigureApi();

            //Save the extras from the intent as in Xamarin Forms is not possible retrieve them. Related Nuget: PribeNia.Essentials >v1.1.2
            if (Intent.Extras != null) {
                ObdeTix_Application.PendingExtra = Intent.Extras;
            }

            //First of all check if the user is logged or not before redirect the app to the login page
            if (User.Instance.IsLogged)
            {
                // Both callbacks load the config file with Task.Run, so loading happens whether
                // the download succeeds or fails. The task is not awaited, and the screen choice
                // below does not wait for it.
                ObdeTix_Application.Instance.ConfigService.DownloadHorseAppConfigFile(() =>
                    {
                        System.Console.WriteLine("Download HorseApp config file success");
                        Task.Run(Config.LoadHorseAppConfigFile);
                    },
                    () =>
                    {
                        System.Console.WriteLine("Download HorseApp config file failed");
                        Task.Run(Config.LoadHorseAppConfigFile);
                    }
                );

                if (ObdeTix_Application.Instance.MyUserService.HasMultipleRoles()) {
                    StartActAsActivity();
                }
                else {
                    StartHorseDetailsAndDocumentListActivity();
                }
            }
            else {
                StartLoginActivity();
            }
            // Writes the defaults only when a key is absent, so a value the user set earlier
            // survives later launches.
            if (!Xamarin.Essentials.Preferences.ContainsKey("IsSoundActiveKey"))
            {
                Xamarin.Essentials.Preferences.Set("IsSoundActiveKey", true);
            }
            if (!Xamarin.Essentials.Preferences.ContainsKey("AreVibrationsActiveKey"))
            {
                Xamarin.Essentials.Preferences.Set("AreVibrationsActiveKey", true);
            }
        }

        void InitSentry() {
        }

        private void InitGoogleAnalytics() {
            MyGAITracker.Instance.InitializeWithContext(this);
        }

        void InitCrashlytics() {
            // Crash collection is switched off at startup.
            FirebaseCrashlytics.Instance.SetCrashlyticsCollectionEnabled(false);
        }

        void InitPlugins(Bundle savedInstanceState) {

            CrossCurrentActivity.Current.Init(Application);
            CrossFingerprint.SetCurrentActivityResolver(() => CrossCurrentActivity.Current.Activity);
            MobileBarcodeScanner.Initialize(Application);

            // Registers the CheckBox renderer in the Forms registrar ahead of Forms.Init.
            Xamarin.Forms.Internals.Registrar.Registered.Register(typeof(CheckBox), typeof(CheckBoxRenderer));

            HtmlLabelRenderer.Initialize();
            Forms.Init(this, savedInstanceState);
            Xamarin.Essentials.Platform.Init(Application);
            PribeNia.Essentials.Platform.CurrentPlatform.Init(this, savedInstanceState);
            Rg.Plugins.Popup.Popup.Init(this);
            // Gives Forms-based code a non-null Application.Current while this activity stays a
            // native Android activity.
            global::Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
            Calendar.Init();
        }

        private void InitHorseApp() {
            VersionTracking.Track();
        }

        private void ConfigureApi() {
            var packageInfo = PackageManager.GetPackageInfo(PackageName, 0);
            var version = packageInfo.VersionName;
            var appName = packageInfo.ApplicationInfo.LoadLabel(PackageManager);
            var displayInfo = Resources.DisplayMetrics;
            API.Instance.AppBundle = ApplicationContext.PackageName;
            // For a 1080x2340 px screen at density 3, the metrics part reads "ScreenMetricsInDp
            // 360/780". The app name comes from the package label, not the activity Label.
            API.Instance.UserAgent = $"{appName}/{version} ({Build.VERSION.Codename}; Android {Build.Model}; ScreenMetricsInDp {displayInfo.WidthPixels.PxToDp(Resources)}/{displayInfo.HeightPixels.PxToDp(Resources)})";
        }

        public void StartLoginActivity() {
            LoginActivity loginActivity = new LoginActivity();
            // The instance is created only to obtain its type for StartActivity.
            StartActivity(loginActivity.GetType());
        }

        public void StartHorseDetailsAndDocumentListActivity() {
            StartActivity(typeof(HorseDetailsAndDocumentListActivity));
        }

        /// <summary>
        /// With addToBackStack, the fragment is added on top in nav_host_fragment and recorded
        /// under tag, so Back removes it. Otherwise it replaces the current content with no
        /// history. Any exception, for example a commit after state was saved, is logged and
        /// swallowed, leaving the screen unchanged.
        /// </summary>
        public void ReplaceFragment(FragmentActivity activity, AndroidX.Fragment.App.Fragment fragment, bool addToBackStack, string tag) {
            try {
                var transaction = activity.SupportFragmentManager.BeginTransaction();
                if (addToBackStack) {
                    transaction.AddToBackStack(tag);
                    transaction.Add(Resource.Id.nav_host_fragment, fragment, tag).Commit();
                } else {
                    transaction.Replace(Resource.Id.nav_host_fragment, fragment, tag).Commit();
                }
            }
            catch (System.Exception) {
                Console.WriteLine("RENDARIO HorseApp: Exception on ReplaceFragment");
            }

        }
    }
    public static class IntExtensions {
        public static int DpToPx(this int dp) {
            // Get the screen's density scale
            var context = ObdeTix_Application.Instance;
            var resources = context.Resources;
            // ApplyDimension multiplies by density: 16 dp at density 2.75 gives 44.0, so 44.
            // Convert.ToInt32 rounds to the nearest integer and does not truncate.
            return Convert.ToInt32(TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, resources.DisplayMetrics));

        }
        public static int PxToDp(this int px, Android.Content.Res.Resources resources) {
            // The integer cast truncates: 1080 px at density 2.75 gives 392.7, which becomes 392.
            return (int)(px / resources.DisplayMetrics.Density);
        }
    }
}
