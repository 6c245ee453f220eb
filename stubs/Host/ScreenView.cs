// Plays the user's eyes: what the top activity, its Forms pages, popups, dialogs, snackbar, loader and notifications show, and what a tap or typing reaches there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.DrawerLayout.Widget;
using Google.Android.Material.Snackbar;
using Google.Android.Material.Tabs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using FButton = Xamarin.Forms.Button;
using FCheckBox = Xamarin.Forms.CheckBox;
using FListView = Xamarin.Forms.ListView;
using FView = Xamarin.Forms.View;

namespace HorseApp.Host
{
    /// <summary>Something on the screen the user can reach: by its id or x:Name, or by the text it shows.</summary>
    sealed class Target
    {
        public int Layer;
        public string Name;
        public string Text;
        public Action Tap;
        public Action<string> Type;
    }

    /// <summary>One reading of the screen, bottom layer first: its lines and the targets on it. Read it on the main thread.</summary>
    sealed class ScreenView
    {
        static readonly MethodInfo nameOf = typeof(NameScope).GetMethod("NameOf", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        static readonly Dictionary<string, string> pages = new Dictionary<string, string>();

        readonly List<string> lines = new List<string>();
        readonly List<Target> targets = new List<Target>();
        readonly List<Page> formsPages = new List<Page>();
        readonly HashSet<AView> fragmentViews = new HashSet<AView>();
        int layer, blockingLayer, depth;
        Action rowTap;
        readonly Dictionary<Element, Action> rowTaps = new Dictionary<Element, Action>();
        bool colors;

        /// <summary>colors adds the colours the user sees on Forms text and calendar dates.</summary>
        public static ScreenView Read(IEnumerable<string> events, bool colors = false)
        {
            var s = new ScreenView { colors = colors };
            s.ReadAll(events);
            return s;
        }

        public override string ToString() => string.Join("\n", lines);

        /// <summary>Targets the user can reach now: those on the top blocking layer and above; the ones named first, then by text, then by part of it.</summary>
        public List<Target> Find(string query, bool typing)
        {
            var reachable = targets.Where(t => t.Layer >= blockingLayer && (!typing || t.Type != null)).OrderByDescending(t => t.Layer).ToList();
            bool Eq(string a) => a != null && string.Equals(a.Trim(), query.Trim(), StringComparison.OrdinalIgnoreCase);
            return reachable.Where(t => Eq(t.Name)).Concat(reachable.Where(t => Eq(t.Text)))
                .Concat(reachable.Where(t => t.Text != null && t.Text.IndexOf(query.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)).Distinct().ToList();
        }

        void ReadAll(IEnumerable<string> events)
        {
            var top = Activity.Top;
            Layer(true);
            if (top == null)
                Line("(launcher: no activity of the app is showing)");
            else
            {
                Line("[activity] " + top.GetType().Name);
                if (top is AndroidX.Fragment.App.FragmentActivity fa) CollectFragmentViews(fa.SupportFragmentManager);
                depth++;
                Native(top.Window.DecorView);
                depth--;
            }
            foreach (var page in formsPages.ToList())
                foreach (var modal in page.Navigation.ModalStack)
                {
                    Layer(true);
                    Page(modal, "[modal] ");
                }
            foreach (var popup in Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack)
            {
                Layer(true);
                Page(popup, "[popup] ");
            }
            if (ZXing.Mobile.MobileBarcodeScanner.Scanning)
            {
                Layer(true);
                Line("[camera] scanning a barcode");
            }
            foreach (var d in Android.App.Dialog.Visible()) ShowDialog(d);
            var snack = Snackbar.Current;
            if (snack != null)
            {
                Layer(false);
                Line("[snackbar] " + snack.Text + (snack.ActionText != null ? $" [{snack.ActionText}]" : ""));
                if (snack.ActionText != null) Add(null, snack.ActionText, snack.PerformAction);
            }
            var hud = AndroidHUD.AndHUD.Shared;
            if (hud.ShownOn != null)
            {
                Layer(true);
                Line("[loading]" + (string.IsNullOrEmpty(hud.Status) ? "" : " " + hud.Status));
                Add("loading", hud.Status, hud.Click);
            }
            List<KeyValuePair<int, Notification>> posted;
            lock (NotificationManager.Posted) posted = NotificationManager.Posted.ToList();
            layer = int.MaxValue;
            foreach (var n in posted)
            {
                Line($"[notification] {n.Value.Title} | {n.Value.Text}");
                Add(null, $"{n.Value.Title} | {n.Value.Text}", () => NotificationManager.Tap(n.Key));
            }
            foreach (var e in events) Line(e);
        }

        void Layer(bool blocking)
        {
            layer++;
            if (blocking) blockingLayer = layer;
        }

        void Line(string text) => lines.Add(new string(' ', depth * 2) + text);

        Target Add(string name, string text, Action tap, Action<string> type = null)
        {
            var t = new Target { Layer = layer, Name = name, Text = string.IsNullOrWhiteSpace(text) ? null : text, Tap = tap, Type = type };
            targets.Add(t);
            return t;
        }

        static string Quote(string s) => "\"" + (s ?? "").Replace("\n", "\\n").Replace("\t", "  ") + "\"";

        void CollectFragmentViews(AndroidX.Fragment.App.FragmentManager fm)
        {
            foreach (var f in fm.Fragments)
            {
                if (f.View != null) fragmentViews.Add(f.View);
                CollectFragmentViews(f.ChildFragmentManager);
            }
        }

        // ---- Android views ----

        static string IdOf(AView v)
        {
            var name = v.Id > 0 ? Android.Content.Res.Resources.NameOf(v.Id) : null;
            return name != null && name.StartsWith("id/") ? name.Substring(3) : null;
        }

        static string Head(AView v, string id) => (id != null ? "#" + id + " " : "") + v.GetType().Name;

        /// <summary>A tap on a view: its own click listener (else its touch handler), else the nearest parent's, as Android passes an unhandled tap up; in a list row, the row.</summary>
        Action Click(AView v)
        {
            var row = rowTap;
            return () =>
            {
                if (v is EditText) { v.RequestFocus(); return; }
                // Disabled views are skipped and the tap passes to their parents; on a device, a
                // disabled clickable view still takes the touch and does nothing with it.
                for (var x = v; x != null; x = x.Parent as AView)
                    if (x.Enabled && (x.PerformClick() || Touch(x))) return;
                if (row != null) { row(); return; }
                throw new HostException("nothing reacts to a tap there");
            };
        }

        /// <summary>
        /// Sends only a down and an up, both at 0,0, with no move in between; on a device the
        /// events carry where the finger touched.
        /// </summary>
        static bool Touch(AView v) =>
            v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 0, 0)) | v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 0, 0));

        void Native(AView v)
        {
            if (v.Visibility != ViewStates.Visible) return;
            var id = IdOf(v);
            switch (v)
            {
                case PageView pv:
                    Page(pv.Page, "[page] ");
                    return;
                case Toolbar tb:
                    Line($"[toolbar] {Quote(tb.Title)}" + (string.IsNullOrEmpty(tb.Subtitle) ? "" : " " + Quote(tb.Subtitle)) + " (nav)");
                    Add("nav", null, tb.PerformNavigationClick);
                    foreach (var c in tb.Children) Native(c);
                    return;
                case Android.Webkit.WebView wv:
                    WebPage(wv, id);
                    return;
                case Android.Widget.ListView lv:
                    NativeList(lv, id);
                    return;
                case TabLayout tl:
                    var tabs = Enumerable.Range(0, tl.TabCount).Select(i => tl.GetTabAt(i)).ToList();
                    Line(Head(v, id) + " " + string.Join(" ", tabs.Select(t => (t.Position == tl.SelectedTabPosition ? "[*" : "[") + TabLabel(t) + "]")));
                    foreach (var t in tabs) Add("tab " + t.Position, TabLabel(t), t.Select);
                    return;
                case DrawerLayout dl:
                    if (dl.ChildCount > 0) Native(dl.GetChildAt(0));
                    if (!dl.IsOpen) return;
                    Layer(true);
                    Line("[drawer]");
                    for (int i = 1; i < dl.ChildCount; i++) Native(dl.GetChildAt(i));
                    return;
                case ViewGroup g:
                    // A tap on a pull-to-refresh layout pulls its list down.
                    if (id != null) Add(id, null, g is AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout pull ? pull.PerformRefresh : Click(v));
                    var children = g.Children.ToList();
                    if (g is FrameLayout && !(g is Android.Widget.ScrollView))
                    {
                        // Fragments fill their container: the last one shown covers what lies under it.
                        int covering = children.FindLastIndex(HoldsFragment);
                        if (covering > 0) children = children.Skip(covering).ToList();
                    }
                    foreach (var c in children) Native(c);
                    return;
                case CompoundButton cb:
                    Line($"{Head(v, id)} {Quote(cb.Text)} [{(cb.Checked ? "x" : " ")}]");
                    Add(id, cb.Text, Click(v));
                    return;
                case EditText et:
                    // Only an inputType written in the layout marks the field as a password here;
                    // a password input type set in code still shows the text.
                    bool secret = et.Attributes?.GetAttributeValue("http://schemas.android.com/apk/res/android", "inputType")?.Contains("Password") == true;
                    Line($"{Head(v, id)} {Quote(secret ? new string('•', et.Text.Length) : et.Text)}" + (string.IsNullOrEmpty(et.Hint) ? "" : " hint=" + Quote(et.Hint)));
                    Add(id, et.Text, Click(v), text => { et.RequestFocus(); et.Text = text; }).Text ??= et.Hint;
                    return;
                case TextView tv:
                    if (id == null && string.IsNullOrEmpty(tv.Text)) return;
                    Line($"{Head(v, id)} {Quote(tv.Text)}" + (v.Enabled ? "" : " (disabled)"));
                    Add(id, tv.Text, Click(v));
                    return;
                case ImageView iv:
                    if (id == null) return;
                    Line(Head(v, id) + (iv.Drawable?.Name != null ? $" <{iv.Drawable.Name}>" : "") + (iv.ColorFilter is Android.Graphics.Color cf ? " tint=" + cf : ""));
                    Add(id, null, Click(v));
                    return;
                default:
                    if (id == null) return;
                    if (v.BackgroundColor is Android.Graphics.Color bg) Line(Head(v, id) + " bg=" + bg);
                    Add(id, null, Click(v));
                    return;
            }
        }

        bool HoldsFragment(AView v) =>
            v.Visibility == ViewStates.Visible && (fragmentViews.Contains(v) || v is ViewGroup g && g.Children.Any(HoldsFragment));

        static string TabLabel(TabLayout.Tab t)
        {
            if (!string.IsNullOrEmpty(t.Text)) return t.Text;
            var views = new List<AView>();
            void All(AView v) { views.Add(v); if (v is ViewGroup g) foreach (var c in g.Children) All(c); }
            if (t.CustomView != null) All(t.CustomView);
            return views.OfType<TextView>().Select(x => x.Text).FirstOrDefault(x => !string.IsNullOrEmpty(x))
                ?? views.OfType<ImageView>().Select(x => x.Drawable?.Name).FirstOrDefault(x => x != null)?.Split('/').Last()
                ?? "tab " + t.Position;
        }

        void NativeList(Android.Widget.ListView lv, string id)
        {
            var adapter = lv.Adapter;
            int count = adapter?.Count ?? 0;
            Line($"{Head(lv, id)} ({count} rows)");
            depth++;
            for (int i = 0; i < count; i++)
            {
                AView row;
                // Every row is built through the adapter with no view to reuse, including rows a
                // ListView on a device would not build because they are off screen.
                try { row = adapter.GetView(i, null, lv); }
                catch (Exception e) { Line($"[{i}] (the adapter failed: {e.GetType().Name}: {e.Message})"); continue; }
                if (row == null) continue;
                int position = i;
                bool enabled = adapter.IsEnabled(i);
                Action tap = () =>
                {
                    if (!enabled) throw new HostException("that row cannot be tapped");
                    lv.PerformItemClick(row, position, adapter.GetItemId(position));
                };
                int start = lines.Count, targetStart = targets.Count;
                rowTap = tap;
                int saved = depth;
                depth = 0;
                Native(row);
                depth = saved;
                rowTap = null;
                var parts = lines.Skip(start).Select(l => l.Trim()).ToList();
                lines.RemoveRange(start, lines.Count - start);
                var texts = targets.Skip(targetStart).Select(t => t.Text).Where(t => t != null);
                Line($"[{i}] " + string.Join(" | ", parts) + (lv.IsItemChecked(i) ? " (checked)" : ""));
                Add(id != null ? $"{id}[{i}]" : $"row {i}", string.Join(" ", texts), tap);
            }
            depth--;
        }

        void WebPage(Android.Webkit.WebView wv, string id)
        {
            Line($"{Head(wv, id)} {wv.Url}");
            string html = wv.Data;
            // Only pages of this machine are loaded (the server stand-in); any other address is shown by its URL alone.
            if (html == null && Uri.TryCreate(wv.Url, UriKind.Absolute, out var uri) && (uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
                lock (pages)
                    if (!pages.TryGetValue(wv.Url, out html))
                    {
                        try { html = http.GetStringAsync(wv.Url).GetAwaiter().GetResult(); }
                        catch (Exception e) { html = "(page not loaded: " + e.Message + ")"; }
                        pages[wv.Url] = html;
                    }
            if (html == null) return;
            // Scripts are removed and never run, so anything a page builds with JavaScript does
            // not show, unlike in a WebView on a device.
            html = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            foreach (Match m in Regex.Matches(html, @"<a\s[^>]*href\s*=\s*[""']([^""']*)[""'][^>]*>(.*?)</a>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                var text = Plain(m.Groups[2].Value);
                var href = m.Groups[1].Value;
                if (Uri.TryCreate(wv.Url, UriKind.Absolute, out var baseUri) && Uri.TryCreate(baseUri, href, out var abs)) href = abs.ToString();
                Add(null, text, () => wv.FollowLink(href));
            }
            var plain = Plain(html);
            depth++;
            Line(plain.Length > 400 ? plain.Substring(0, 400) + "…" : plain);
            depth--;
        }

        static string Plain(string html) => Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", " ")), @"\s+", " ").Trim();

        void ShowDialog(Dialog d)
        {
            Layer(true);
            if (d is AlertDialog a)
            {
                Line("[dialog] " + string.Join(" | ", new[] { a.Title, a.Message }.Where(s => !string.IsNullOrEmpty(s)))
                    + " " + string.Join(" ", a.Items.Concat(a.Buttons.Select(b => b.text)).Select(t => $"[{t}]")));
                for (int i = 0; i < a.Items.Count; i++) { int index = i; Add(null, a.Items[i], () => a.Choose(index)); }
                foreach (var (which, text) in a.Buttons) Add(null, text, () => a.Click(which));
                if (a is DatePickerDialog picker)
                    Add("date", a.Message, null, s => { var date = DateTime.Parse(s, CultureInfo.InvariantCulture); picker.UpdateDate(date.Year, date.Month - 1, date.Day); });
                return;
            }
            if (d is JavaLibraries.Calratix.BottomSheet sheet)
            {
                Line("[sheet] " + string.Join(" ", sheet.Items.Select(i => $"[{i.text}]")));
                foreach (var (id, text) in sheet.Items) Add(null, text, () => sheet.Choose(id));
                return;
            }
            Line("[dialog] " + d.GetType().Name);
            depth++;
            if (d.ContentView != null) Native(d.ContentView);
            depth--;
        }

        // ---- Xamarin.Forms ----

        static string NameOf(Element e)
        {
            for (Element p = e; p != null; p = p.Parent)
                if (NameScope.GetNameScope(p) is NameScope scope && nameOf?.Invoke(scope, new object[] { e }) is string name)
                    return name;
            return string.IsNullOrEmpty(e.AutomationId) ? null : e.AutomationId;
        }

        void Page(Page page, string prefix)
        {
            formsPages.Add(page);
            Line(prefix + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " " + Quote(page.Title)));
            depth++;
            foreach (var c in ((IElementController)page).LogicalChildren) Forms(c);
            depth--;
        }

        void Forms(Element e)
        {
            if (e is VisualElement ve && (!ve.IsVisible || ve.Opacity <= 0)) return;
            var name = NameOf(e);
            string head = (name != null ? "#" + name + " " : "") + e.GetType().Name;
            string off = e is VisualElement v2 && !v2.IsEnabled ? " (disabled)" : "";
            switch (e)
            {
                case Label l:
                    var text = l.FormattedText?.ToString() ?? l.Text;
                    if (string.IsNullOrEmpty(text) && name == null) return;
                    Line($"{head} {Quote(text)}" + (colors && l.TextColor != Color.Default ? " color=" + l.TextColor.ToHex() : ""));
                    Add(name, text, Tap(l));
                    return;
                case XamForms.Controls.CalendarButton day:
                    // A calendar date, with the colours of the bands drawn behind its number when asked.
                    var bands = colors ? day.BackgroundPattern?.Pattern : null;
                    Line($"{head} {Quote(day.Text)}{off}" + (bands != null ? " bands=" + string.Join(",", bands.Select(p => p.Color.ToHex())) : ""));
                    Add(name, day.Text, Tap(day));
                    return;
                case FButton b:
                    Line($"{head} {Quote(b.Text)}{off}");
                    Add(name, string.IsNullOrEmpty(b.Text) ? head : b.Text, Tap(b));
                    return;
                case Xamarin.Forms.ImageButton ib:
                    Line($"{head} <{(ib.Source as FileImageSource)?.File}>{off}");
                    Add(name, (ib.Source as FileImageSource)?.File, Tap(ib));
                    return;
                case Xamarin.Forms.Image im when im.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    // An image that reacts to a tap, as a button, by its picture.
                    Line($"{head} <{(im.Source as FileImageSource)?.File}>{off}");
                    Add(name, (im.Source as FileImageSource)?.File, Tap(im));
                    return;
                case Entry en:
                    Line($"{head} {Quote(en.IsPassword ? new string('•', en.Text?.Length ?? 0) : en.Text)}" + (string.IsNullOrEmpty(en.Placeholder) ? "" : " placeholder=" + Quote(en.Placeholder)) + off);
                    Add(name, en.Text, Tap(en), s => Type(en, () => en.Text = s)).Text ??= en.Placeholder ?? head;
                    return;
                case Editor ed:
                    Line($"{head} {Quote(ed.Text)}" + (string.IsNullOrEmpty(ed.Placeholder) ? "" : " placeholder=" + Quote(ed.Placeholder)) + off);
                    Add(name, ed.Text, Tap(ed), s => Type(ed, () => ed.Text = s)).Text ??= ed.Placeholder ?? head;
                    return;
                case SearchBar sb:
                    Line($"{head} {Quote(sb.Text)}" + (string.IsNullOrEmpty(sb.Placeholder) ? "" : " placeholder=" + Quote(sb.Placeholder)));
                    Add(name, sb.Text, Tap(sb), s => Type(sb, () => { sb.Text = s; sb.OnSearchButtonPressed(); })).Text ??= sb.Placeholder;
                    return;
                case Switch sw:
                    Line($"{head} [{(sw.IsToggled ? "x" : " ")}]{off}");
                    Add(name ?? "Switch", null, Tap(sw));
                    return;
                case FCheckBox cb:
                    Line($"{head} [{(cb.IsChecked ? "x" : " ")}]{off}");
                    Add(name, null, Tap(cb));
                    return;
                case RadioButton rb:
                    Line($"{head} {Quote(rb.Content?.ToString())} ({(rb.IsChecked ? "x" : " ")}){off}");
                    Add(name, rb.Content?.ToString(), Tap(rb));
                    return;
                case Picker pk:
                    Line($"{head} {Quote(pk.SelectedIndex >= 0 && pk.SelectedIndex < pk.Items.Count ? pk.Items[pk.SelectedIndex] : "")}" + (string.IsNullOrEmpty(pk.Title) ? "" : " title=" + Quote(pk.Title))
                        + " {" + string.Join(" | ", pk.Items) + "}" + off);
                    Add(name ?? "Picker", pk.Title, Tap(pk), s => Type(pk, () =>
                    {
                        int i = pk.Items.ToList().FindIndex(x => string.Equals(x, s, StringComparison.OrdinalIgnoreCase));
                        if (i < 0) i = pk.Items.ToList().FindIndex(x => x.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0);
                        pk.SelectedIndex = i >= 0 ? i : throw new HostException($"the picker has no item {Quote(s)}");
                    }));
                    return;
                case DatePicker dp:
                    Line($"{head} {dp.Date.ToString(dp.Format ?? "d", CultureInfo.InvariantCulture)}{off}");
                    Add(name ?? "DatePicker", null, Tap(dp), s => Type(dp, () => dp.Date = DateTime.Parse(s, CultureInfo.InvariantCulture)));
                    return;
                case TimePicker tp:
                    Line($"{head} {tp.Time}{off}");
                    Add(name ?? "TimePicker", null, Tap(tp), s => Type(tp, () => tp.Time = TimeSpan.Parse(s, CultureInfo.InvariantCulture)));
                    return;
                case Xamarin.Forms.Maps.Map map:
                    string At(Xamarin.Forms.Maps.Position p) => string.Format(CultureInfo.InvariantCulture, "({0:0.####}, {1:0.####})", p.Latitude, p.Longitude);
                    var region = map.VisibleRegion;
                    Line($"{head}" + (region == null ? "" : string.Format(CultureInfo.InvariantCulture, " region {0} ±{1:0.####}°", At(region.Center), region.LatitudeDegrees / 2))
                        + $" pins: {(map.Pins.Count == 0 ? "none" : string.Join(" ", map.Pins.Select(p => At(p.Position))))}");
                    return;
                case BoxView dot when dot.CornerRadius != default(CornerRadius):
                    // A round BoxView is a dot (a progress indicator's): the last one drawn over it shows, filled (●) when dark, else
                    // empty (○); dots side by side read as one line.
                    if (dot.Parent is Layout<FView> over && over.Children.Skip(over.Children.IndexOf(dot) + 1).Any(c => c is BoxView b && b.CornerRadius != default(CornerRadius))) return;
                    var glyph = dot.Color.Luminosity < 0.5 ? "●" : "○";
                    if (lines.Count > 0 && lines[^1].TrimStart().StartsWith("Dots ")) lines[^1] += glyph;
                    else Line("Dots " + glyph);
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning) Line(head + " (running)");
                    return;
                case FListView lv:
                    FormsList(lv, head, name);
                    return;
                case ItemsView iv:
                    FormsItems(iv, head, name);
                    return;
            }
            if (name != null && e is FView gv && gv.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                Add(name, null, Tap(gv));
            foreach (var c in ((IElementController)e).LogicalChildren) Forms(c);
        }

        static void Type(VisualElement e, Action set)
        {
            if (!e.IsEnabled) throw new HostException(e.GetType().Name + " is disabled");
            if (e is InputView input && input.IsReadOnly) throw new HostException(e.GetType().Name + " is read-only");
            // The whole text is set in one step between gaining and losing focus, so handlers see
            // a single change, not the one change per keystroke that typing on a device makes.
            e.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            set();
            e.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        /// <summary>A tap on a Forms element: the control itself, else the nearest element with a tap gesture, else its list row.</summary>
        Action Tap(Element target)
        {
            var taps = rowTaps;
            return () =>
            {
                string disabled = null;
                for (var x = target; x != null && !(x is Page); x = x.Parent)
                {
                    // As Forms' renderers do, a disabled element leaves the tap to its parents.
                    if (x is VisualElement ve && !ve.IsEnabled) { disabled ??= x.GetType().Name + " is disabled"; continue; }
                    if (x is VisualElement through && through.InputTransparent) continue;
                    switch (x)
                    {
                        case FButton _:
                        case Xamarin.Forms.ImageButton _:
                            ((IButtonController)x).SendClicked();
                            return;
                        case Switch sw: sw.IsToggled = !sw.IsToggled; return;
                        case FCheckBox cb: cb.IsChecked = !cb.IsChecked; return;
                        case RadioButton rb: rb.IsChecked = true; return;
                        case InputView iv: iv.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true); return;
                        // A picker opens its dialog, as its renderer does on a tap.
                        case Picker _:
                        case DatePicker _:
                        case TimePicker _:
                            ((VisualElement)x).Focus();
                            return;
                        // A swipe across its content runs its items.
                        case SwipeView sv:
                            // Invokes every left item, or every right item when there are no left
                            // ones, at once; on a device, a swipe in the default reveal mode only
                            // shows the items, and the user then picks one.
                            foreach (var item in (sv.LeftItems.Count > 0 ? sv.LeftItems : sv.RightItems).OfType<ISwipeItem>()) item.OnInvoked();
                            return;
                    }
                    if (x is FView v)
                    {
                        var gestures = v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                        if (gestures.Count > 0) { foreach (var g in gestures) g.SendTapped(v); return; }
                    }
                    if (taps.TryGetValue(x, out var row)) { row(); return; }
                }
                throw new HostException(disabled ?? "nothing reacts to a tap there");
            };
        }

        /// <summary>The rows a Forms ListView holds, as its own cells (grouped lists with their group headers).</summary>
        void FormsList(FListView lv, string head, string name)
        {
            var items = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
            Line(head);
            depth++;
            if (lv.Header is FView header) Forms(header);
            if (lv.IsGroupingEnabled)
                for (int g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    // A header cell's label, or the labels of the layout it sits in.
                    Line("[group] " + (CellText(group.HeaderContent) ?? string.Join(" | ", (group.HeaderContent as ViewCell)?.View?.Descendants().OfType<Label>().Select(l => l.Text) ?? Enumerable.Empty<string>())));
                    depth++;
                    for (int i = 0; i < group.Count; i++) { int gi = g, ii = i; var cell = group[i]; Row(cell, $"{name ?? "row"}[{g},{i}]", () => lv.NotifyRowTapped(gi, ii, cell), lv.SelectedItem != null && Equals(lv.SelectedItem, cell.BindingContext)); }
                    depth--;
                }
            else
                for (int i = 0; i < items.Count; i++) { int ii = i; var cell = items[i]; Row(cell, $"{name ?? "row"}[{i}]", () => lv.NotifyRowTapped(ii, cell), lv.SelectedItem != null && Equals(lv.SelectedItem, cell.BindingContext)); }
            if (lv.Footer is FView footer) Forms(footer);
            depth--;
        }

        static string CellText(Cell c) => c switch
        {
            TextCell t => string.Join(" | ", new[] { t.Text, t.Detail }.Where(s => !string.IsNullOrEmpty(s))),
            SwitchCell s => $"{s.Text} [{(s.On ? "x" : " ")}]",
            EntryCell e => $"{e.Label} {Quote(e.Text)}",
            ViewCell v when v.View is Label l => l.Text,
            _ => null,
        };

        void Row(Element row, string name, Action tap, bool selected)
        {
            if (row is ViewCell vc && vc.View != null) rowTaps[vc.View] = tap;
            rowTaps[row] = tap;
            int start = lines.Count, targetStart = targets.Count, saved = depth;
            depth = 0;
            if (row is ViewCell cell) { if (cell.View != null) Forms(cell.View); }
            else if (row is Cell c) Line(CellText(c) ?? "");
            else Forms(row);
            depth = saved;
            var parts = lines.Skip(start).Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
            lines.RemoveRange(start, lines.Count - start);
            Line($"[{name.Substring(name.LastIndexOf('[') + 1).TrimEnd(']')}] " + string.Join(" | ", parts) + (selected ? " (selected)" : ""));
            var texts = targets.Skip(targetStart).Select(t => t.Text).Where(t => t != null).ToList();
            if (row is Cell tc && CellText(tc) != null) texts.Add(CellText(tc));
            Add(name, string.Join(" ", texts), tap);
        }

        /// <summary>A CollectionView's or CarouselView's rows: each item through the view's template (or as text), tapped as a selection.</summary>
        void FormsItems(ItemsView view, string head, string name)
        {
            var items = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            Line($"{head} ({items.Count} rows)");
            depth++;
            if (items.Count == 0 && view.EmptyView is FView empty) Forms(empty);
            else if (items.Count == 0 && view.EmptyView is string emptyText) Line(Quote(emptyText));
            // Each item gets its own template instance and is read whether or not it would be
            // visible; a CollectionView on a device creates rows only for what is on screen and
            // reuses them.
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var template = view.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : view.ItemTemplate;
                Element row;
                try
                {
                    row = template?.CreateContent() as FView ?? (Element)new Label { Text = item?.ToString() };
                    row.Parent = view;
                    row.BindingContext = item;
                }
                catch (Exception e) { Line($"[{i}] (the template failed: {e.GetType().Name}: {e.Message})"); continue; }
                Action tap = () =>
                {
                    if (!(view is SelectableItemsView sv) || sv.SelectionMode == SelectionMode.None) throw new HostException("nothing reacts to a tap there");
                    if (sv.SelectionMode == SelectionMode.Single) sv.SelectedItem = item;
                    else if (sv.SelectedItems.Contains(item)) sv.SelectedItems.Remove(item);
                    else sv.SelectedItems.Add(item);
                };
                Row(row, $"{name ?? "row"}[{i}]", tap, view is SelectableItemsView sel && item != null && (Equals(sel.SelectedItem, item) || sel.SelectedItems?.Contains(item) == true));
            }
            depth--;
        }
    }

    /// <summary>What the user asked cannot be done on this screen.</summary>
    public sealed class HostException : Exception
    {
        public HostException(string message) : base(message) { }
    }
}
