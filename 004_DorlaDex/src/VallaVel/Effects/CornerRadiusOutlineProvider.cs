/*
 * Gives an Android view an outline with rounded ends, using half the Forms element's shorter side
 * as the corner radius, so the view is clipped to a pill or circle shape.
 */
using System;
using Android.Graphics;
using Android.Views;
using Xamarin.Forms.Platform.Android;
using DorlaDex.Effects;

namespace VallaVel.Effects
{
    internal class CornerRadiusOutlineProvider : ViewOutlineProvider
    {
        private Xamarin.Forms.Element element;

        public CornerRadiusOutlineProvider(Xamarin.Forms.Element formsElement)
        {
            element = formsElement;
        }

        public override void GetOutline(Android.Views.View view, Android.Graphics.Outline outline)
        {
            float density = view.Resources.DisplayMetrics.Density;
            // Forms sizes are in density-independent units, so multiplying by density gives
            // pixels. For example, 100 by 40 at density 2 becomes 200 by 80, and the radius is 40.
            double width = (double)element.GetValue(Xamarin.Forms.VisualElement.WidthProperty) * density;
            double height = (double)element.GetValue(Xamarin.Forms.VisualElement.HeightProperty) * density;
            float radius = (float)Math.Min(height, width) * 0.5f;
            Android.Graphics.Rect rect = new Android.Graphics.Rect(0, 0, (int)width, (int)height);
            outline.SetRoundRect(rect, radius);
        }
    }
}
