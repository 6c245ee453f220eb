using Android.Content;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DorlaDex.Effects;

[assembly: ResolutionGroupName("ObdeTix")]
[assembly: ExportEffect(typeof(VallaVel.Effects.AutoFitFontSizeEffect), nameof(VallaVel.Effects.AutoFitFontSizeEffect))]
namespace VallaVel.Effects
{
    public class AutoFitFontSizeEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            // Sadly autosizing TextView is available only since API 26 (android 8)
            if ((int)Android.OS.Build.VERSION.SdkInt < 26) return;

            var textView = this.Control as Android.Widget.TextView;
            if (textView != null)
            {
                // Both bounds are applied in sp with a 1 sp step, so a minimum of 10 and maximum
                // of 14 allow five sizes: 10, 11, 12, 13 and 14.
                int minFontSize = AutoFitFontSizeEffectParameters.GetMinFontSize(this.Element);
                int maxFontSize = AutoFitFontSizeEffectParameters.GetMaxFontSize(this.Element);

                // Returning here leaves the label at its fixed font size when the range is empty
                // or inverted.
                if (maxFontSize <= minFontSize) return;

                // Apply the autofit font size effect with the passed min and max font size constraints
                textView.SetAutoSizeTextTypeUniformWithConfiguration(minFontSize, maxFontSize, 1, (int)Android.Util.ComplexUnitType.Sp);
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
