/*
 * Shows the horse temperature view model as a page, sending the view model's popup requests to the
 * native navigation service together with this page. Binding the view model starts its refresh,
 * and each appearance adds the page to the breadcrumb under its type name.
 */
using DorlaDex.Interfaces;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class HorseHealthTemperaturePage : BasePage {
        private readonly HorseHealthTemperatureVM _viewModel;
        /// <summary>
        /// Fetched from DependencyService on every access rather than cached.
        /// </summary>
        private INativeNavigationService _nativeNavigationService => DependencyService.Get<INativeNavigationService>();

        public HorseHealthTemperaturePage (HorseHealthTemperatureVM horseHealthTemperatureViewModel)
        {
            InitializeComponent ();
            horseHealthTemperatureViewModel.ShowPopup = ShowPopup;
            horseHealthTemperatureViewModel.ClosePopup = ClosePopup;
            // The inner assignment runs first, so _viewModel is already set when setting
            // BindingContext raises OnBindingContextChanged, and the popup delegates are in place
            // before that refresh begins.
            BindingContext = _viewModel = horseHealthTemperatureViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(HorseHealthTemperaturePage));
        }

        private void ShowPopup(PopupPage popupPage)
        {
            _nativeNavigationService.PushPopup(popupPage, this);
        }

        private void ClosePopup()
        {
            _nativeNavigationService.ClosePopup(this);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            _viewModel.RefreshPageAsync();
        }
    }
}
