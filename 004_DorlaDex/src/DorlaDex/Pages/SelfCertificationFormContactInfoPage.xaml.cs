/*
 * Builds the XAML-compiled page and binds its controls to the view model passed in by the caller.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorlaDex.ViewModels;
using DorlaDex.Pages.Base;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfCertificationFormContactInfoPage : BasePage
    {
        public SelfCertificationFormContactInfoPage(SelfCertificationFormContactInfoPageVM viewModel)
        {
			InitializeComponent();

            // The XAML bindings resolve against this view model once it is set.
            this.BindingContext = viewModel;
        }
    }
}
