// Stand-in for Xamarin.CommunityToolkit's IconTintColorEffect and XCT initializer.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>The colour an image or image button's icon is drawn in (the host reads it; no pixels are drawn).</summary>
    public static class IconTintColorEffect
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), default(Color));

        public static Color GetTintColor(BindableObject view) => (Color)view.GetValue(TintColorProperty);
        public static void SetTintColor(BindableObject view, Color value) => view.SetValue(TintColorProperty, value);
    }
}

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        /// <summary>Called at start-up so the toolkit's assembly is loaded; on this host it has nothing else to set up.</summary>
        public static void Init()
        {
        }
    }
}
