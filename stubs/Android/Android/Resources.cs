// Stand-in for Android.Content.Res, Android.Util and the layout inflater: resources by id and by name, read from the app's Resources/ folder (values/*.xml, layout/*.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Color = Android.Graphics.Color;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public float FontScale { get; set; } = 1f;
    }

    /// <summary>
    /// The app's resources. Ids come from the app's generated Resource class (its nested String, Id, Layout, ... classes;
    /// found first in the assembly of the app's Application class, or set with <see cref="UseResourceClass"/>); values come from Folder/values/*.xml
    /// and layouts from Folder/layout/NAME.xml, Folder being a setting (ANDROID_RES_DIR, else Resources/ beside the app).
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        /// <summary>
        /// This shares the app's id and value tables, seeded with a few framework ids. In Android,
        /// the system resources hold only the framework's own resources.
        /// </summary>
        public static readonly Resources System = new Resources();
        public static string Folder = Environment.GetEnvironmentVariable("ANDROID_RES_DIR") ?? Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly object gate = new object();
        static Dictionary<string, int> ids;
        static Dictionary<int, string> names;
        static Dictionary<string, string> values;

        public Configuration Configuration { get; } = new Configuration();
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics().SetFrom(WindowManager.Instance.DefaultDisplay);

        /// <summary>Takes the ids of a generated resource class: each nested class is a type (String → "string"), each const int a name.</summary>
        public static void UseResourceClass(Type resourceClass)
        {
            var byName = new Dictionary<string, int>
            {
                ["id/content"] = Android.Resource.Id.Content, ["id/home"] = Android.Resource.Id.Home,
                ["color/white"] = Android.Resource.Color.White, ["style/ThemeNoTitleBarFullscreen"] = Android.Resource.Style.ThemeNoTitleBarFullscreen,
            };
            foreach (var nested in resourceClass?.GetNestedTypes() ?? Type.EmptyTypes)
                foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    byName[nested.Name.ToLowerInvariant() + "/" + f.Name] = (int)f.GetValue(null);
            lock (gate)
            {
                ids = byName;
                names = byName.GroupBy(p => p.Value).ToDictionary(g => g.Key, g => g.First().Key);
            }
        }

        static Dictionary<string, int> Ids
        {
            get
            {
                lock (gate) if (ids != null) return ids;
                var app = Android.App.Application.Instance?.GetType().Assembly;
                var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name != "Mono.Android").OrderBy(a => a == app ? 0 : 1)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("String") != null && t.GetNestedType("Id") != null);
                UseResourceClass(type);
                lock (gate) return ids;
            }
        }

        /// <summary>"type/name" → value of every element of Folder/values*/*.xml that has a name (strings, colours, dimensions).</summary>
        static Dictionary<string, string> Values
        {
            get
            {
                lock (gate)
                {
                    if (values != null) return values;
                    values = new Dictionary<string, string> { ["color/white"] = "#FFFFFFFF" };
                    var dir = Path.Combine(Folder, "values");
                    foreach (var file in Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml") : Array.Empty<string>())
                        foreach (var e in XDocument.Load(file).Root.Elements().Where(e => e.Attribute("name") != null))
                            values[(e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName) + "/" + (string)e.Attribute("name")] = Unescape(e.Value);
                    return values;
                }
            }
        }

        static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length > 1 && s[0] == '"' && s[^1] == '"') s = s[1..^1];
            return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\@", "@").Replace("\\?", "?").Replace("\\\\", "\\");
        }

        /// <summary>Type and name of an id ("string", "login_title"), or null.</summary>
        public static string NameOf(int id) { _ = Ids; lock (gate) return names.TryGetValue(id, out var n) ? n : null; }

        public int GetIdentifier(string name, string defType, string defPackage) => Ids.TryGetValue(defType + "/" + name, out var id) ? id : 0;
        public string GetResourceEntryName(int resid) => NameOf(resid)?.Split('/')[1] ?? throw new NotFoundException(resid);

        string Value(int id, string type)
        {
            var key = NameOf(id);
            if (key == null || !key.StartsWith(type + "/")) throw new NotFoundException(id);
            for (int depth = 0; depth < 8; depth++)
            {
                if (!Values.TryGetValue(key, out var v)) throw new NotFoundException(id);
                if (!v.StartsWith("@") || !v.Contains('/')) return v;
                key = v.Substring(1).Replace("android:", "");
            }
            throw new NotFoundException(id);
        }

        public string GetString(int id) => Value(id, "string");
        public Color GetColor(int id) => ParseColor(Value(id, "color"));
        /// <summary>
        /// No image is loaded. Any id with a name gives a drawable that carries only that name.
        /// </summary>
        public Drawable GetDrawable(int id) => new Drawable { Name = NameOf(id) ?? throw new NotFoundException(id) };

        /// <summary>"#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB".</summary>
        public static Color ParseColor(string s)
        {
            s = s.TrimStart('#');
            if (s.Length <= 4) s = string.Concat(s.Select(c => new string(c, 2)));
            if (s.Length == 6) s = "FF" + s;
            return new Color(Convert.ToInt32(s, 16));
        }

        public void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
        {
            // Only the font scale is taken here. Android applies the whole configuration.
            Configuration.FontScale = config.FontScale;
            DisplayMetrics.SetTo(metrics);
        }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(int id) : base($"Resource ID #0x{id:x}") { }
        }
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    public interface IAttributeSet : IJavaObject
    {
        string GetAttributeValue(string namespaceUri, string name);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
        public float ScaledDensity { get; set; }
        public void SetTo(DisplayMetrics o) { WidthPixels = o.WidthPixels; HeightPixels = o.HeightPixels; Density = o.Density; ScaledDensity = o.ScaledDensity; }
        internal DisplayMetrics SetFrom(Display display) { display.GetMetrics(this); return this; }
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) =>
            unit == ComplexUnitType.Dip ? value * metrics.Density : unit == ComplexUnitType.Sp ? value * metrics.ScaledDensity : value;
    }
}

namespace Android.Views
{
    /// <summary>
    /// Inflates Folder/layout/NAME.xml: each element becomes a view of the widget it names (a short name is looked up in
    /// Android.Widget / Android.Views / Android.Webkit, a dotted one in the loaded assemblies, ignoring case and a leading "com." as the bindings do), with its
    /// android:id, android:text and android:hint (a literal or @string/NAME), android:visibility and android:orientation.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> viewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        readonly Context context;

        public LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = Android.Content.Res.Resources.NameOf(resource);
            if (name == null || !name.StartsWith("layout/")) throw new Android.Content.Res.Resources.NotFoundException(resource);
            var dir = Path.Combine(Android.Content.Res.Resources.Folder, "layout");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name.Substring(7), StringComparison.OrdinalIgnoreCase)) : null;
            if (file == null) throw new Android.Content.Res.Resources.NotFoundException(resource);
            // Root is used only for attaching. Android also has the root build the layout params,
            // so here LayoutParameters stays unset.
            var view = Create(XDocument.Load(file).Root);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        View Create(XElement e)
        {
            // Attributes on the include other than layout are dropped. In Android, the include's
            // android:id and layout attributes override those of the included root.
            if (e.Name.LocalName == "include")
            {
                var layout = (string)e.Attribute("layout");
                return Inflate(context.Resources.GetIdentifier(layout.Substring(layout.IndexOf('/') + 1), "layout", context.PackageName), null, false);
            }
            var attrs = new AttributeSet(e);
            // A merge becomes a FrameLayout of its own. Android requires a root with attachToRoot
            // and adds the merge's children straight to it.
            var view = (View)Activator.CreateInstance(ViewType(e.Name.LocalName == "merge" ? "FrameLayout" : e.Name.LocalName), context, attrs);
            var id = attrs.GetAttributeValue(AndroidNs, "id");
            if (id != null && id.Contains('/'))
            {
                var ref_ = id.Substring(id.IndexOf('/') + 1);
                view.Id = id.StartsWith("@android:") ? Android.Content.Res.Resources.System.GetIdentifier(ref_, "id", null) : context.Resources.GetIdentifier(ref_, "id", context.PackageName);
            }
            if (view is Android.Widget.TextView tv)
            {
                tv.Text = Text(attrs.GetAttributeValue(AndroidNs, "text"));
                tv.Hint = Text(attrs.GetAttributeValue(AndroidNs, "hint"));
            }
            var visibility = attrs.GetAttributeValue(AndroidNs, "visibility");
            if (visibility != null) view.Visibility = Enum.Parse<ViewStates>(visibility, true);
            if (view is Android.Widget.LinearLayout ll && attrs.GetAttributeValue(AndroidNs, "orientation") is string o) ll.Orientation = Enum.Parse<Android.Widget.Orientation>(o, true);
            if (view is ViewGroup group)
                foreach (var child in e.Elements()) group.AddView(Create(child));
            return view;
        }

        string Text(string value) => value != null && value.StartsWith("@string/") ? context.Resources.GetString(context.Resources.GetIdentifier(value.Substring(8), "string", context.PackageName)) : value;

        static Type ViewType(string name)
        {
            lock (viewTypes)
            {
                if (viewTypes.TryGetValue(name, out var t)) return t;
                var candidates = name.Contains('.') ? new[] { name, name.StartsWith("com.") ? name.Substring(4) : name } : new[] { "Android.Widget." + name, "Android.Views." + name, "Android.Webkit." + name };
                t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => candidates.Select(c => a.GetType(c, false, true))).FirstOrDefault(x => x != null)
                    ?? throw new InvalidOperationException("No view class for layout element " + name);
                return viewTypes[name] = t;
            }
        }

        sealed class AttributeSet : Java.Lang.Object, IAttributeSet
        {
            readonly XElement element;
            public AttributeSet(XElement element) { this.element = element; }
            public string GetAttributeValue(string namespaceUri, string name) => (string)element.Attribute(XName.Get(name, namespaceUri ?? ""));
        }
    }
}
