/*
 * Code-behind whose constructor builds this view from its XAML, which is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShowWithDetailsView : Base.BaseContentView {
		public ShowWithDetailsView () {
			InitializeComponent ();
		}
	}
}
