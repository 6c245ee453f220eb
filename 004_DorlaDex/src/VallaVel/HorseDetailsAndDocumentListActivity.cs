using System;
using AndroidHUD;
using Android.App;
using Android.Content;
using Android.OS;
using System.Net.Http;
using DorlaDex.Interfaces;
using Xamarin.Essentials;
using System.Linq;
 using System.Collections.Generic;
using Android.Widget;
using Android.Graphics.Drawables;
using System.Net;
using Android.Graphics;
using AndroidX.DrawerLayout.Widget;
using AndroidX.AppCompat.App;
using Firebase.Messaging;
using AndroidX.Fragment.App;
using VallaVel.Helpers;
using ObdeTix.Helpers;
using ObdeTix.Extensions;
using Google.Android.Material.Snackbar;
using Plugin.Permissions;
using Rg.Plugins.Popup;
using Android.Runtime;

namespace VallaVel
{
    [Activity(ParentActivity = typeof(HorseDetailsAndDocumentListActivity), Label = "HorseDetailsAndDocumentList", Icon = "@mipmap/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HorseDetailsAndDocumentListActivity : BaseActivity
    {
        public static HorseDetailsAndDocumentListActivity Instance;

        private ListView mDrawerList;
        private DrawerMenuListAdapter drawerMenuAdapter;
        private DrawerLayout mDrawerLayout;
        private ActionBarDrawerToggle mDrawerToggle;

        private bool isPopBackstackButton;
        private ImageView bluetoothConnectionIndicator;
        private bool activityHasBeenRestarted;
        private HomeFragment _homeFragment;

        public Action onHorseScan, onHorseScanned;

        /// <summary>
        /// This property is write-only. A value set before OnCreate has created the adapter is
        /// dropped, and a wrapped action also closes the drawer.
        /// </summary>
        public Action ShowBTDeviceLogsPage
        {
            set
            {
                if (drawerMenuAdapter != null)
                {
                    drawerMenuAdapter.showBTDeviceLogsPage = () =>
                    {
                        value?.Invoke();
                        CloseDrawerAndHideSettings();
                    };
                }
            }
        }

        /// <summary>
        /// These services are resolved through DependencyService on every access.
        /// </summary>
        private INativeNavigationService _nativeNavigationService => Xamarin.Forms.DependencyService.Get<INativeNavigationService>();
        private INativeFeaturesService _nativeFeaturesService => Xamarin.Forms.DependencyService.Get<INativeFeaturesService>();

        private string ChipIdReceivedByDevice;
        private double? FakeLatitude;
        private double? FakeLongitude;

        /// <summary>
        /// This callback is set per scan by StartScanHorseActivity and is replaced by each call.
        /// </summary>
        private Func<ScanHorseResult, bool> OnScanFinished;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            System.Console.WriteLine("[HorseAppLifecycle] HorseDetailsAndDocumentListActivity.OnCreate()");
            base.OnCreate(savedInstanceState);

            // These guards let the activity be recreated without initialising Xamarin.Forms twice,
            // and they make sure an Application exists before Forms pages are hosted.
            if (!Xamarin.Forms.Forms.IsInitialized)
            {
                Xamarin.Forms.Forms.Init(this, savedInstanceState);
            }

            if (Xamarin.Forms.Application.Current == null)
            {
                Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
            }

            Popup.Init(this);

            ObdeTix_Application.Instance.ConfigService.CheckForNewMessages();

            // Instance always refers to the most recently created activity.
            Instance = this;

            ObdeTix_Application.Instance.ConfigService.InitializeAppUpdateBundle();
            CheckForUpdateAndShowAlertIfNeeded();

            SetContentView(Resource.Layout.activity_details_and_document_list);

            CheckCrashlyticsReports();

            _homeFragment = new HomeFragment();

            // Begin transaction!
            var ft = SupportFragmentManager.BeginTransaction();

            // Replace the layout content of our activity with a fragment
            ft.Add(Resource.Id.fragment_container, _homeFragment);

            // Notify the fragment manager that all operations are done
            ft.Commit();

            // The indicator only becomes visible for users who can scan, but its click handler is
            // attached in OnResume either way.
            bluetoothConnectionIndicator = FindViewById<ImageView>(Resource.Id.bluetoothConnectedIndicator);
            if (ObdeTix_Application.Instance.MyUserService.CanScanMicrochip)
            {
                bluetoothConnectionIndicator.Visibility = Android.Views.ViewStates.Visible;
            }

            mDrawerList = (ListView)FindViewById(Resource.Id.left_drawer);

            drawerMenuAdapter = new DrawerMenuListAdapter(this);
            mDrawerList.Adapter = drawerMenuAdapter;
            ShowBTDeviceLogsPage = () => _nativeNavigationService.PushPage(new DorlaDex.Pages.BTDeviceLogsPage(), null);
            UpdateMenuItems();

            mDrawerList.ItemClick += (sender, e) => SelectItem(e.Position);

            SetToolbarTitle("app_name".t(), null);

            SupportFragmentManager.BackStackChanged += (sender, e) =>
            {
                if (SupportFragmentManager.BackStackEntryCount == 0)
                {
                    // mDrawerToggle is created in SetupDrawer during OnStart, so this handler
                    // depends on back stack changes only happening after the activity has started.
                    mDrawerToggle.DrawerIndicatorEnabled = true;
                    SupportActionBar.SetHomeButtonEnabled(true);
                    isPopBackstackButton = false;
                }
                else
                {
                    mDrawerToggle.DrawerIndicatorEnabled = false;
                    mDrawerToggle.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow_back);
                    SupportActionBar.SetHomeButtonEnabled(false);
                    isPopBackstackButton = true;
                }
            };

            // The pending extra is cleared only when it holds a RemoteMessage under "data"; any
            // other pending extra is left in place.
            if (ObdeTix_Application.PendingExtra != null)
            {
                Bundle extra = ObdeTix_Application.PendingExtra;
                if (extra.ContainsKey("data"))
                {
                    if (extra.Get("data") is RemoteMessage incomingMessage)
                    {
                        IDictionary<string, string> parameters = incomingMessage.Data;

                        HandleNotificationAndDoSpecificAction(parameters);

                        ObdeTix_Application.PendingExtra = null;
                    }
                }
            }

            CheckLocationAccess();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // After OnRestart the drawer is already set up, so it is skipped to avoid creating a
            // second toggle and adding another drawer listener. The flag is reset so only the
            // start right after a restart is skipped.
            if (!activityHasBeenRestarted)
            {
                SetupDrawer();
            }
            activityHasBeenRestarted = false;
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            activityHasBeenRestarted = true;
        }

        /// <summary>
        /// Create Drawer Menu, linking class to layout.
        /// </summary>
        private void SetupDrawer()
        {
            mDrawerLayout = FindViewById(Resource.Id.drawer_layout).JavaCast<DrawerLayout>();
            mDrawerToggle = new ActionBarDrawerToggle(this, mDrawerLayout, 0, 0);
            mDrawerToggle.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow_back);
            mDrawerToggle.DrawerIndicatorEnabled = true;
            mDrawerLayout.AddDrawerListener(mDrawerToggle);

            mDrawerToggle.SyncState();
        }

        private void BluetoothConnectionIndicator_Click(object sender, EventArgs e)
        {
            OpenExternalDeviceSettings();
        }

        private void OpenExternalDeviceSettings()
        {
            bool doOpenExternalDeviceSettingsPage = true;
            var fragments = SupportFragmentManager.Fragments;
            if (fragments?.Any() == true)
            {
                // Only the last fragment's tag is checked, so the readers page is not opened again
                // while it is already showing.
                doOpenExternalDeviceSettingsPage = fragments.Last().Tag != "ManageExternalReadersPage";
            }

            if (doOpenExternalDeviceSettingsPage)
            {
                // Casting to the concrete service is needed to set CurrentActivity; any other
                // registered implementation makes this cast throw.
                var scanHorseService = (DependencyServices.ScanHorseService)Xamarin.Forms.DependencyService.Get<IScanHorseService>();
                scanHorseService.CurrentActivity = this;
                scanHorseService.OpenManageExternalReadersPage();
            }
        }

        protected override void OnResume()
        {
            System.Console.WriteLine("[HorseAppLifecycle] HorseDetailsAndDocumentListActivity.OnResume()");
            base.OnResume();
            // These subscriptions are paired with the removals in OnPause, so each resume adds
            // exactly one handler. BluetoothHelper's events are static, so a handler left attached
            // would keep this activity referenced.
            bluetoothConnectionIndicator.Click += BluetoothConnectionIndicator_Click;
            BluetoothHelper.OnConnectedEvent += OnBluetoothConnectedChanged;
            BluetoothHelper.OnDisconnectedEvent += OnBluetoothConnectedChanged;
            UpdateConnectionIndicator();
        }

        protected override void OnPause()
        {
            System.Console.WriteLine("[HorseAppLifecycle] HorseDetailsAndDocumentListActivity.OnPause()");
            base.OnPause();
            bluetoothConnectionIndicator.Click -= BluetoothConnectionIndicator_Click;
            BluetoothHelper.OnConnectedEvent -= OnBluetoothConnectedChanged;
            BluetoothHelper.OnDisconnectedEvent -= OnBluetoothConnectedChanged;
        }

        private void OnBluetoothConnectedChanged(object sender, EventArgs e)
        {
            UpdateConnectionIndicator();
        }

        private void UpdateConnectionIndicator()
        {
            // Connection events may arrive off the UI thread, and the view can only be tinted on
            // it.
            RunOnUiThread(() =>
            {
                if (BluetoothHelper.BluetoothConnected)
                {
                    bluetoothConnectionIndicator.SetColorFilter(ColorExtensions.ColorFromHex(0x5CB85C, false));
                }
                else
                {
                    bluetoothConnectionIndicator.SetColorFilter(ColorExtensions.ColorFromHex(0xFFD800, false));
                }
            });
        }

        private async void CheckLocationAccess()
        {
            // Check if user has turn on LOCATION permissions.
            var hasLocationAccess = await LocationHelper.HasLocationAccess();

            if (!hasLocationAccess)
            {
                Config_And.ShowAlertViewWithButtons(this, null, "enable_gps_message".t(), "ok".t(), null, "settings".t(), () =>
                {
                    CrossPermissions.Current.OpenAppSettings();
                });
            }
        }

        /// <summary>
        /// Handles the notification and does a specific action.
        /// </summary>
        /// <param name="data">Data.</param>
        private void HandleNotificationAndDoSpecificAction(IDictionary<string, string> data)
        {
            bool hasGroupType = false;
            bool hasHorseId = false;
            string notificationType = "";
            int horseUID = 0;

            // A notification is acted on only if it has a "type" and a "horse" value that parses
            // as an int; anything else is ignored silently.
            if (data.ContainsKey("type"))
            {
                hasGroupType = true;
                notificationType = data["type"];
            }

            if (data.ContainsKey("horse"))
            {
                if (int.TryParse(data["horse"], out horseUID))
                {
                    hasHorseId = true;
                }
            }

            if (hasGroupType && hasHorseId)
            {
                GoToSpecificViewFromNotification(notificationType, horseUID);
            }
        }

        /// <summary>
        /// Goes to the specific view from notification.
        /// </summary>
        /// <param name="notificationType">Notification type.</param>
        /// <param name="horseUID">Horse UID.</param>
        private void GoToSpecificViewFromNotification(string notificationType, int horseUID)
        {
            // Only "horse_scanned" notifications are handled, so the final argument below is
            // always true.
            if (notificationType == "horse_scanned")
            {
                // The HUD blocks input until either the success or the failure callback dismisses
                // it.
                AndHUD.Shared.Show(this, "", -1, MaskType.Black);
                ObdeTix_Application.Instance.HorseService.GetHorseDetails(horseUID, (horse) =>
                {
                    AndHUD.Shared.Dismiss();
                    horse.LocationMethod = DalviZo.Enums.LocationMethodEnum.Search;
                    ((DependencyServices.NativeNavigationService)_nativeNavigationService).CurrentActivity = this;
                    ((DependencyServices.NativeNavigationService)_nativeNavigationService).CurrentContainerViewId = Resource.Id.fragment_container;

                    var fa = ((DependencyServices.NativeFeaturesService)_nativeFeaturesService);
                    fa.CurrentActivity = this;
                    _nativeNavigationService.GoToHorseProfileFormsPage(horse,
                        DalviZo.HorseDocumentsOrigin.Search,
                        HorseSelectionMethod.ByClickOnNotification,
                        DalviZo.Enums.LocationMethodEnum.Search,
                        null,
                        notificationType == "horse_scanned");
                }, () =>
                {
                    AndHUD.Shared.Dismiss();
                    Config_And.ShowAlertView(null, AndroidUtils.T("error_occurred"), this);
                });
            }
        }

        #region OnBack Functions
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            // isPopBackstackButton tracks whether the fragment back stack is non-empty; in that
            // case the home button pops a page instead of toggling the drawer. Every item is
            // reported as handled.
            if (!isPopBackstackButton)
            {
                mDrawerToggle.OnOptionsItemSelected(item);
            }
            else
            {
                GoBack();
            }
            return true;
        }
        #endregion

        #region Actions when views triggered
        public void StartLoginActivity()
        {
            Finish();
            StartActivity(typeof(LoginActivity));
        }

        public void StartScanHorseActivity(
            Func<ScanHorseResult, bool> onScanFinished = null,
            string chipIdReceivedByDevice = null,
            double? fakeLatitude = null, double? fakeLongitude = null)
        {
            // These values are stored before the scan screen starts and are read back when its
            // result arrives.
            ChipIdReceivedByDevice = chipIdReceivedByDevice;
            FakeLatitude = fakeLatitude;
            FakeLongitude = fakeLongitude;
            BluetoothHelper.ChipIdReceivedByDevice = chipIdReceivedByDevice;
            OnScanFinished = onScanFinished;
            this.StartActivityForResult(new Intent(this, typeof(ScanHorseActivity)).AddFlags(ActivityFlags.NoAnimation), 2);
        }
        #endregion

        #region Menu

        public enum MenuRow
        {
            Profile, MyProfile, Help, Settings, Setting_ConnectExternalReader, Setting_Sound, Setting_Vibrations, SwitchRole, Logout
        }

        public void ToggleSettingsItems(bool forceClose = false)
        {
            // forceClose always collapses the settings group; otherwise each call toggles it.
            SettingsMenuExpanded = !forceClose && !SettingsMenuExpanded;
            UpdateMenuItems();
        }

        private bool SettingsMenuExpanded;

        /// <summary>
        /// List order is the drawer order. SelectItem dispatches on menuRow rather than on
        /// position, so rows can be reordered.
        /// </summary>
        public void UpdateMenuItems()
        {
            List<MenuItem> visibleItems = new List<MenuItem>();

            visibleItems.Add(new MenuItem
            {
                title = DalviZo.User.Instance.FullName,
                description = DalviZo.User.Instance.RendarioId.ToString(),
                menuRow = MenuRow.Profile,
            });

            visibleItems.Add(new MenuItem
            {
                title = "my_profile".t(),
                menuRow = MenuRow.MyProfile,
            });

            visibleItems.Add(new MenuItem
            {
                title = GetString(Resource.String.help),
                menuRow = MenuRow.Help
            });

            if (ObdeTix_Application.Instance.MyUserService.CanScanMicrochip)
            {   
                visibleItems.Add(new MenuItem
                {
                    title = AndroidUtils.T("settings"),
                    menuRow = MenuRow.Settings,
                    hideMenuSeparator = SettingsMenuExpanded,
                });

                if (SettingsMenuExpanded)
                {
                    visibleItems.Add(new MenuItem
                    {
                        title = AndroidUtils.T("connect_external_reader"),
                        isASettingItem = true,
                        menuRow = MenuRow.Setting_ConnectExternalReader,
                        hideMenuSeparator = true,
                    });

                    visibleItems.Add(new MenuItem
                    {
                        title = AndroidUtils.T("settings_sound"),
                        isASettingItem = true,
                        menuRow = MenuRow.Setting_Sound,
                        hideMenuSeparator = true,
                    });

                    visibleItems.Add(new MenuItem
                    {
                        title = AndroidUtils.T("settings_vibrations"),
                        isASettingItem = true,
                        menuRow = MenuRow.Setting_Vibrations,
                    });
                }
            }

            visibleItems.Add(new MenuItem
            {
                title = "switch_role".t(),
                menuRow = MenuRow.SwitchRole
            });

            visibleItems.Add(new MenuItem
            {
                title = "logout".t(),
                menuRow = MenuRow.Logout
            });

            // The adapter must be changed on the UI thread, because this public method can be
            // called from anywhere.
            RunOnUiThread(() =>
            {
                ((DrawerMenuListAdapter)mDrawerList.Adapter)?.SetItems(visibleItems);
                ((DrawerMenuListAdapter)mDrawerList.Adapter)?.NotifyDataSetChanged();
            });
        }

        public void SelectItem(int position)
        {
            mDrawerList.SetItemChecked(position, true);
            var menuItem = (DrawerMenuListAdapter)mDrawerList.Adapter;
            var selectedItem = menuItem[position];
            if (selectedItem.menuRow == MenuRow.MyProfile)
            {
                CloseDrawerAndHideSettings();
                AndroidUtils.OpenUrlInActivity(this, GetString(Resource.String.my_profile_title), DalviZo.Config.UrlMyProfile, false);
            }
            else if (selectedItem.menuRow == MenuRow.Help)
            {
                CloseDrawerAndHideSettings();
                StartActivity(new Intent(this, typeof(HelpWebviewActivity)));
            }
            else if (selectedItem.menuRow == MenuRow.Settings)
            {
                ToggleSettingsItems();
            }
            else if (selectedItem.menuRow == MenuRow.Setting_ConnectExternalReader)
            {
                CloseDrawerAndHideSettings();
                OpenExternalDeviceSettings();
            }
            else if (selectedItem.menuRow == MenuRow.SwitchRole)
            {
                CloseDrawerAndHideSettings();
                StartActAsActivity();
            }
            else if (selectedItem.menuRow == MenuRow.Logout)
            {
                CloseDrawerAndHideSettings();
                Xamarin.Forms.DependencyService.Get<INativeNavigationService>().LogoutAndReturnToLogScreen();
            }
        }

        private void CloseDrawerAndHideSettings()
        {
            // Settings are collapsed before closing, so the drawer always reopens collapsed.
            ToggleSettingsItems(forceClose: true);
            mDrawerLayout.CloseDrawer(mDrawerList);
        }

        #endregion

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            // Request code 2 matches the one used in StartScanHorseActivity, so only results from
            // the scan screen are handled here.
            if (requestCode == 2)
            {
                var nearbyHorseService = ((DependencyServices.NativeNavigationService)_nativeNavigationService);
                nearbyHorseService.CurrentActivity = this;

                var nativeFeaturesService = ((DependencyServices.NativeFeaturesService)_nativeFeaturesService);
                nativeFeaturesService.CurrentActivity = this;

                var result = new ScanHorseResult();
                // The chip id published for the scan is cleared on every scan result, whatever its
                // outcome.
                BluetoothHelper.ChipIdReceivedByDevice = null;
                if (resultCode == Result.Ok)
                {
                    // Bundle.GetDouble returns 0 for a missing key, so latitude and longitude are
                    // null only when the intent has no extras at all.
                    string newChipId = data.Extras?.GetString("ChipId");
                    var latitude = data.Extras?.GetDouble("ScanLocationLatitude");
                    var longitude = data.Extras?.GetDouble("ScanLocationLongitude");
                    result.ChipID = newChipId;
                    result.Latitude = latitude;
                    result.Longitude = longitude;
                    if (!string.IsNullOrWhiteSpace(newChipId) && latitude.HasValue && longitude.HasValue)
                    {
                        result.Status = ScanHorseStatus.ChipIdFound;
                        // OnScanFinished sees each result first; a null callback or a true return
                        // lets the default action run, and false suppresses it.
                        if (OnScanFinished == null || OnScanFinished(result))
                        {
                            OpenHorseDetails(newChipId, latitude.Value, longitude.Value);
                        }
                    }
                    else if(data.HasExtra("ScanError"))
                    {
                        string errorMessage = data.Extras?.GetString("ScanError");
                        result.ErrorMessage = errorMessage;
                        result.Status = ScanHorseStatus.Error;
                        if (OnScanFinished == null || OnScanFinished(result))
                        {
                            Snackbar.Make(FindViewById(Android.Resource.Id.Content)!, errorMessage, Snackbar.LengthLong).Show();
                        }
                    }
                    else if (data.HasExtra("ScanCancelled"))
                    {
                        // For a cancelled scan the callback's return value is ignored, because
                        // there is no default action.
                        result.Status = ScanHorseStatus.ScanCancelled;
                        OnScanFinished?.Invoke(result);
                    }
                    else if (data.HasExtra("StartReaderConfiguration"))
                    {
                        result.Status = ScanHorseStatus.AskForReaderConfiguration;
                        if (OnScanFinished == null || OnScanFinished(result))
                        {
                            OpenExternalDeviceSettings();
                        }
                    }
                }
                else
                {
                    // Any result other than Ok, including the user backing out of the scan screen,
                    // shows the reader-unavailable message.
                    Snackbar.Make(FindViewById(Android.Resource.Id.Content)!, AndroidUtils.T("chip_reader_unavailable"), Snackbar.LengthLong).Show();
                }
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Xamarin.Essentials completes its permission requests only when the results are
            // forwarded to it.
            global::Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnBackPressed()
        {
            GoBack();
        }

        private void GoBack()
        {
            // The top fragment's own child back stack is popped first, then the activity's. When
            // both are empty nothing happens, so back never closes this activity.
            var parent = GetBackStackTopFragment();
            if (parent?.ChildFragmentManager?.BackStackEntryCount > 0)
            {
                // The child pop is queued, while the activity pop below runs synchronously.
                parent.ChildFragmentManager.PopBackStack();
            }
            else
            {
                if (SupportFragmentManager.BackStackEntryCount != 0)
                {
                    SupportFragmentManager.PopBackStackImmediate();
                }
            }
        }



        private void OpenHorseDetails(string chipId, double latitude, double longitude)
        {
            AndHUD.Shared.Show(this, "", -1, MaskType.Black);
            // When no scan has been recorded, a fixed placeholder string is sent as the device id.
            ObdeTix_Application.Instance.HorseService.SearchHorseWithChipID(chipId, latitude, longitude, null, null, BluetoothHelper.LastScan?.DeviceId ?? "No device ID", null, null, null, locationMethod: DalviZo.Enums.LocationMethodEnum.Scan, onSuccess: (horse) =>
            {
                // Without a RendarioId the second lookup cannot run, so this is reported as an
                // error.
                if (horse == null || string.IsNullOrWhiteSpace(horse.RendarioId))
                {
                        Snackbar.Make(FindViewById(Android.Resource.Id.Content)!, AndroidUtils.T("error_occurred"), Snackbar.LengthLong).Show();
                    AndHUD.Shared.Dismiss();
                    return;
                }

                ObdeTix_Application.Instance.HorseService.SearchHorsesByHorseNameOrFEIID(horse.RendarioId, horses =>
                {
                    if (horses == null || horses.Count <= 0)
                    {
                        Snackbar.Make(FindViewById(Android.Resource.Id.Content)!, AndroidUtils.T("error_occurred"), Snackbar.LengthLong).Show();
                        AndHUD.Shared.Dismiss();
                        return;
                    }

                    // Only the first match is opened. Scans comes from the chip lookup and is
                    // copied onto the horse returned by the name or RENDARIO id search.
                    var horseFounded = horses.FirstOrDefault();
                    horseFounded.LocationMethod = DalviZo.Enums.LocationMethodEnum.Scan;

                    ObdeTix_Application.Instance.HorseService.HorseConsultation(horseFounded);
                    horseFounded.Scans = horse.Scans;

                    ((DependencyServices.NativeNavigationService)_nativeNavigationService).CurrentActivity = this;
                    ((DependencyServices.NativeNavigationService)_nativeNavigationService).CurrentContainerViewId = Resource.Id.fragment_container;

                    var fa = ((DependencyServices.NativeFeaturesService)_nativeFeaturesService);
                    fa.CurrentActivity = this;
                    _nativeNavigationService.GoToHorseProfileFormsPage(horseFounded,
                        DalviZo.HorseDocumentsOrigin.Search,
                        HorseSelectionMethod.ByScanChipId,
                        DalviZo.Enums.LocationMethodEnum.Scan, (restartHorseSelection) =>
                        {
                            // When the profile page closes, everything up to and including the
                            // details fragment is removed. If asked to, scanning restarts with the
                            // same chip id.
                            this.PopAllIncludingFragment("HorseDetailsFragment");
                            if (restartHorseSelection)
                            {
                                StartScanHorseActivity(chipIdReceivedByDevice: chipId);
                            }
                        });
                    AndHUD.Shared.Dismiss();

                }, (errorDetails) =>
                {
                    AndHUD.Shared.Dismiss();
                    Snackbar.Make(FindViewById(Android.Resource.Id.Content)!, AndroidUtils.T("error_occurred") + ": " + errorDetails, Snackbar.LengthLong).Show();
                });
            }, onFailed: (httpStatusCode) =>
            {
                AndHUD.Shared.Dismiss();

                // A 404 from the chip lookup means no horse has this chip; every other status gets
                // the generic error.
                string errorMsg = (int)httpStatusCode == (int)HttpStatusCode.NotFound ? AndroidUtils.T("chip_not_match") : AndroidUtils.T("error_occurred");

                    Snackbar.Make(FindViewById(Android.Resource.Id.Content)!, errorMsg, Snackbar.LengthLong).Show();
            });
        }
    }
}
