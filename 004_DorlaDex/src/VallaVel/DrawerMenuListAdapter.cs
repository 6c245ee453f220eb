/*
 * Feeds a navigation drawer list with the MenuItem rows followed by one extra footer row that
 * shows the app name and version. GetView picks a layout for each row: a title and description
 * block for the Profile row, a checkbox row bound to a stored preference for the sound and
 * vibration settings, and a plain titled row for anything else. SetItems only swaps the list and
 * does not notify anyone, so the list view shows the change only once it is told to refresh. The
 * footer counts quick taps and raises showBTDeviceLogsPage on the third one.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace VallaVel
{
    public class DrawerMenuListAdapter : BaseAdapter<MenuItem>
    {
        /// <summary>
        /// Starts as an empty list, so before SetItems is called Count is 1 and only the footer is
        /// shown.
        /// </summary>
        private List<MenuItem> items = new List<MenuItem>();
        private Context context;
        private readonly LayoutInflater layoutInflater;
        private AutoResizeTextView footerTextView;

        /// <summary>
        /// Raised by the footer's tap counter; while it is null, taps on the footer do nothing.
        /// </summary>
        public Action showBTDeviceLogsPage;


        public DrawerMenuListAdapter(Context context) : base() {
            this.context = context;
            layoutInflater = LayoutInflater.From(context);
        }

        /// <summary>
        /// Keeps the caller's list by reference, so later changes to that list show up here without
        /// another call.
        /// </summary>
        public void SetItems(List<MenuItem> newItems) {
            this.items = newItems;
        }

        /// <summary>
        /// One more than items, because the last position is the footer, which GetView builds
        /// itself instead of indexing. With 4 items Count is 5, and position 4 is the footer.
        /// </summary>
        public override int Count {
            get {
                return this.items.Count + 1; // Add footer
            }
        }

        public override long GetItemId(int position) {
            return position;
        }

        public override MenuItem this[int position] {
            get {
                return this.items[position];
            }
        }

        /// <summary>
        /// With 4 items (Count 5), positions 1 to 3 are clickable and positions 0 and 4 are not.
        /// </summary>
        public override bool IsEnabled(int position) {
            // only middle rows are clickable, not first row and not last row (footer)
            return position > 0 && position < Count - 1;
        }

        /// <summary>
        /// Each call inflates a new view and ignores convertView, so the checkbox handlers below
        /// are never attached twice to the same view.
        /// </summary>
        public override Android.Views.View GetView(int position, View convertView, ViewGroup parent) {
            MenuItem item;
            View view;
            AutoResizeTextView titleView;

            // Checked before indexing, because items has no entry at the footer position.
            if (position == Count - 1) {
                return createFooter();
            }

            item = this[position];
            if (item.menuRow == HorseDetailsAndDocumentListActivity.MenuRow.Profile) {
                // We use this menu row just to display some text. No need to create callbacks
                view = layoutInflater.Inflate(Resource.Layout.DrawerMenuListRowTitle, parent, false);

                var titleAndDescriptionView = view.FindViewById<AutoResizeTextView>(Resource.Id.titleView);
                var descriptionView = view.FindViewById<AutoResizeTextView>(Resource.Id.descriptionView);

                // Invisible rather than Gone keeps the title's space in the layout when the title
                // is empty.
                titleAndDescriptionView.Visibility = (item.title.Length > 0) ? ViewStates.Visible : ViewStates.Invisible; // We Still show description for windows compatibility
                titleAndDescriptionView.Text = item.title;
                descriptionView.Text = item.description;
                return view;
            }

            if (item.menuRow == HorseDetailsAndDocumentListActivity.MenuRow.Setting_Sound) {
                view = layoutInflater.Inflate(Resource.Layout.DrawerMenuListSetting, parent, false);
                var checkBox = view.FindViewById<CheckBox>(Resource.Id.settingCheckBox);
                // An unset preference reads as false, so the row starts unchecked; each toggle
                // writes the new state back under the same key.
                checkBox.Checked = Xamarin.Essentials.Preferences.Get("IsSoundActiveKey", false);

                checkBox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
                {
                    Xamarin.Essentials.Preferences.Set("IsSoundActiveKey", e.IsChecked);
                };
            } else if (item.menuRow == HorseDetailsAndDocumentListActivity.MenuRow.Setting_Vibrations) {
                view = layoutInflater.Inflate(Resource.Layout.DrawerMenuListSetting, parent, false);
                var checkBox = view.FindViewById<CheckBox>(Resource.Id.settingCheckBox);
                // Same pattern as the sound row, under its own preference key.
                checkBox.Checked = Xamarin.Essentials.Preferences.Get("AreVibrationsActiveKey", false);

                checkBox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
                {
                    Xamarin.Essentials.Preferences.Set("AreVibrationsActiveKey", e.IsChecked);
                };
            } else {
                view = layoutInflater.Inflate(Resource.Layout.DrawerMenuListRow, parent, false);
            }

            titleView = view.FindViewById<AutoResizeTextView>(Resource.Id.titleView);
            View menuSeparatorView = view.FindViewById(Resource.Id.menuSeparator);

            titleView.Text = item.title;
            menuSeparatorView.Visibility = item.hideMenuSeparator ? ViewStates.Gone : ViewStates.Visible;

            // Two leading tabs indent setting rows; this runs after the title is set, so it
            // prefixes item.title.
            if (item.isASettingItem) {
                titleView.Text = "\t\t" + titleView.Text;
            }

            return view;
        }

        /// <summary>
        /// Builds the footer anew on each call from the installed package's label and version name;
        /// for example, label Foo and version 2.1 give "Foo 2.1".
        /// </summary>
        private View createFooter() {
            Android.Content.PM.PackageInfo info = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            string appName = info.ApplicationInfo.LoadLabel(context.PackageManager);
            string appVersion = info.VersionName;
            System.String displayedText = appName + " " + appVersion;
            string env = (string)null;
            if (env != null) {
                displayedText += " - " + env;
            }

            var layout = new LinearLayout(context) { Orientation = Orientation.Vertical };
            layout.SetGravity(GravityFlags.Center);

            this.footerTextView = new AutoResizeTextView(context) { Gravity = GravityFlags.Center, Text = displayedText };
            footerTextView.SetTextColor(context.Resources.GetColor(Android.Resource.Color.White));
            footerTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, 12);
            footerTextView.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                50.DpToPx());
            // Touch is used so that every finger-down is counted by FooterTextView_Touch.
            footerTextView.Touch += FooterTextView_Touch;
            layout.AddView(footerTextView);
            return layout;
        }

        /// <summary>
        /// Time of the first tap in the current series; 0 means no series is open.
        /// </summary>
        private long previousClickTime = 0;
        private int footerTextTapCount = 0;

        /// <summary>
        /// Only finger-down events count, and the 3000 ms window is measured from the first tap,
        /// because later taps don't move previousClickTime. With taps at 0, 1000 and 2000 ms, the
        /// first opens the series, the second makes the count 1, and the third makes it 2 and opens
        /// the page. A tap more than 3000 ms after the first starts a new series instead.
        /// </summary>
        private void FooterTextView_Touch(object sender, View.TouchEventArgs e) {
            if (e.Event.Action == MotionEventActions.Down) {
                long currentClickTime = Java.Lang.JavaSystem.CurrentTimeMillis();

                // Reset the counter if too much time was elapsed since last click
                if (previousClickTime == 0 || (currentClickTime - previousClickTime) > 3000) {
                    previousClickTime = currentClickTime;
                    footerTextTapCount = 0;
                    return;
                }

                footerTextTapCount++;

                // Once the page is opened, the count starts again with the next tap.
                if (footerTextTapCount >= 2) {
                    showBTDeviceLogsPage?.Invoke();
                    // Closing the series makes the next tap start a fresh one, whatever the count
                    // still holds.
                    previousClickTime = 0;
                }
            }
        }

        private void ShowBTDeviceLogsButton_Click(object sender, EventArgs e) {
            showBTDeviceLogsPage?.Invoke();
        }
    }
}
