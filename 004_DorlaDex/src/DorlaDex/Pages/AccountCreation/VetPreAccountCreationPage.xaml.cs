/*
 * Builds this page from its compiled XAML and binds it to a new VetPreAccountCreationPageVM.
 */
using DorlaDex.ViewModels.AccountCreation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages.AccountCreation {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VetPreAccountCreationPage : Base.BasePage {
        public VetPreAccountCreationPage() {
            InitializeComponent();
            // Each page instance creates its own view model.
            BindingContext = new VetPreAccountCreationPageVM();
        }
    }
}
