/*
 * Code-behind for a Xamarin.Forms view, derived from BaseContentView, whose XAML is compiled at
 * build time.
 */
using global::Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class TemperatureView : global::DorlaDex.Views.Base.BaseContentView
	{
		public TemperatureView()
		{
			// Builds the controls from the paired XAML; named elements are null until this runs.
			InitializeComponent();
		}
	}
}
