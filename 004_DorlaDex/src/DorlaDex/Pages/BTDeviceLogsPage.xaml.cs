/*
 * Page that binds a new logs view model and reloads it on a background task each time the page
 * appears.
 */
using DorlaDex.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BTDeviceLogsPage
    {
        private readonly BTDeviceLogsVM _viewModel;

        public BTDeviceLogsPage()
        {
            InitializeComponent();
            // One instance serves as binding source and refresh target.
            BindingContext = _viewModel = new BTDeviceLogsVM();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Refresh starts on the thread pool, leaving the UI thread free.
            await Task.Run(_viewModel.RefreshPageShowingLoaderAsync);
        }
    }
}
