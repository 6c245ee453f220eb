// Stand-in for Android.Views: a view tree with ids, visibility, focus, click and touch events, inflated from the app's layout XML; the window and display.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4 }
    public enum FocusSearchDirection { Up = 33, Down = 130 }
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }
    public enum MeasureSpecMode { Unspecified = 0, AtMost = int.MinValue, Exactly = 1073741824 }
    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }
    [Flags] public enum SoftInput { AdjustResize = 16 }
    [Flags] public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17, Start = 8388611 }

    public class View : Java.Lang.Object
    {
        ViewStates visibility;
        IOnTouchListener touchListener;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { Attributes = attrs; }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        public View(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Context Context { get; private set; }
        public IAttributeSet Attributes { get; }
        public Resources Resources => Context?.Resources ?? Resources.System;
        public virtual int Id { get; set; } = -1;
        public ViewParent Parent { get; internal set; }
        public View RootView { get { var v = this; while (v.Parent is View p) v = p; return v; } }
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        public Color? BackgroundColor { get; private set; }
        public TextAlignment TextAlignment { get; set; }
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// A new view already reports the display's full size as Width and Height, whereas on
        /// Android both are 0 until the view has been laid out.
        /// </summary>
        public int Width { get; private set; } = WindowManager.Instance.DefaultDisplay.Metrics.WidthPixels;
        public int Height { get; private set; } = WindowManager.Instance.DefaultDisplay.Metrics.HeightPixels;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        protected int SuggestedMinimumWidth => 0;
        protected int SuggestedMinimumHeight => 0;
        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();
        public IBinder WindowToken { get; } = new Binder();
        public bool HasFocus => RootView.Focused == this;
        View focused;
        View Focused { get => focused; set => focused = value; }

        public ViewStates Visibility
        {
            get => visibility;
            // Every set, even to the same value, raises GlobalLayout on the root at once, whereas
            // Android reports global layout later, after a layout pass.
            set { visibility = value; RootView.ViewTreeObserver.RaiseGlobalLayout(this); }
        }

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        /// <summary>The user taps the view.</summary>
        public virtual bool PerformClick()
        {
            // Returning false for a disabled view and requesting focus are this stub's own,
            // whereas Android's performClick does neither and just runs the click listener.
            if (!Enabled) return false;
            RequestFocus();
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        /// <summary>A touch reaches the view: its listener first, then the Touch event.</summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && touchListener.OnTouch(this, e)) return true;
            var args = new TouchEventArgs(true, e);
            Touch?.Invoke(this, args);
            return Touch != null && args.Handled;
        }

        public void SetOnTouchListener(IOnTouchListener listener) => touchListener = listener;
        public void SetBackgroundColor(Color color) => BackgroundColor = color;
        public void SetBackgroundResource(int resId) => Background = Resources.GetDrawable(resId);
        /// <summary>
        /// Focus is always granted and stored on the root view, whereas Android returns false for a
        /// view that is not focusable.
        /// </summary>
        public bool RequestFocus() { RootView.Focused = this; return true; }
        public bool RequestFocusFromTouch() => RequestFocus();
        public View FindFocus() => RootView.Focused;
        public bool Post(Action action) { Android.OS.Looper.MainLooper.Post(action); return true; }
        /// <summary>
        /// Both are empty here, whereas Android schedules a redraw or a new layout pass.
        /// </summary>
        public void Invalidate() { }
        public void RequestLayout() { }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { OnMeasure(widthMeasureSpec, heightMeasureSpec); }
        /// <summary>
        /// Size comes straight from the bounds, and changed is always true, whereas Android passes
        /// whether the bounds changed.
        /// </summary>
        public void Layout(int l, int t, int r, int b) { Width = r - l; Height = b - t; OnLayout(true, l, t, r, b); }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }
        /// <summary>
        /// An AtMost spec gives its own size here even when the wanted size is smaller, whereas
        /// Android gives the smaller of the two; for example, size 100 with AtMost 300 gives 300
        /// here and 100 on Android.
        /// </summary>
        public static int ResolveSize(int size, int measureSpec) => MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);
        protected virtual void OnDraw(Canvas canvas) { }

        public View FindViewById(int id) => Find(id);
        public T FindViewById<T>(int id) where T : View => Find(id) as T;
        internal virtual View Find(int id) => Id == id && id != -1 ? this : null;

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;
            public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000));
        }

        public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public interface ViewParent { }
    public interface IBinder { }
    sealed class Binder : Java.Lang.Object, IBinder { }

    public class ViewGroup : View, ViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ViewGroup(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public IReadOnlyList<View> Children => children;

        public virtual void AddView(View child) => AddView(child, children.Count);
        public virtual void AddView(View child, int index)
        {
            // A child that already has a parent is moved here, whereas Android throws
            // IllegalStateException.
            if (child.Parent is ViewGroup old) old.RemoveView(child);
            // An index past the end is clamped to the end, whereas Android throws for it.
            children.Insert(Math.Min(index, children.Count), child);
            child.Parent = this;
            RootView.ViewTreeObserver.RaiseGlobalLayout(this);
        }
        public void AddView(View child, LayoutParams layoutParams) { child.LayoutParameters = layoutParams; AddView(child); }
        public virtual void RemoveView(View child) { if (children.Remove(child)) child.Parent = null; }
        public void RemoveAllViews() { foreach (var c in children.ToList()) RemoveView(c); }

        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class SurfaceView : View
    {
        public SurfaceView(Context context) : base(context) { Holder = new SurfaceHolder(); }
        public ISurfaceHolder Holder { get; }

        /// <summary>Laid out, the view has its surface: the holder's callbacks hear that it exists and its size.</summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom) => ((SurfaceHolder)Holder).Laid(Width, Height);

        sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            readonly List<ISurfaceHolderCallback> callbacks = new List<ISurfaceHolderCallback>();
            bool created;
            public void AddCallback(ISurfaceHolderCallback callback) => callbacks.Add(callback);

            public void Laid(int width, int height)
            {
                foreach (var c in callbacks.ToList())
                {
                    if (!created) c.SurfaceCreated(this);
                    c.SurfaceChanged(this, Format.Rgba8888, width, height);
                }
                created = true;
            }
        }
    }

    public interface ISurfaceHolder : IJavaObject { void AddCallback(ISurfaceHolderCallback callback); }

    public interface ISurfaceHolderCallback : IJavaObject
    {
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;
        internal void RaiseGlobalLayout(object sender) => GlobalLayout?.Invoke(sender, EventArgs.Empty);
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float x, y;
        public MotionEvent(MotionEventActions action, float x, float y) { Action = action; this.x = x; this.y = y; }
        public MotionEventActions Action { get; }
        public float GetX() => x;
        public float GetY() => y;
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
    }

    public interface IMenu : IJavaObject { }
    public interface IMenuItemOnMenuItemClickListener : IJavaObject { bool OnMenuItemClick(IMenuItem item); }

    /// <summary>A menu item the user picks (the toolbar's home button is <see cref="Android.Resource.Id.Home"/>).</summary>
    public sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int itemId) { ItemId = itemId; }
        public int ItemId { get; }
    }

    public abstract class ViewOutlineProvider : Java.Lang.Object
    {
        public abstract void GetOutline(View view, Outline outline);
    }

    /// <summary>The activity's window: its decor view holds the content.</summary>
    public class Window : Java.Lang.Object
    {
        public ViewGroup DecorView { get; } = new Android.Widget.FrameLayout(null) { Id = Android.Resource.Id.Content };
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public static readonly WindowManager Instance = new WindowManager();
        public Display DefaultDisplay { get; } = new Display();
    }

    /// <summary>The phone's screen: 1080 x 1920 px at density 3, upright.</summary>
    public sealed class Display : Java.Lang.Object
    {
        internal readonly DisplayMetrics Metrics = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3f, ScaledDensity = 3f,  };
        /// <summary>
        /// The display never rotates in this stub.
        /// </summary>
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.SetTo(Metrics);
        public void GetRealMetrics(DisplayMetrics outMetrics) => outMetrics.SetTo(Metrics);
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        public static InputMethodManager FromContext(Context context) => new InputMethodManager();
        /// <summary>
        /// The call always returns true and no keyboard exists, whereas Android returns whether the
        /// keyboard was hidden.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}
