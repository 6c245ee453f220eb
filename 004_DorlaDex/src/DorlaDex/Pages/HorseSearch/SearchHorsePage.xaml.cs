/*
 * Code-behind for a horse search screen that focuses the search bar, shows the nav-bar indicator
 * and logs the screen name on appearing, then undoes that on disappearing. Typed text and tapped
 * rows go to the page's view model.
 */
using System;
using DalviZo;
using DalviZo.Interfaces;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using DorlaDex.ViewModels.HorseSearch;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamForms.Controls;

namespace DorlaDex.Pages.HorseSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchHorsePage : BasePage
    {
        public SearchHorsePage()
        {
            InitializeComponent();
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            NativeNavigationService.ShowBluetoothIndicatorInTheNavBarIfNeeded();
            
            // Runs on each appearance, so the search bar gets focus every time the page returns.
            HorseSearchBar.Focus();

            MyGAITracker.Instance.TrackScreenName("Search Horse");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            
            // The null-conditional call skips dismissal when no service is registered.
            DependencyService.Get<IForceKeyboardDismissalService>()?.DismissKeyboard();
            
            // Pairs with the indicator call in OnAppearing.
            NativeNavigationService.RemoveBluetoothIndicatorEvents();
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            // The sender must be a SearchBar and BindingContext a SearchHorsePageVM, or these
            // casts throw.
            var searchBar = (SearchBar)sender;

            ((SearchHorsePageVM)BindingContext).OnSearchTextChanged(searchBar.Text);
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps on items that are not HorseVM are ignored.
            if (e.Item is HorseVM horseVM)
            {
                ((SearchHorsePageVM)BindingContext).HorseSelected(horseVM.Horse);
            }
        }
    }
}
