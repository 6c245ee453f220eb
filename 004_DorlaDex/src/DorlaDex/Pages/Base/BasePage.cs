using System;
using System.Threading.Tasks;
using DorlaDex.Interfaces;
using DorlaDex.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePage : ContentPage
    {
        /// <summary>
        /// When null, the type name is the breadcrumb key, so two instances of one page type share
        /// a key. Keep it unchanged between appearing and disappearing or the removal will not
        /// match the entry that was added.
        /// </summary>
        protected string CustomTag;
        private bool _previousNavBarMyHorseIndicatorVisibility;

        /// <summary>
        /// Resolved again on every access, not cached.
        /// </summary>
        protected INativeNavigationService NativeNavigationService => DependencyService.Get<INativeNavigationService>();

        protected IScanHorseService ScanHorseService => DependencyService.Get<IScanHorseService>();
        
        public BasePage()
        {
            InitializeComponent();
            
            Device.SetFlowDirection(FlowDirection.LeftToRight);
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            //Add page to breadcrumb
            NativeNavigationService.AddViewToBreadcrumbWithTag(CustomTag ?? GetType().Name);

            // Read before UpdateNavBar changes the marker, so OnDisappearing can put back the
            // state the previous screen had.
            _previousNavBarMyHorseIndicatorVisibility = NativeNavigationService.NavBarMyHorseIndicatorIsVisible();

            //Update NavBar
            UpdateNavBar();
        }
        
        protected override void OnDisappearing()
        {
            //Remove current page from breadcrumb
            NativeNavigationService.RemoveViewToBreadcrumbWitTag(CustomTag ?? GetType().Name);

            // The marker is restored only on Android; on other platforms it keeps whatever this
            // page's view model last set.
            if (Device.RuntimePlatform == "Android")
            {
                NativeNavigationService.ShowMyHorseIndicatorInTheNavBar(_previousNavBarMyHorseIndicatorVisibility);
            }
            
            base.OnDisappearing();
        }
        
        /// <summary>
        /// It's called when the BindingContext of controls is changed.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            
            // Any other binding context gets no delegates, so its popup and nav bar requests have
            // nothing to call.
            if (BindingContext is BaseViewModel bindingContext)
            {
                //Update page Action
                bindingContext.UpdateNavBar = UpdateNavBar;
                
                //Set Popup Functions
                bindingContext.PushPopupFunction = PushPopup;
                bindingContext.ClosePopupFunction = ClosePopup;
                bindingContext.ClosePopupAndPopPageFunction = ClosePopupAndPopPage;
            }
        }
        
        /// <summary>
        /// Update the NavBar by setting its properties based on the viewModel
        /// </summary>
        private void UpdateNavBar()
        {
            if (BindingContext is BaseViewModel viewModel)
            {
                NativeNavigationService.ShowMyHorseIndicatorInTheNavBar(viewModel.NavBarMyHorseIndicatorIsVisible);
            }
        }
        
        /// <summary>
        /// Call PushPopup function from NativeNavigationService
        /// </summary>
        /// <param name="popupPage">The popuppage to push</param>
        /// <returns>The task returned by NativeNavigationService</returns>
        protected Task PushPopup(PopupPage popupPage)
        {
            return NativeNavigationService.PushPopup(popupPage, this);
        }
        
        /// <summary>
        /// Call ClosePopup function from NativeNavigationService
        /// </summary>
        /// <returns>The task returned by NativeNavigationService</returns>
        protected Task ClosePopup()
        {
            return NativeNavigationService.ClosePopup(this);
        }
        
        /// <summary>
        /// Call ClosePopupAndPopPage function from NativeNavigationService
        /// </summary>
        /// <returns>The task returned by NativeNavigationService</returns>
        protected Task ClosePopupAndPopPage()
        {
            return NativeNavigationService.ClosePopupAndPopPage(this);
        }
        
        /// <summary>
        /// Allow to set Popup Function to the viewModel. With this viewmodel can ask the page to open popup without making
        /// the viewmodel calling the native code
        /// </summary>
        protected void FillViewModelWithPopupFunctions(BaseViewModel viewModel)
        {
            // Only the popup delegates are set here, not UpdateNavBar, so a view model filled this
            // way cannot change the nav bar marker.
            viewModel.PushPopupFunction = PushPopup;
            viewModel.ClosePopupFunction = ClosePopup;
            viewModel.ClosePopupAndPopPageFunction = ClosePopupAndPopPage;
        }
    }
}
