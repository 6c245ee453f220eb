/*
 * Builds a view model from the given horse and operation type, binds the page to it, and asks it
 * to refresh whenever the binding context changes.
 */
using DorlaDex.ViewModels.Vaccinations;
using Xamarin.Forms.Xaml;
using ObdeTix.Extensions;
using DalviZo.Enums;

namespace DorlaDex.Pages.Vaccinations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseVaccinationTypePage : Base.BasePage
    {
        private HorseVaccinationTypePageVM _viewModel;

        public HorseVaccinationTypePage(DalviZo.Horse horse, HorseVaccinationOperationType operationType)
        {
            InitializeComponent();
            
            // The chained assignment sets _viewModel before BindingContext, so the
            // OnBindingContextChanged override, which this assignment triggers, finds a non-null
            // view model.
            this.BindingContext = _viewModel = new HorseVaccinationTypePageVM(horse, operationType);
            
            CancelButton.Title = "cancel".t();
            NextButton.Title = "next".t();   
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The refresh is started without being awaited, and it always targets the view model
            // created in the constructor, even if a different context is bound later.
            _viewModel.RefreshPageAsync();
        }
    }
}
