/*
 * Android renderer for BorderlessPicker that clears the native picker's background drawable, which
 * removes the platform's default border, when the renderer is first attached.
 */
using Android.Content;
using Android.Graphics.Drawables;
using VallaVel.CustomRenderer;
using DorlaDex.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(DorlaDex.Controls.BorderlessPicker), typeof(VallaVel.CustomRenderer.BorderlessPickerRenderer))]
namespace VallaVel.CustomRenderer
{
	public class BorderlessPickerRenderer : PickerRenderer
	{
		public BorderlessPickerRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
		{
			base.OnElementChanged(e);

			// OldElement is null on first attachment, so the background is cleared then rather
			// than on every element swap.
			if (e.OldElement == null)
			{
				Control.Background = null;
			}
		}
	}
}
