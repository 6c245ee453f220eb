/*
 * Home screen fragment made of a tab pager whose pages come from MyPagerAdapter, a campus banner,
 * a privacy text with a tappable contact address, and a hotline banner shown only to users acting
 * as a vet. While the fragment is started, it listens for microchip scans from BluetoothHelper and
 * hands the chip ID to the scan service when one of the horse-selection views is current. It also
 * watches the activity's back stack and reloads the recent-horses tab when the back stack changes
 * while that tab is showing.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Colibri_App;
using DalviZo;
using DorlaDex.Interfaces;
using Google.Android.Material.Tabs;
using ObdeTix.Helpers;
using static AndroidX.Fragment.App.FragmentManager;

namespace VallaVel {
    public class HomeFragment : BaseFragment, IOnBackStackChangedListener {
        private ViewPager pager;
        private MyPagerAdapter adapter;

        public override void OnStart() {
            base.OnStart();
            // Both steps are undone in OnStop, so chip scans are handled only while this fragment
            // is started and no extra handler builds up on restart.
            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(HomeFragment));
            BluetoothHelper.MicrochipIDFoundEvent += OnMicrochipIDFound;
        }

        public override void OnStop() {
            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(HomeFragment));
            BluetoothHelper.MicrochipIDFoundEvent -= OnMicrochipIDFound;
            // should be the last line OnStop!
            base.OnStop();
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            // Registered on the activity's manager rather than ChildFragmentManager, so it fires
            // for the activity's own back stack; OnDestroy removes it to match.
            Activity.SupportFragmentManager.AddOnBackStackChangedListener(this);
        }

        public override void OnDestroy() {
            Activity.SupportFragmentManager.RemoveOnBackStackChangedListener(this);
            base.OnDestroy();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
          Bundle savedInstanceState) {
            View view = inflater.Inflate(Resource.Layout.Fragment_Home, container, false);

            pager = view.FindViewById<ViewPager>(Resource.Id.homeFragmentViewPager);
            // Keeps up to three pages on each side of the current one alive instead of rebuilding
            // them on every swipe.
            pager.OffscreenPageLimit = 3;
            this.adapter = new MyPagerAdapter(Context, ChildFragmentManager, _userService);
            pager.Adapter = adapter;
            // The cast requires the adapter to implement the page-change listener interface;
            // otherwise it throws here.
            pager.AddOnPageChangeListener((ViewPager.IOnPageChangeListener)pager.Adapter);

            TabLayout tabLayout = view.FindViewById<TabLayout>(Resource.Id.slidingTabLayout);
            tabLayout.SetSelectedTabIndicatorColor(ContextCompat.GetColor(Context, Resource.Color.rendarioRed));
            tabLayout.SetupWithViewPager(pager);

            // Runs after SetupWithViewPager, which creates one tab per adapter page; before that
            // there would be no tabs to give custom views to.
            for (int i = 0; i < tabLayout.TabCount; i++) {
                tabLayout.GetTabAt(i).SetCustomView(adapter.GetTabView(i));
            }

            var RENDARIOCampusBanner = view.FindViewById<LinearLayout>(Resource.Id.RENDARIOCampusBanner);
            RENDARIOCampusBanner.Click += RENDARIOCampusBannerClicked;

            var mailContact = GetString(Resource.String.mail_contact);
            var privacyPolicyTextView = view.FindViewById<TextView>(Resource.Id.privacyPolicyTextView);
            var spannedVersion = new SpannableString(privacyPolicyTextView.Text);
            Config_And.ApplyCustomSpan(privacyPolicyTextView, spannedVersion, mailContact, ContextCompat.GetColor(Context, Resource.Color.link_blue), () =>
            {
                var emailIntent = new Intent(Intent.ActionSendto);
                emailIntent.SetData(Android.Net.Uri.Parse("mailto:" + mailContact));
                StartActivity(Intent.CreateChooser(emailIntent, AndroidUtils.T("send_email")));
            });
            privacyPolicyTextView.TextFormatted = spannedVersion;
            // Without LinkMovementMethod, taps on the span would not trigger its click action.
            privacyPolicyTextView.MovementMethod = new LinkMovementMethod();

            if (_userService.ActAsVet) {
                var EHV1HotlineNumberTextView = view.FindViewById<AutoResizeTextView>(Resource.Id.EHV1HotlineNumber);
                EHV1HotlineNumberTextView.Click += HotlineNumberClicked;
            } else {
                view.FindViewById<LinearLayout>(Resource.Id.EHV1HotlineBanner).Visibility = ViewStates.Gone;
            }

            return view;
        }

        /// <summary>
        /// Scans only while the navigation service reports one of these five views as current; on
        /// any other view the chip ID is dropped.
        /// </summary>
        private void OnMicrochipIDFound(object sender, string chipId) {
            if (_nativeNavigationService.IsCurrentView(nameof(HomeFragment)) ||
              _nativeNavigationService.IsCurrentView("ShowActionsPage") ||
              _nativeNavigationService.IsCurrentView("HorseSelectionTabFragment") ||
              _nativeNavigationService.IsCurrentView("RecentHorsesPage") ||
              _nativeNavigationService.IsCurrentView("MyHorsesPage")) {
                _scanHorseService.ScanHorse((result) =>
                {
                    return true; // default scan behavior
                }, chipId);
            }
        }

        /// <summary>
        /// If CanDisplayShowActions is true, the recent horses tab is index 2, otherwise index 1.
        /// Any back stack change while that tab is selected reloads its list.
        /// </summary>
        public void OnBackStackChanged() {
            // The recent horses tab comes after the show actions tab, which only some users have.
            if (pager.CurrentItem == (_userService.CanDisplayShowActions ? 2 : 1)) {
                this.adapter.RefreshRecentHorses();
            }
        }

        private void RENDARIOCampusBannerClicked(object sender, EventArgs e) {
            MyGAITracker.Instance.TrackEventClickOnRENDARIOCampusBanner();
            AndroidUtils.OpenExternalUrl(Activity, Config.RENDARIOCampusBannerUrl);
        }

        /// <summary>
        /// Any exception from opening the dialer is swallowed, so on a device that can't dial the
        /// tap simply does nothing.
        /// </summary>
        private void HotlineNumberClicked(object sender, EventArgs e) {
            try {
                Xamarin.Essentials.PhoneDialer.Open(AndroidUtils.T("ehv1_hotline_number"));
            } catch (Exception) {
            }
        }
    }
}
