using Xamarin.Forms;

namespace DorlaDex.Effects
{
    /// <summary>
    /// Bounds in sp that the platform AutoFitFontSizeEffect reads from the label it is attached to.
    /// With both left at 0 the effect keeps the label's own font size.
    /// </summary>
    public static class AutoFitFontSizeEffectParameters
    {
        public static readonly BindableProperty MinFontSizeProperty = BindableProperty.CreateAttached("MinFontSize", typeof(int), typeof(AutoFitFontSizeEffectParameters), 0);
        public static readonly BindableProperty MaxFontSizeProperty = BindableProperty.CreateAttached("MaxFontSize", typeof(int), typeof(AutoFitFontSizeEffectParameters), 0);

        public static int GetMinFontSize(BindableObject view) => (int)view.GetValue(MinFontSizeProperty);
        public static void SetMinFontSize(BindableObject view, int value) => view.SetValue(MinFontSizeProperty, value);

        public static int GetMaxFontSize(BindableObject view) => (int)view.GetValue(MaxFontSizeProperty);
        public static void SetMaxFontSize(BindableObject view, int value) => view.SetValue(MaxFontSizeProperty, value);
    }
}
