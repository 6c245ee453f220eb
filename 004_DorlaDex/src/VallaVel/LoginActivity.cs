using System;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using static VallaVel.ObdeTix_Application;
using DalviZo;
using Rg.Plugins.Popup;

namespace VallaVel {
    [Activity(Label = "LoginActivity", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class LoginActivity : BaseActivity {
        private EditText EtRendarioId;
        private EditText EtPassword;
        private SwitchCompat ScStayLoggedIn;

        protected override void OnCreate(Bundle savedInstanceState) {
            System.Console.WriteLine("[HorseAppLifecycle] LoginActiviy.OnCreate()");
            base.OnCreate(savedInstanceState);

            // Forms and a Forms Application are set up here because this is the first activity on
            // the stack, and the Forms-based screens opened later depend on them.
            if (!Xamarin.Forms.Forms.IsInitialized) {
                Xamarin.Forms.Forms.Init(this, savedInstanceState);
            }
            if (Xamarin.Forms.Application.Current == null)
            {
                Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
            }

            // The popup plugin is initialised with this activity before any popup can be shown.
            Rg.Plugins.Popup.Popup.Init(this);

            Instance.ConfigService.CheckForNewMessages();

            MyGAITracker.Instance.TrackScreenName("Login");
            SetContentView(Resource.Layout.Login2);

            CheckCrashlyticsReports();

            var loginBtn = FindViewById<AppCompatButton>(Resource.Id.loginButton);
            // The login is started from a worker thread, and SubmitForm is posted back to the UI
            // thread because it touches views.
            loginBtn.Click += async delegate {
                await System.Threading.Tasks.Task.Run(() =>
                {
                    System.Console.WriteLine("Login action");
                    RunOnUiThread(SubmitForm);
                });
            };

            EtRendarioId = FindViewById<EditText>(Resource.Id.rendarioIdTextInput);
            EtRendarioId.RequestFocusFromTouch();
            EtPassword = FindViewById<EditText>(Resource.Id.passwordTextInput);
            EtPassword.RequestFocusFromTouch();
            ScStayLoggedIn = FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.stayLoggedInSwitch);

            var forgotPasswordBtn = FindViewById<Button>(Resource.Id.forgotPasswordButton);
            forgotPasswordBtn.Click += (object sender, EventArgs e) =>
            {
                var webViewIntent = new Intent(this, typeof(HorseWebviewActivity));
                webViewIntent.PutExtra("URL", Config.UrlPasswordForgotten);
                StartActivity(webViewIntent);
            };

            var registerForEHVBtn = FindViewById<Button>(Resource.Id.registerButton);
            registerForEHVBtn.Click += (object sender, EventArgs e) =>
            {
                StartActivity(new Intent(this, typeof(NewAccountContainerFragmentActivity)));
            };

            var helpBtn = FindViewById<Button>(Resource.Id.helpButton);
            helpBtn.Click += (object sender, EventArgs e) =>
            {
                StartActivity(new Intent(this, typeof(HelpWebviewActivity)));
            };

            var scrollView = FindViewById<ScrollView>(Resource.Id.scrollview);

            // We add the focus so that when we have the scroll up by the keyboard, the linearlayout don't take all the first visible height
            EtRendarioId.RequestFocus();

            View activityRootView = FindViewById(Resource.Id.linearLayout);
            // Runs on every layout pass; a nonzero gap between the root view and this layout is
            // treated as the keyboard being open.
            activityRootView.ViewTreeObserver.GlobalLayout += (object sender, EventArgs args) =>
            {
                var heightDiff = activityRootView.RootView.Height - activityRootView.Height;

                // heightDiff > 0 when we have a keyboard visible.
                if (heightDiff > 0) {
                    EditText currentlyFocusedEditText = null;

                    // Any field other than the id field counts as the password field.
                    if (EtRendarioId.HasFocus) {
                        currentlyFocusedEditText = EtRendarioId;
                    } else {
                        currentlyFocusedEditText = EtPassword;
                    }

                    //Scroll down when we have the keyboard visible
                    scrollView.FullScroll(FocusSearchDirection.Down);

                    currentlyFocusedEditText.RequestFocus();
                }
            };

            //Reset the text fields to empty
            EtRendarioId.Text = null;
            EtPassword.Text = null;
        }

        /// <summary>
        /// Left empty on purpose so that back never finishes this activity.
        /// </summary>
        public override void OnBackPressed() {
            // Login activity is the first one (of the activities stack) and we don't want it to be finished when the users presses the back button
        }

        private void SubmitForm() {
            string username = EtRendarioId.Text;
            string password = EtPassword.Text;

            // Whitespace-only input counts as missing. Only the username is trimmed before it is
            // sent; the password is sent exactly as typed.
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password)) {
                Config_And.ShowAlertView(null, GetString(Colibri_App.Resource.String.login_missing_fields_message), this);
                return;
            }

            if (this.CurrentFocus != null) {
                InputMethodManager inputManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(this.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }

            // Block user until we finish the login process, we want to prevent any action from the user until we finish...
            AndroidHUD.AndHUD.Shared.Show(this, "", -1, AndroidHUD.MaskType.Black, null, null, true);

            var userService = Instance.MyUserService;
            userService.Login(
              username.Trim(),
              password,
              (jwtToken) =>
              {
                  AndroidHUD.AndHUD.Shared.Dismiss(); // Login successful, we can then finally dismiss the popup/spinner "Please wait..."

                  // If the token is rejected here, the error is shown and this activity stays
                  // open.
                  if (!userService.LoginWithJWT(jwtToken, password, ScStayLoggedIn.Checked)) {
                      Config_And.ShowAlertView(null, GetString(Colibri_App.Resource.String.login_general_error_message), this);
                      return;
                  }

                  // Finishing first drops the login screen from the back stack before the next
                  // screen opens.
                  this.Finish(); // We dont need "this" activity anymore

                  // The config file is loaded whether the download succeeds or fails, presumably
                  // from whatever copy is already available.
                  Instance.ConfigService.DownloadHorseAppConfigFile(() =>
                  {
                      System.Console.WriteLine("Download HorseApp config file success");
                      Task.Run(Config.LoadHorseAppConfigFile);
                  },
                  () =>
                  {
                      System.Console.WriteLine("Download HorseApp config file failed");
                      Task.Run(Config.LoadHorseAppConfigFile);
                  });

                  // Users with several roles go to the role choice screen; everyone else goes
                  // straight to the horse list.
                  if (userService.HasMultipleRoles()) {
                      RunOnUiThread(MainActivity.Instance.StartActAsActivity);
                  } else {
                      RunOnUiThread(MainActivity.Instance.StartHorseDetailsAndDocumentListActivity);
                  }

                  MyFirebaseMessagingService.Instance.SendTokenToBackend( /* no loading needed */);

              },
              (errorCode, errorResponse) =>
              {
                  AndroidHUD.AndHUD.Shared.Dismiss(); // Login has failed, we can then finally dismiss the popup/spinner "Please wait..."

                  if (errorCode == HttpStatusCode.Unauthorized) {
                      Config_And.ShowAlertView(null, GetString(Colibri_App.Resource.String.login_invalid_combination), this);
                      return;
                  } else if (errorCode == HttpStatusCode.Forbidden) {
                      // A 403 with a response body tells from when the account may log in again.
                      if (errorResponse == null) {
                          Config_And.ShowAlertView(null, GetString(Colibri_App.Resource.String.login_account_expired), this);
                          return;
                      }
                      Config_And.ShowAlertView(null, string.Format(GetString(Colibri_App.Resource.String.login_allowed_from), errorResponse.DateTimeFormatted), this);
                  } else {
                      Config_And.ShowAlertView(null, GetString(Colibri_App.Resource.String.login_general_error_message), this);
                  }
              }
            );
        }
    }
}
