/*
 * A popup page base that shows swappable content, hooks a bound view model's popup navigation
 * delegates up to the native navigation service, and adjusts a nav-bar indicator while it is on
 * screen. When the binding context becomes a BaseViewModel, its push, close and close-and-pop
 * delegates are pointed at this page's methods, which forward to the service with this page as the
 * owner. On appearing, the current indicator visibility is saved and replaced by the view model's
 * value; on disappearing, the saved value is put back only on Android.
 */
using DorlaDex.Interfaces;
using DorlaDex.ViewModels;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePopup : PopupPage
    {
        /// <summary>
        /// Resolved through DependencyService on every access rather than stored once.
        /// </summary>
        protected INativeNavigationService _nativeNavigationService => DependencyService.Get<INativeNavigationService>();

        private readonly bool _closeOnBackgroundClicked;
        /// <summary>
        /// Set only in OnAppearing when the context is a BaseViewModel; otherwise it stays false
        /// and Android restores false.
        /// </summary>
        private bool _previousNavBarMyHorseIndicatorVisibility;

        public BasePopup(bool closeOnBackgroundClicked)
        {
            InitializeComponent();
            _closeOnBackgroundClicked = closeOnBackgroundClicked;
            // Turns off the plugin's automatic system-area padding so the content's own layout
            // controls the margins.
            HasSystemPadding = false;
        }
        public View PopupContentView
        {
            get
            {
                return PopupContent.Content;
            }
            set
            {
                PopupContent.Content = value;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext is BaseViewModel viewModel)
            {
                _previousNavBarMyHorseIndicatorVisibility = _nativeNavigationService.NavBarMyHorseIndicatorIsVisible();
                _nativeNavigationService.ShowMyHorseIndicatorInTheNavBar(viewModel.NavBarMyHorseIndicatorIsVisible);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Each context change re-points the new view model's delegates at this popup, so it
            // can open or close popups without a page reference.
            if (BindingContext is BaseViewModel viewModel)
            {
                viewModel.PushPopupFunction = new Func<PopupPage, Task>(PushPopup);
                viewModel.ClosePopupFunction = new Func<Task>(ClosePopup);
                viewModel.ClosePopupAndPopPageFunction = new Func<Task>(ClosePopupAndPopPageFunction);
            }
        }

        protected override void OnDisappearing()
        {
            // On other platforms the visibility set in OnAppearing is not reverted here.
            if (Device.RuntimePlatform == Device.Android)
            {
                _nativeNavigationService.ShowMyHorseIndicatorInTheNavBar(_previousNavBarMyHorseIndicatorVisibility);
            }

            base.OnDisappearing();
        }

        protected override bool OnBackgroundClicked()
        {
            // ClosePopup is started without being awaited, and the same flag is returned to the
            // plugin as the result.
            if (_closeOnBackgroundClicked)
            {
                ClosePopup();
            }

            return _closeOnBackgroundClicked;
        }

        protected Task PushPopup(PopupPage popupPage)
        {
            return _nativeNavigationService.PushPopup(popupPage, this);
        }

        protected Task ClosePopup()
        {
            return _nativeNavigationService.ClosePopup(this);
        }

        protected Task ClosePopupAndPopPageFunction()
        {
            return _nativeNavigationService.ClosePopupAndPopPage(this);
        }
    }
}
