// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init on the Android stand-in (main-thread dispatch to its looper, timers, named sizes, renderer/effect/dependency registration), Forms pages hosted as support fragments, the renderer and effect bases.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;

[assembly: Xamarin.Forms.Dependency(typeof(Xamarin.Forms.Platform.Android.SystemResourcesProvider))]

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized) return;
            Device.PlatformServices = new Platform.Android.AndroidPlatformServices();
            Device.Info = new Platform.Android.AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            Platform.Android.PopupManager.Subscribe();
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    sealed class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;
        /// <summary>
        /// The theme is always Light; Android Forms reads night mode from the app's configuration,
        /// so a dark theme never appears here.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;
        public void BeginInvokeOnMainThread(Action action) => new Handler(Looper.MainLooper).Post(action);
        public Ticker CreateTicker() => new LooperTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => await http.GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage(Path.Combine(Context.DataDirPath, "files", ".isolated-storage"));
        public void OpenUriAction(Uri uri) => Forms.Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));
        public void QuitApplication() { }
        /// <summary>
        /// The size is always zero and no native view is measured, unlike Android Forms, which asks
        /// the element's renderer.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        /// <summary>Material text sizes in sp, as Android Forms gives them.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Body => 16, NamedSize.Caption => 12, NamedSize.Header => 96, NamedSize.Subtitle => 16, NamedSize.Title => 24,
            _ => 14,
        };

        /// <summary>Runs the callback on the main looper each interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var handler = new Handler(Looper.MainLooper);
            void Tick() { if (callback()) handler.PostDelayed(Tick, (long)interval.TotalMilliseconds); }
            handler.PostDelayed(Tick, (long)interval.TotalMilliseconds);
        }

        sealed class LooperTicker : Ticker
        {
            Timer timer;
            /// <summary>
            /// Ticks come from a thread-pool timer every 16 ms, each posted to the main looper,
            /// rather than from Android's animator frames as in Android Forms.
            /// </summary>
            protected override void EnableTimer() => timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals()), null, 0, 16);
            protected override void DisableTimer() { timer?.Dispose(); timer = null; }
        }
    }

    /// <summary>The app's isolated storage (UriImageSource's image cache): a folder in its data folder.</summary>
    sealed class IsolatedStorage : IIsolatedStorageFile
    {
        readonly string root;

        public IsolatedStorage(string root) => Directory.CreateDirectory(this.root = root);

        string Full(string path) => Path.Combine(root, path);
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>The device styles (Device.Styles keys) every Application takes as its system resources.</summary>
    public sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            // Each style sets only a font size; Android Forms builds these styles from the theme's
            // text appearances, text colour included.
            foreach (var (key, size) in new[] { (Device.Styles.TitleStyleKey, 24.0), (Device.Styles.SubtitleStyleKey, 16.0), (Device.Styles.BodyStyleKey, 14.0),
                (Device.Styles.CaptionStyleKey, 12.0), (Device.Styles.ListItemTextStyleKey, 16.0), (Device.Styles.ListItemDetailTextStyleKey, 14.0) })
                resources[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
            return resources;
        }
    }

    sealed class AndroidDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// The screen is a fixed 1080×1920 at scale 3, not read from the display's metrics as
        /// Android Forms does.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>A page's DisplayAlert and DisplayActionSheet, shown as Android alert dialogs on the top activity.</summary>
    static class PopupManager
    {
        static readonly object subscriber = new object();

        public static void Subscribe()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, a) =>
            {
                var builder = new global::Android.App.AlertDialog.Builder(global::Android.App.Activity.Top ?? Forms.Context).SetTitle(a.Title).SetMessage(a.Message);
                if (a.Accept != null) builder.SetPositiveButton(a.Accept, (s, e) => a.SetResult(true));
                builder.SetNegativeButton(a.Cancel, (s, e) => a.SetResult(false));
                builder.Create().CancelEvent += (s, e) => a.SetResult(false);
                builder.Show();
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, a) =>
            {
                var items = a.Buttons?.ToArray() ?? Array.Empty<string>();
                var builder = new global::Android.App.AlertDialog.Builder(global::Android.App.Activity.Top ?? Forms.Context).SetTitle(a.Title)
                    .SetItems(items, (s, e) => a.SetResult(items[e.Which]));
                if (a.Destruction != null) builder.SetPositiveButton(a.Destruction, (s, e) => a.SetResult(a.Destruction));
                if (a.Cancel != null) builder.SetNegativeButton(a.Cancel, (s, e) => a.SetResult(a.Cancel));
                builder.Create().CancelEvent += (s, e) => a.SetResult(null);
                builder.Show();
            });
        }
    }

    public static class PageExtensions
    {
        static readonly PropertyInfo isPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>A fragment showing the page: the page appears while the fragment is resumed. A page no application holds becomes
        /// the main page of an application of its own, which is then Application.Current, as Forms' embedding does; its modals
        /// appear and disappear over it.</summary>
        public static AndroidX.Fragment.App.Fragment CreateSupportFragment(this ContentPage view, Context context)
        {
            if (!Forms.IsInitialized) throw new InvalidOperationException("call Forms.Init() before this");
            if (!(view.RealParent is Application))
            {
                var application = new Application { MainPage = view };
                // As Forms' platform does: the page under a modal disappears while the modal shows, and appears again once it is popped.
                application.ModalPushed += (s, e) =>
                {
                    var stack = application.MainPage.Navigation.ModalStack;
                    (stack.Count > 1 ? stack[stack.Count - 2] : application.MainPage).SendDisappearing();
                    e.Modal.SendAppearing();
                };
                application.ModalPopped += (s, e) =>
                {
                    e.Modal.SendDisappearing();
                    var stack = application.MainPage.Navigation.ModalStack;
                    (stack.Count > 0 ? stack[stack.Count - 1] : application.MainPage).SendAppearing();
                };
                Application.Current = application;
            }
            isPlatformEnabled.SetValue(view, true);
            return new PageFragment(view);
        }
    }

    /// <summary>Hosts a Forms page in the native view tree.</summary>
    public class PageFragment : AndroidX.Fragment.App.Fragment
    {
        public PageFragment(Page page) { Page = page; }
        public Page Page { get; }

        public override AView OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            FocusRequests.Watch(Page);
            Render(Page);
            Page.DescendantAdded -= OnDescendantAdded;
            Page.DescendantAdded += OnDescendantAdded;
            // The returned view is an empty frame with no native views of the page in it, where
            // Forms' embedding returns the page's rendered views.
            return new PageView(Context, Page);
        }

        void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            FocusRequests.Watch(e.Element);
            Render(e.Element);
        }

        /// <summary>The renderers the app exports take the elements they render, as Forms' platform gives each shown element its renderer.</summary>
        void Render(Element element)
        {
            // Only elements whose registered handler has a SetElement method get a renderer, each
            // element once; the renderer is never placed in the fragment's view, while Forms'
            // platform puts every renderer's view into the native tree.
            var handler = Xamarin.Forms.Internals.Registrar.Registered.GetHandlerType(element.GetType());
            var setElement = handler?.GetMethod("SetElement");
            if (setElement != null && !rendered.Contains(element))
            {
                rendered.Add(element);
                setElement.Invoke(Activator.CreateInstance(handler, Context), new object[] { element });
            }
            foreach (var child in ((IElementController)element).LogicalChildren) Render(child);
        }

        readonly System.Collections.Generic.HashSet<Element> rendered = new System.Collections.Generic.HashSet<Element>();

        public override void OnResume() { base.OnResume(); Page.SendAppearing(); }
        public override void OnPause() { Page.SendDisappearing(); base.OnPause(); }
    }

    /// <summary>What the renderers do when the app asks an element for focus (Focus, Unfocus): the element takes or leaves it,
    /// a date picker taking it opens Android's date dialog, whose date it gets, and a picker its list of items, whose choice
    /// it gets; each leaves it when its dialog closes.</summary>
    static class FocusRequests
    {
        public static void Watch(Element e)
        {
            if (e is VisualElement v)
            {
                v.FocusChangeRequested -= OnFocusChangeRequested;
                v.FocusChangeRequested += OnFocusChangeRequested;
            }
            foreach (var c in ((IElementController)e).LogicalChildren) Watch(c);
        }

        static void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs args)
        {
            var v = (VisualElement)sender;
            // Every request succeeds at once without any native view taking focus, unlike Android
            // Forms, where the renderer's native view takes it.
            args.Result = true;
            v.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, args.Focus);
            if (args.Focus && v is Picker list)
            {
                var items = list.Items.ToArray();
                var choices = new global::Android.App.AlertDialog.Builder(global::Android.App.Activity.Top ?? Forms.Context).SetTitle(list.Title)
                    .SetItems(items, (s, e) => list.SetValueFromRenderer(Picker.SelectedIndexProperty, e.Which))
                    .SetNegativeButton("Cancel", null).Create();
                choices.DismissEvent += (s, e) => list.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                choices.Show();
            }
            if (!args.Focus || !(v is DatePicker picker)) return;
            var dialog = new global::Android.App.DatePickerDialog(global::Android.App.Activity.Top ?? Forms.Context, (s, e) => picker.Date = e.Date,
                picker.Date.Year, picker.Date.Month - 1, picker.Date.Day);
            dialog.DismissEvent += (s, e) => picker.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            dialog.Show();
        }
    }

    /// <summary>The native view a hosted Forms page sits in.</summary>
    public class PageView : global::Android.Widget.FrameLayout
    {
        public PageView(Context context, Page page) : base(context) { Page = page; }
        public Page Page { get; }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    /// <summary>A renderer: a native view group showing a Forms element through its native control.</summary>
    public abstract class ViewRenderer<TView, TNativeView> : ViewGroup where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        /// <summary>The renderer takes an element (the host does this when it shows the element).</summary>
        public void SetElement(TView element)
        {
            var old = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, element));
        }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null) RemoveView(Control);
            Control = control;
            AddView(control);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context) { }
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            if (e.NewElement != null && Control == null) SetNativeControl(new global::Android.Widget.Button(Context));
            // The text is copied only when an element is set; later changes to the Forms button
            // don't reach the native one, unlike Forms' renderer, which follows property changes.
            if (Control != null && e.NewElement != null) Control.Text = e.NewElement.Text;
            base.OnElementChanged(e);
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(Context context) : base(context) { }
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            if (e.NewElement != null && Control == null) SetNativeControl(new global::Android.Widget.EditText(Context));
            // The selected item is likewise copied once, not kept in step with the Forms picker.
            if (Control != null && e.NewElement != null) Control.Text = e.NewElement.SelectedItem?.ToString();
            base.OnElementChanged(e);
        }
    }

    public class CheckBoxRenderer : ViewRenderer<CheckBox, global::Android.Widget.CheckBox>
    {
        public CheckBoxRenderer(Context context) : base(context) { }
        protected override void OnElementChanged(ElementChangedEventArgs<CheckBox> e)
        {
            if (e.NewElement != null && Control == null) SetNativeControl(new global::Android.Widget.CheckBox(Context));
            // The check state is copied once; taps on the native box don't reach the Forms
            // CheckBox, as they do through Forms' renderer.
            if (Control != null && e.NewElement != null) Control.Checked = e.NewElement.IsChecked;
            base.OnElementChanged(e);
        }
    }

    public abstract class PlatformEffect : PlatformEffect<ViewGroup, AView> { }
}
