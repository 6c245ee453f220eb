/*
 * Code-behind for a XAML view compiled at build time, built on the shared base view.
 */
using Xamarin.Forms.Xaml;
namespace DorlaDex.Views.Reusable.CustomFormViews
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class TwoLinesEntryView : DorlaDex.Views.Base.BaseContentView
	{
		public TwoLinesEntryView ()
		{
			// Builds the controls declared in XAML before any of them can be used.
			InitializeComponent ();
		}
	}
}
