/*
 * Builds a view model from the given Horse, binds it as the page's context, and runs its
 * loader-showing refresh on a background thread each time the page appears.
 */
using DalviZo;
using DorlaDex.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoPCRTestUploadDocumentsPage : Base.BasePage
    {
        private readonly AutoPCRTestUploadDocumentsVM _viewModel;

        public AutoPCRTestUploadDocumentsPage(Horse horse)
        {
            InitializeComponent();
            BindingContext = _viewModel = new AutoPCRTestUploadDocumentsVM(horse);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Task.Run moves the refresh off the UI thread, and awaiting it keeps OnAppearing
            // suspended until the refresh finishes.
            await Task.Run(_viewModel.RefreshPageShowingLoaderAsync);
        }
    }
}
