/*
 * Provides a shared base for Android activities that wires app-wide behaviour into every subclass.
 * On creation it forces a fixed font scale and subscribes to the application's background and
 * foreground events and to fragment back-stack changes; OnDestroy removes those subscriptions
 * again. The toolbar is set up on the first start but not after a restart, and its title follows
 * the top back-stack fragment, falling back to the app name when the stack empties. Coming back to
 * the foreground either sends the user to ActAsActivity or checks for updates and new messages.
 * Fragment helpers add or replace fragments and pop the back stack down to a tagged entry.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Views;

    using AndroidX.AppCompat.Widget;
    using AndroidX.AppCompat.App;
    using AndroidX.Fragment.App;
using Google.Android.Material.BottomNavigation;
using System.Net.Http;
using System.Text;
using PribeNia.Essentials.AppUpdate;
using Plugin.CurrentActivity;
using Firebase;
using Android.Content;
using Android.Gms.Extensions;
using ObdeTix.Extensions;
using Newtonsoft.Json.Linq;
using Firebase.Analytics;
using Android.Gms.Tasks;
using Firebase.Crashlytics;
using DalviZo;
using Plugin.Fingerprint.Abstractions;
using Android.Content.Res;
using Android.Util;
using Rg.Plugins.Popup;

using Console = System.Console;
using ActivityCompat = AndroidX.Core.App.ActivityCompat;
using ContextCompat = AndroidX.Core.Content.ContextCompat;
using AppCompatActivity = AndroidX.AppCompat.App.AppCompatActivity;
using App = Xamarin.Forms.Application;
using Plugin.Permissions;

namespace VallaVel
{
    /// <summary>
    /// Base activity : activities classes should extend from this
    /// </summary>
    public class BaseActivity : AppCompatActivity
    {
        /// <summary>
        /// Optional veto for the back button. When it is set and returns false, OnBackPressed skips
        /// the base navigation. When it is null, back proceeds as normal.
        /// </summary>
        public Func<bool> ShouldOnBackPressedProceed;

        /// <summary>
        /// Expression-bodied, so it is read from the application singleton on every access instead
        /// of being cached per activity.
        /// </summary>
        protected UserService _userService => ObdeTix_Application.Instance.MyUserService;

        /// <summary>
        /// Holds the last requested title. The action bar may not exist yet when SetToolbarTitle is
        /// called, so SetupToolbar reapplies this value once it has created one.
        /// </summary>
        private string _toolbarTitle;
        private string _toolbarSubtitle;
        private Toolbar _toolbar;
        private View _roleBarView;

        /// <summary>
        /// Set in OnRestart and cleared at the end of OnStart. As a result, SetupToolbar runs on
        /// the first start but not when a stopped activity starts again.
        /// </summary>
        private bool _activityHasBeenRestarted;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            OnCreated();
        }

        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            // The base calls the single-argument overload, which runs OnCreated.
            base.OnCreate(savedInstanceState, persistentState);

            // Application.Current may be null when the app is launched from App Links
            if (App.Current == null)
            {
                App.Current = new Xamarin.Forms.Application();
            }
        }
        /// <summary>
        /// Run once by the single-argument OnCreate, which the other overload's base calls, so the
        /// font scale and subscriptions are set up whichever one the system calls.
        /// </summary>
        private void OnCreated()
        {
            ForceDefaultZoom();
            // These are static events on the application class, so they hold this instance until
            // OnDestroy unsubscribes. Every += here needs its matching -= there.
            ObdeTix_Application.OnAppMovedToBackground += ObdeTix_Application_OnAppMovedToBackground;
            ObdeTix_Application.OnAppMovedToForeground += ObdeTix_Application_OnAppMovedToForeground;
            SupportFragmentManager.BackStackChanged += OnBackstackChanged;
        }

        /// <summary>
        /// Overrides the system font scale with a fixed 0.8 and recomputes ScaledDensity as
        /// FontScale times Density. For example, a density of 3.0 gives a scaled density of 2.4, so
        /// sp-sized text draws at 80% of its dp size.
        /// </summary>
        private void ForceDefaultZoom()
        {
            Configuration configuration = this.Resources.Configuration;
            configuration.FontScale = (float)0.8; //0.8 is default size;
            DisplayMetrics metrics = new DisplayMetrics();
            // From Android R the activity's Display supplies the real metrics. If Display is null,
            // the metrics keep their constructed values. Older versions read the metrics through
            // WindowManager.DefaultDisplay.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
            {
                this.Display?.GetRealMetrics(metrics);
            }
            else
            {
                this.WindowManager.DefaultDisplay.GetMetrics(metrics);
            }
            metrics.ScaledDensity = configuration.FontScale * metrics.Density;
            // From Android N the metrics are copied into the base context's resources. Earlier
            // versions apply the configuration and the metrics together through
            // UpdateConfiguration.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                BaseContext.ApplicationContext.CreateConfigurationContext(configuration);
                BaseContext.Resources.DisplayMetrics.SetTo(metrics);
            }
            else
            {
                BaseContext.Resources.UpdateConfiguration(configuration, metrics);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ObdeTix_Application.OnAppMovedToBackground -= ObdeTix_Application_OnAppMovedToBackground;
            ObdeTix_Application.OnAppMovedToForeground -= ObdeTix_Application_OnAppMovedToForeground;
            SupportFragmentManager.BackStackChanged -= OnBackstackChanged;
        }

        public override void OnBackPressed()
        {
            // An open popup gets the back press first. If it consumes the press, the activity does
            // nothing more.
            if (Popup.SendBackPressed())
                return;

            // only do OnBackPressed if the page is not inside a popup
            if (ShouldOnBackPressedProceed?.Invoke() ?? true)
            {
                base.OnBackPressed();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!_activityHasBeenRestarted)
            {
                SetupToolbar();
            }
            _activityHasBeenRestarted = false;
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            _activityHasBeenRestarted = true;
        }

        /// <summary>
        /// Optional offers the update with an ignore button; Recommended and Required show a prompt
        /// that cannot be dismissed and only leads to the store. No criticality shows nothing.
        /// </summary>
        protected async void CheckForUpdateAndShowAlertIfNeeded()
        {
            // This method is async void, so callers such as the foreground handler carry on
            // without waiting for the update check or the dialog.
            var appUpdateInfo = await ObdeTix_Application.Instance.ConfigService.RetrieveAppUpdateInfo();

            if (appUpdateInfo == null || !appUpdateInfo.UpdateAvailable)
            {
                return;
            }

            if (appUpdateInfo.Criticality != null)
            {
                switch (appUpdateInfo.Criticality)
                {
                    case UpdateCriticality.Optional:
                        // Shows two buttons. The update button opens the store URL, and the ignore
                        // button is given a null action.
                        Config_And.ShowFullAlertView(null, appUpdateInfo.LocalizedMessage, this, AndroidUtils.T("update"), 
                        () => {
                            AndroidUtils.OpenExternalUrl(this, appUpdateInfo.StoreUrl);
                        }, AndroidUtils.T("ignore"), null);
                    break;
                    case UpdateCriticality.Recommended:
                    case UpdateCriticality.Required:
                        // Passes only one button, labelled with the update text, whose action
                        // opens the store URL.
                        Config_And.ShowAlertView(null, appUpdateInfo.LocalizedMessage, this, 
                        () => {
                            AndroidUtils.OpenExternalUrl(this, appUpdateInfo.StoreUrl);
                        }, false, AndroidUtils.T("update"));
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the fragment whose tag equals the name of the newest back-stack entry, or null
        /// when the stack is empty. This works because GoToFragment uses the same string as both
        /// the back-stack name and the fragment tag.
        /// </summary>
        public AndroidX.Fragment.App.Fragment GetBackStackTopFragment()
        {
            if (SupportFragmentManager.BackStackEntryCount > 0)
            {
                var topEntry = SupportFragmentManager.GetBackStackEntryAt(SupportFragmentManager.BackStackEntryCount - 1);
                var topFragment = SupportFragmentManager.FindFragmentByTag(topEntry.Name);
                return topFragment;
            }
            return null;
        }
        private void ObdeTix_Application_OnAppMovedToBackground(object sender, EventArgs e)
        {
            ObdeTix_Application.Instance.MyUserService.AppDidEnterBackground();
        }

        private void ObdeTix_Application_OnAppMovedToForeground(object sender, EventArgs e)
        {
            // A user with several roles who needs 2FA again after backgrounding is sent to
            // ActAsActivity, and this activity finishes. In that case the update and message
            // checks are skipped.
            if (ObdeTix_Application.Instance.MyUserService.HasMultipleRoles() && ObdeTix_Application.Instance.MyUserService.Is2FANeededAfterAppBackgrounded())
            {
                StartActAsActivity();
            }
            else
            {
                CheckForUpdateAndShowAlertIfNeeded();
                ObdeTix_Application.Instance.ConfigService.CheckForNewMessages();
            }
        }

        /// <summary>
        /// With an empty stack, the title resets to the app-name string and the subtitle is
        /// cleared. Otherwise the title and subtitle come from the top fragment's PageTitle and
        /// PageSubtitle arguments. If the title is missing or blank, the toolbar keeps its current
        /// text even when a subtitle was found.
        /// </summary>
        private void OnBackstackChanged(object sender, EventArgs e)
        {
            if (SupportFragmentManager.BackStackEntryCount == 0)
            {
                SetToolbarTitle("app_name".t(), null);
                return;
            }
            var fragment = GetBackStackTopFragment();

            string title = null;
            string subtitle = null;

            if (fragment?.Arguments?.ContainsKey("PageTitle") == true)
            {
                title = fragment.Arguments.GetString("PageTitle");
            }
            if (fragment?.Arguments?.ContainsKey("PageSubtitle") == true)
            {
                subtitle = fragment.Arguments.GetString("PageSubtitle");
            }

            if (!string.IsNullOrWhiteSpace(title))
            {
                SetToolbarTitle(title, subtitle);
            }
        }

        private void SetupToolbar()
        {
            // A layout without the appToolbar id skips all action-bar and role-bar setup and only
            // logs a warning.
            _toolbar = FindViewById<Toolbar>(Resource.Id.appToolbar);

            if (_toolbar != null)
            {
                SetSupportActionBar(_toolbar);

                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);

                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back);

                _roleBarView = FindViewById(Resource.Id.roleBarView);
                if (_roleBarView != null)
                {
                    // The role bar appears only for logged-in users, and its colour marks the
                    // active role. The initial value applies when no flag is set. The flags are
                    // tested in the order ActAsVet, ActAsOC, ActAsOfficial, so the first true one
                    // decides the colour.
                    if (!User.Instance.IsLogged)
                    {
                        _roleBarView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        _roleBarView.Visibility = ViewStates.Visible;
                        int hexaColor = 0x4A90E2;

                        if (_userService.ActAsVet)
                        {
                            hexaColor = 0xA4C136;
                        }
                        else if (_userService.ActAsOC)
                        {
                            hexaColor = 0xFF0000;
                        }
                        else if (_userService.ActAsOfficial)
                        {
                            hexaColor = 0xBACCDF;
                        }
                        _roleBarView.SetBackgroundColor(ColorExtensions.ColorFromHex(hexaColor, false));
                    }
                }

            }
            else
            {
                Console.WriteLine("Warning, you are trying to set up a toolbar but it is not present in your current layout!");
            }

            // On default set the previously defined title if any
            if (!string.IsNullOrWhiteSpace(_toolbarTitle) || !string.IsNullOrWhiteSpace(_toolbarSubtitle))
            {
                SetToolbarTitle(_toolbarTitle, _toolbarSubtitle);
            }
        }

        /// <summary>
        /// Stores the values even when there is no action bar yet, so SetupToolbar can apply them
        /// later. A null subtitle clears any earlier subtitle.
        /// </summary>
        public void SetToolbarTitle(string title, string subtitle = null)
        {
            _toolbarTitle = title;
            _toolbarSubtitle = subtitle;
            if (SupportActionBar != null)
            {
                SupportActionBar.Title = title;
                SupportActionBar.Subtitle = subtitle;
            }
        }

        public void ShowToolbar()
        {
            SupportActionBar?.Show();
            // Shows the role bar again only for logged-in users, matching SetupToolbar.
            // HideToolbar, by contrast, hides it for everyone.
            if (_roleBarView != null && User.Instance.IsLogged)
            {
                _roleBarView.Visibility = ViewStates.Visible;
            }
        }

        public void HideToolbar()
        {
            SupportActionBar?.Hide();
            if (_roleBarView != null)
            {
                _roleBarView.Visibility = ViewStates.Gone;
            }
        }

        public void AddToolbarNavigationClickEvent(EventHandler<Toolbar.NavigationClickEventArgs> eventHandler)
        {
            // Requires SetupToolbar to have found a toolbar first, since _toolbar is only assigned
            // there during the first OnStart.
            _toolbar.NavigationClick += eventHandler;
        }

        public void RemoveToolbarNavigationClickEvent(EventHandler<Toolbar.NavigationClickEventArgs> eventHandler)
        {
            // Pass the same handler instance that was added, so the delegate removal matches it.
            _toolbar.NavigationClick -= eventHandler;
        }

        public void StartActAsActivity()
        {
            // Finishes this activity before starting ActAsActivity, so the current screen is not
            // kept on the activity stack behind it.
            Finish();
            StartActivity(typeof(ActAsActivity));
        }


        //crashlytics
        public void CheckCrashlyticsReports()
        {
            // The work runs through Task.Run and the task is discarded. This method therefore
            // returns at once, and the dialog appears later only if Crashlytics reports unsent
            // crashes.
            var crashlytics = FirebaseCrashlytics.Instance;

            //run on another thread
            _ = System.Threading.Tasks.Task.Run(async () =>
            {
                //check if there are crashlytics sent
                bool needSend = (bool)await crashlytics.CheckForUnsentReports();

                if (needSend)
                {
                    //needs to be run on main thread
                    RunOnUiThread(() =>
                    {
                        //show dialog
                        Config_And.ShowAlertViewWithButtons(
                        this,
                        null,
                        AndroidUtils.T("crash_send_report_message"),
                        AndroidUtils.T("yes"),
                        () =>
                        {
                            //submit crash
                            crashlytics.SendUnsentReports();
                        },
                        AndroidUtils.T("no"),
                        () =>
                        {
                            //delete crash log
                            crashlytics.DeleteUnsentReports();
                        });
                    });
                }
            });
        }
        #region Methods to move between fragments inside an activity

        /// <summary>
        /// With addToBackStack, the fragment is added on top of the container's current content and
        /// recorded under tag, so back removes it and GetBackStackTopFragment and PopToFragment can
        /// find it by that name. Without it, the fragment replaces the container's content and no
        /// back-stack entry is made. Commit schedules the transaction rather than running it
        /// immediately.
        /// </summary>
        public void GoToFragment(int containerViewId, AndroidX.Fragment.App.Fragment fragment, bool addToBackStack, string tag)
        {
            AndroidX.Fragment.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            if (addToBackStack)
            {
                transaction.AddToBackStack(tag);
                transaction.Add(containerViewId, fragment, tag);
            }
            else
            {
                transaction.Replace(containerViewId, fragment, tag);
            }
            transaction.Commit();
        }

        /// <summary>
        /// Remove all the fragments up to the first one containing the fragmentTag.
        /// </summary>
        public void PopAllIncludingFragment(String fragmentTag)
        {
            PopToFragment(fragmentTag, true);
        }

        /// <summary>
        /// Remove all the fragments up to, but not including, the fragment containing the fragmentTag.
        /// </summary>
        public void PopAllExcludingFragment(String fragmentTag)
        {
            PopToFragment(fragmentTag, false);
        }

        /// <summary>
        /// Remove all the fragments up to, and including or not the fragment containing the fragmentTag.
        /// </summary>
        public void PopToFragment(String fragmentTag, bool popIncludingFragment)
        {
            // Example: with entries A, B, C, D and tag B, the offset is 1, giving 4 - 1 = 3
            // removals (B, C, D). Excluding the fragment drops this to two, which leaves A and B.
            // If no entry matches, offset stays 0, so every entry is popped, or all but the bottom
            // one when excluding.
            var offset = 0;

            // Searches from the bottom of the stack, so when names repeat, the oldest matching
            // entry sets the offset.
            for (var i = 0; i < SupportFragmentManager.BackStackEntryCount; i++)
            {
                if (SupportFragmentManager.GetBackStackEntryAt(i).Name == fragmentTag)
                {
                    offset = i;
                    break;
                }
            }

            var fragmentRemovalCount = SupportFragmentManager.BackStackEntryCount - offset;

            if (!popIncludingFragment)
            {
                fragmentRemovalCount--;
            }

            // We don't want to use SupportFragmentManager.PopBackStackImmediate because it will recreate the fragments
            // Thus, we don't want the backstack, so we do a for loop and not a recursive call.
            for (var i = 0; i < fragmentRemovalCount; i++)
            {
                // Each call schedules one pop of the topmost entry. BackStackEntryCount does not
                // drop until the fragment manager runs these pops, which is why the count is
                // worked out before the loop.
                SupportFragmentManager.PopBackStack();
            }
        }

        #endregion
    }
}
