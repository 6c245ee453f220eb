// Stand-in for the AndroidX libraries the app uses besides fragments: AppCompat (activity with its action bar, toolbar, drawer toggle, widgets), DrawerLayout, ViewPager, SwipeRefreshLayout, RecyclerView, Core, Lifecycle, Activity.Result.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : FragmentActivity
    {
        public AppCompatActivity() { }
        public AppCompatActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public ActionBar SupportActionBar { get; private set; }

        /// <summary>The toolbar becomes the action bar: its title, and its navigation button as the home item.</summary>
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            if (toolbar != null) toolbar.Host = this;
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        readonly AndroidX.AppCompat.Widget.Toolbar toolbar;
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { this.toolbar = toolbar; }

        public string Title { get => toolbar.Title; set => toolbar.Title = value; }
        public string Subtitle { get => toolbar.Subtitle; set => toolbar.Subtitle = value; }
        public bool IsShowing => toolbar.Visibility == ViewStates.Visible;
        public void Show() => toolbar.Visibility = ViewStates.Visible;
        public void Hide() => toolbar.Visibility = ViewStates.Gone;
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => toolbar.HomeAsUp = showHomeAsUp;
        /// <summary>
        /// The argument is ignored in this stub; in AppCompat it sets whether the home button can
        /// be tapped.
        /// </summary>
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetHomeAsUpIndicator(int resId) => toolbar.NavigationIcon = toolbar.Resources.GetDrawable(resId);
    }

    /// <summary>Turns the action bar's home button into the drawer's toggle.</summary>
    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.Widget.DrawerLayout.IDrawerListener
    {
        readonly Android.App.Activity activity;
        readonly DrawerLayout.Widget.DrawerLayout drawer;

        public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            this.activity = activity;
            drawer = drawerLayout;
        }

        public bool DrawerIndicatorEnabled { get; set; } = true;
        public Drawable HomeAsUpIndicator { get; private set; }
        public void SetHomeAsUpIndicator(int resId) => HomeAsUpIndicator = activity.Resources.GetDrawable(resId);
        public void SetHomeAsUpIndicator(Drawable indicator) => HomeAsUpIndicator = indicator;
        /// <summary>
        /// Does nothing in this stub; in AppCompat it brings the drawer indicator on the action bar
        /// in line with whether the drawer is open.
        /// </summary>
        public void SyncState() { }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item?.ItemId != Android.Resource.Id.Home || !DrawerIndicatorEnabled) return false;
            if (drawer.IsDrawerOpen(null)) drawer.CloseDrawer(null); else drawer.OpenDrawer(null);
            return true;
        }

        /// <summary>
        /// Both do nothing here; AppCompat's toggle updates its indicator when the drawer opens or
        /// closes.
        /// </summary>
        public void OnDrawerClosed(View drawerView) { }
        public void OnDrawerOpened(View drawerView) { }
    }

    public class AppCompatDialogFragment : DialogFragment { }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal AndroidX.AppCompat.App.AppCompatActivity Host;
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public bool HomeAsUp { get; internal set; }
        public Drawable NavigationIcon { get; set; }
        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        /// <summary>The user taps the navigation button: its handlers, or else the activity's home item.</summary>
        public void PerformNavigationClick()
        {
            if (NavigationClick != null) NavigationClick(this, new NavigationClickEventArgs());
            else Host?.OnOptionsItemSelected(new Android.Views.MenuItem(Android.Resource.Id.Home));
        }

        public class NavigationClickEventArgs : EventArgs { }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class AppCompatButton : Button
    {
        public AppCompatButton(Context context) : base(context) { }
        public AppCompatButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        readonly List<IDrawerListener> listeners = new List<IDrawerListener>();
        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public DrawerLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public bool IsOpen { get; private set; }
        public void AddDrawerListener(IDrawerListener listener) => listeners.Add(listener);
        /// <summary>
        /// The view is ignored and one flag covers the whole layout, so two drawers read as one;
        /// AndroidX tracks each drawer, and OpenDrawer animates and calls the listeners once the
        /// drawer settles, where here they run at once.
        /// </summary>
        public bool IsDrawerOpen(View drawerView) => IsOpen;
        public void OpenDrawer(View drawerView) { IsOpen = true; foreach (var l in listeners.ToList()) l.OnDrawerOpened(drawerView); }
        public void CloseDrawer(View drawerView) { IsOpen = false; foreach (var l in listeners.ToList()) l.OnDrawerClosed(drawerView); }

        /// <summary>
        /// Only the open and closed callbacks exist here; AndroidX's listener also reports slide
        /// offsets and state changes.
        /// </summary>
        public interface IDrawerListener : IJavaObject
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
        }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        internal abstract void ShowPage(ViewPager pager, int position);
    }

    /// <summary>Pages through its adapter's pages; one shows at a time.</summary>
    public class ViewPager : ViewGroup
    {
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        PagerAdapter adapter;
        int current;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Stored but never read in this stub, which shows one page at a time; ViewPager keeps this
        /// many pages on each side of the current one alive.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;
        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                current = 0;
                if (adapter == null || adapter.Count == 0) return;
                Post(() =>
                {
                    adapter.ShowPage(this, current);
                    foreach (var l in listeners.ToList()) l.OnPageScrolled(current, 0, 0);
                });
            }
        }

        public int CurrentItem
        {
            get => current;
            set
            {
                // A value outside the pages is ignored here, where ViewPager clamps it to the
                // first or last page; the page also changes at once, without the dragging and
                // settling scroll states.
                if (adapter == null || value < 0 || value >= adapter.Count || value == current) return;
                current = value;
                adapter.ShowPage(this, value);
                foreach (var l in listeners.ToList()) l.OnPageSelected(value);
                foreach (var l in listeners.ToList()) l.OnPageScrolled(value, 0, 0);
                foreach (var l in listeners.ToList()) l.OnPageScrollStateChanged(0);
            }
        }

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Refreshing { get; set; }
        public event EventHandler Refresh;

        /// <summary>The user pulls the list down.</summary>
        public void PerformRefresh() { Refreshing = true; Refresh?.Invoke(this, EventArgs.Empty); }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id).ToArgb();
        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
    }
}

namespace AndroidX.Core.App { public class ActivityCompat : Java.Lang.Object { } }
namespace AndroidX.Core.View { public class ViewCompat : Java.Lang.Object { } }

namespace AndroidX.Lifecycle
{
    public interface ILifecycleObserver : IJavaObject { }

    /// <summary>A lifecycle; its observers' methods marked [Lifecycle.Event.OnStart] / [Lifecycle.Event.OnStop] run on those events.</summary>
    public class Lifecycle : Java.Lang.Object
    {
        readonly List<ILifecycleObserver> observers = new List<ILifecycleObserver>();
        /// <summary>
        /// Nothing is raised on adding here; AndroidX first brings a new observer up to the
        /// lifecycle's current state, so while the process is started it would get its start event
        /// at once.
        /// </summary>
        public void AddObserver(ILifecycleObserver observer) => observers.Add(observer);

        internal void Raise(Type eventAttribute)
        {
            foreach (var o in observers.ToList())
                foreach (var m in o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.IsDefined(eventAttribute)))
                    m.Invoke(o, null);
        }

        public static class Event
        {
            [AttributeUsage(AttributeTargets.Method)] public sealed class OnStartAttribute : Attribute { }
            [AttributeUsage(AttributeTargets.Method)] public sealed class OnStopAttribute : Attribute { }
        }
    }

    /// <summary>The whole process: started while any activity is started. As on Android, the stop waits 700 ms, so going from one activity to the next is no trip to the background.</summary>
    public sealed class ProcessLifecycleOwner : Java.Lang.Object
    {
        static readonly ProcessLifecycleOwner instance = new ProcessLifecycleOwner();
        static int started;
        static bool stopSent = true;
        public static ProcessLifecycleOwner Get() => instance;
        public Lifecycle Lifecycle { get; } = new Lifecycle();

        internal static void ActivityStarted()
        {
            if (++started == 1 && stopSent) { stopSent = false; instance.Lifecycle.Raise(typeof(Lifecycle.Event.OnStartAttribute)); }
        }

        internal static void ActivityStopped()
        {
            if (--started == 0)
                new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(() =>
                {
                    if (started == 0 && !stopSent) { stopSent = true; instance.Lifecycle.Raise(typeof(Lifecycle.Event.OnStopAttribute)); }
                }, 700);
        }
    }

    public abstract class ViewModel : Java.Lang.Object
    {
        protected ViewModel() { }
        protected ViewModel(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace AndroidX.Activity.Result
{
    [Register("androidx/activity/result/ActivityResultLauncher", DoNotGenerateAcw = true)]
    public abstract class ActivityResultLauncher : Java.Lang.Object { }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }
            public virtual int GetItemViewType(int position) => 0;
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            /// <summary>
            /// Does nothing in this stub; RecyclerView rebinds its shown items after this call.
            /// </summary>
            public void NotifyDataSetChanged() { }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }
            public View ItemView { get; }
        }

        public abstract class LayoutManager : Java.Lang.Object { }
    }

    public class GridLayoutManager : RecyclerView.LayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) { SpanCount = spanCount; }
        public int SpanCount { get; set; }
        public SpanSizeLookup SizeLookup { get; private set; }
        public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => SizeLookup = spanSizeLookup;

        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            public abstract int GetSpanSize(int position);
        }

        public class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class StaggeredGridLayoutManager : RecyclerView.LayoutManager
    {
        public class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public bool FullSpan { get; set; }
        }
    }
}
