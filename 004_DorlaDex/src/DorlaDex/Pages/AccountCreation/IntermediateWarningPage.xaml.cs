/*
 * Compiled XAML page that binds to a new IntermediateWarningPageVM and logs a screen view whenever
 * it appears.
 */
using DalviZo;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels.AccountCreation;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages.AccountCreation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntermediateWarningPage : BasePage
    {

        public IntermediateWarningPage()
        {
            InitializeComponent();

            // Each page instance builds its own view model.
            BindingContext = new IntermediateWarningPageVM();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not just the first, so each return to the page is logged
            // again.
            MyGAITracker.Instance.TrackScreenName("Account Creation - Intermediate Warning Page", null, null, HorseDocumentsOrigin.Unknown);
        }
    }
}
