/*
 * Shows a list of scanned horses for a vet exam and hands user actions to a view model built from
 * the show id and the vet-assignment flag. Each time the page appears it sets the navigation bar
 * title, adds itself to the breadcrumb and refreshes the list, and it leaves the breadcrumb when
 * it disappears.
 */
using System;
using ObdeTix.Extensions;
using DorlaDex.Interfaces;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VetExamHorsesListPage : BasePage
    {
        readonly VetExamHorsesListVM _viewModel;
        /// <summary>
        /// Fetched from DependencyService on each access rather than stored.
        /// </summary>
        INativeNavigationService _nativeNavigationService => DependencyService.Get<INativeNavigationService>();

        public VetExamHorsesListPage(int showUid, bool vetIsAssignedToShow)
        {
            InitializeComponent();

            BindingContext = _viewModel = new VetExamHorsesListVM(showUid, vetIsAssignedToShow);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            
            _nativeNavigationService.SetNavigationBarTitle("scanned_horses".t());

            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(VetExamHorsesListPage));
            
            // Task.Run keeps the refresh off the UI thread.
            await System.Threading.Tasks.Task.Run(_viewModel.RefreshPageShowingLoaderAsync);
        }

        protected override void OnDisappearing()
        {
            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(VetExamHorsesListPage));
            base.OnDisappearing();
        }
        
        /// <summary>
        /// The cast requires each list item to be a ScannedHorseViewModel, or it throws
        /// InvalidCastException.
        /// </summary>
        void ItemTapped(object sender, ItemTappedEventArgs eventArgs) => _viewModel.OnItemTapped((ScannedHorseViewModel) eventArgs.Item);

        protected void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Text changes from any sender that is not a SearchBar are ignored.
            if (sender is SearchBar searchBar)
            {
                _viewModel.FilterScannedHorses(searchBar.Text);
            }
        }
    }
}
