/*
 * Shows a horse's check-out details: the constructor builds a view model from the horse and show,
 * binds the page to it, and starts loading its data in the background.
 */
using DalviZo;
using DorlaDex.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckOutHorseDetailsPage : Base.BasePage
    {
        readonly CheckOutHorseDetailsPageVM _viewModel;

        public CheckOutHorseDetailsPage(Horse horse, ShowViewModel show)
        {
            InitializeComponent();
            BindingContext = _viewModel = new CheckOutHorseDetailsPageVM(horse, show);
            // The refresh is not awaited, so the constructor returns and the page can appear while
            // loading runs on a thread-pool thread.
            Task.Run(_viewModel.RefreshPageShowingLoaderAsync);
        }
    }
}
