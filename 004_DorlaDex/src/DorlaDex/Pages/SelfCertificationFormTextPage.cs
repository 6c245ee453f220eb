/*
 * A compiled-XAML page that binds to the view model it is given and tags itself with its type name
 * and step number.
 */
namespace DorlaDex.Pages {
	[global::Xamarin.Forms.Xaml.XamlCompilation (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class SelfCertificationFormTextPage : global::DorlaDex.Pages.Base.BasePage {
		public SelfCertificationFormTextPage (global::DorlaDex.ViewModels.SelfCertificationFormTextPageVM vm, int step)
		{
			InitializeComponent ();
			BindingContext = vm;
			// For step 3 this gives "SelfCertificationFormTextPage_3", so pages for different
			// steps carry distinct tags.
			CustomTag = $"{GetType().Name}_{step}";
		}
	}
}
