// Stand-in for Google.Android.Material: snackbars (written to the screen log; the one showing can have its action tapped) and tabs bound to a view pager.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace Google.Android.Material.Snackbar
{
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2, LengthShort = -1, LengthLong = 0;
        /// <summary>The snackbar showing, if any.</summary>
        public static Snackbar Current { get; private set; }

        readonly View view;
        Snackbar(View view, string text, int duration) { this.view = view; Text = text; Duration = duration; }

        public string Text { get; }
        public int Duration { get; }
        public string ActionText { get; private set; }
        Action<View> action;

        public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text, duration);
        public Snackbar SetAction(string text, Action<View> clickHandler) { ActionText = text; action = clickHandler; return this; }
        /// <summary>
        /// Nothing counts down Duration here: the snackbar stays Current until dismissed, tapped or
        /// replaced by another Show, where Material hides it after its length unless it is
        /// LengthIndefinite.
        /// </summary>
        public void Show()
        {
            Current = this;
            ScreenLog.Add("snackbar", ActionText == null ? Text : $"{Text} [{ActionText}]");
        }
        public void Dismiss() { if (Current == this) Current = null; }

        /// <summary>The user taps the action.</summary>
        public void PerformAction() { Dismiss(); action?.Invoke(view); }
    }
}

namespace Google.Android.Material.Tabs
{
    public class TabLayout : ViewGroup, ViewPager.IOnPageChangeListener
    {
        readonly List<Tab> tabs = new List<Tab>();
        ViewPager pager;

        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int TabCount => tabs.Count;
        public int SelectedTabPosition { get; private set; }
        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;
        /// <summary>
        /// The color is ignored in this stub.
        /// </summary>
        public void SetSelectedTabIndicatorColor(int color) { }

        /// <summary>One tab per page of the pager's adapter; selecting a tab shows its page.</summary>
        public void SetupWithViewPager(ViewPager viewPager)
        {
            pager = viewPager;
            tabs.Clear();
            for (int i = 0; i < (pager.Adapter?.Count ?? 0); i++) tabs.Add(new Tab(this, i, pager.Adapter.GetPageTitleFormatted(i)?.ToString()));
            SelectedTabPosition = pager.CurrentItem;
            pager.AddOnPageChangeListener(this);
        }

        public void OnPageScrollStateChanged(int state) { }
        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }
        public void OnPageSelected(int position) => SelectedTabPosition = position;

        public class Tab : Java.Lang.Object
        {
            readonly TabLayout parent;
            internal Tab(TabLayout parent, int position, string text) { this.parent = parent; Position = position; Text = text; }
            public int Position { get; }
            public string Text { get; }
            public View CustomView { get; private set; }
            public Tab SetCustomView(View view) { CustomView = view; return this; }
            /// <summary>The user taps the tab.</summary>
            public void Select() { if (parent.pager != null) parent.pager.CurrentItem = Position; }
        }
    }
}

namespace Google.Android.Material.BottomNavigation { public class BottomNavigationView : ViewGroup { public BottomNavigationView(Context context) : base(context) { } } }
namespace Google.Android.Material.Dialog { public class MaterialAlertDialogBuilder : AlertDialog.Builder { public MaterialAlertDialogBuilder(Context context) : base(context) { } } }
