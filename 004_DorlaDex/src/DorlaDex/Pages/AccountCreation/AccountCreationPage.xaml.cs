/*
 * Loads the XAML layout, binds it to the supplied account-creation view model, and reports a
 * tracked screen view each time the page appears.
 */
namespace DorlaDex.Pages.AccountCreation {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AccountCreationPage : DorlaDex.Pages.Base.BasePage {
        
        public AccountCreationPage(DorlaDex.ViewModels.AccountCreation.BaseAccountCreationPageVM viewModel) {
            this.InitializeComponent();
            this.BindingContext = viewModel;
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            // Runs on every appearance, not just the first, so returning to this page records
            // another screen view.
            DalviZo.MyGAITracker.Instance.TrackScreenName("Account Creation - Form", null, null, DalviZo.HorseDocumentsOrigin.Unknown);
        }
    }
}
