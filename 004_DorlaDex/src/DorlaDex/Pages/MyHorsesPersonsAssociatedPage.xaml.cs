/*
 * Shows the people linked to one horse by binding to a view model built from that horse, then
 * reloading its data off the UI thread each time the page appears.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyHorsesPersonsAssociatedPage : Base.BasePage
    {
        DorlaDex.ViewModels.MyHorsesPersonsAssociatedVM _viewModel;

        public MyHorsesPersonsAssociatedPage(DalviZo.Horse horse)
        {
            InitializeComponent();
            // The field and BindingContext hold the same instance, so the refresh in OnAppearing
            // updates the object the XAML is bound to.
            BindingContext = _viewModel = new ViewModels.MyHorsesPersonsAssociatedVM(horse);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Task.Run starts the refresh on a thread-pool thread.
            await Task.Run(_viewModel.RefreshPageShowingLoaderAsync);
        }
    }
}
