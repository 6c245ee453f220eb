/*
 * Button subclass that adds a bindable HorizontalTextAlignment property, stored through the
 * bindable property below.
 */
using Xamarin.Forms;

namespace DorlaDex.Controls
{
	public class ExtendedButton : Button
	{
        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }

        /// <summary>
        /// The default value is TextAlignment.Center, and the default binding mode is TwoWay, so
        /// bindings that omit a mode also write changes back to their source.
        /// </summary>
        public static readonly BindableProperty HorizontalTextAlignmentProperty =
            BindableProperty.Create(
                nameof(HorizontalTextAlignment),
                typeof(TextAlignment),
                typeof(ExtendedButton),
                TextAlignment.Center,
                BindingMode.TwoWay);

        public ExtendedButton()
		{
		}
	}
}
