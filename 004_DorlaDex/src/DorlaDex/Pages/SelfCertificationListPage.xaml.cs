/*
 * Shows a horse's self-certification list through a view model that does the loading and the
 * popups. Each time the page appears, it refreshes the data on a background thread and then
 * listens for refresh and success-popup messages until it disappears. Taps on show rows go to the
 * view model.
 */
using DalviZo;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfCertificationListPage : BasePage
    {
        public static string RefreshTag = "RefreshSelfCertificationListPage";
        public static string ShowSuccessPopupTag = "ShowSuccessPopup";

        private SelfCertificationListPageVM _viewModel;

        public SelfCertificationListPage(Horse horse)
        {
            InitializeComponent();

            BindingContext = _viewModel = new SelfCertificationListPageVM(horse);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await Task.Run(_viewModel.RefreshPageShowingLoaderAsync);

            // Handlers are registered only after the first refresh completes, and the "ObdeTix"
            // subscriber key must match the one in OnDisappearing or they stay registered.
            MessagingCenter.Subscribe<string>("ObdeTix", RefreshTag, async (sender) =>
            {
                await Task.Run(_viewModel.RefreshPageShowingLoaderAsync);
            });

            MessagingCenter.Subscribe<string, Show>("ObdeTix", ShowSuccessPopupTag, async (sender, arg) =>
            {
                await Task.Run(async () => 
                {
                    await _viewModel.ShowSuccessPopup(arg);
                });
            });
        }

        protected override void OnDisappearing()
        {
            // Unsubscribing here balances each OnAppearing subscription, so repeated appearances
            // do not stack duplicate handlers.
            MessagingCenter.Unsubscribe<string>("ObdeTix", RefreshTag);
            MessagingCenter.Unsubscribe<string, Show>("ObdeTix", ShowSuccessPopupTag);
            base.OnDisappearing();
        }

        private void ShowsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Items of any other type give null, and the tap is then ignored.
            var showVM = e.Item as ShowViewModel;

            if (showVM != null)
            {
                _viewModel.OnShowListItemTapped(showVM);
            }
        }
    }
}
