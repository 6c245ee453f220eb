/*
 * Shows a horse's documents list: the constructor binds a view model built from the horse, origin
 * and selection method, and each time the page appears it asks that view model to refresh and
 * reports the screen name to a tracker.
 */
using DalviZo;
using ObdeTix.Helpers;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels.HorseDocuments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages.HorseDocuments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseDocumentsPage : BasePage
    {
        private readonly HorseDocumentsOrigin _origin;
        private readonly HorseSelectionMethod _horseSelectionMethod;

        public HorseDocumentsPage(Horse horse, HorseDocumentsOrigin origin, HorseSelectionMethod horseSelectionMethod)
        {
            InitializeComponent();

            BindingContext = new HorseDocumentsPageVM(horse, origin, horseSelectionMethod);
            // The origin is also kept on the page because the tracking call in OnAppearing needs
            // it.
            _origin = origin;
            _horseSelectionMethod = horseSelectionMethod;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // If BindingContext has been replaced by another type, neither the refresh nor the
            // tracking runs.
            if (BindingContext is HorseDocumentsPageVM viewModel)
            {
                viewModel.RefreshPageAsync();
                MyGAITracker.Instance.TrackScreenName("Horse Documents List", null, viewModel.Horse.RendarioId, _origin);
            }
        }
    }
}
