/*
 * Code-behind for the horse list page. It creates its view model and binds to it, then reloads it
 * off the UI thread each time the page appears. On iOS it listens for Bluetooth microchip reads
 * only while the page is visible, and passes each chip ID to the scan service when this page is
 * the current view. Tapping a horse either associates it or opens its profile. Search bar edits go
 * to the view model's search helper, and the keyboard is dismissed when the text is empty or the
 * bar is hidden.
 */
using System;
using System.Threading.Tasks;
using DalviZo.Interfaces;
using DorlaDex.Interfaces;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using ObdeTix.Helpers;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyHorsesPage : BasePage
    {
        /// <summary>
        /// The same instance as BindingContext, so handlers act on the data the XAML binds to.
        /// </summary>
        private MyHorsesVM _viewModel;
        
        /// <summary>
        /// Resolved through DependencyService on every access, not cached.
        /// </summary>
        private INativeNavigationService _nativeNavigationService => DependencyService.Get<INativeNavigationService>();
        private IScanHorseService _scanHorseService => DependencyService.Get<IScanHorseService>();

        public MyHorsesPage()
        {
            InitializeComponent();
            
            BindingContext = _viewModel = new MyHorsesVM();
        }
        
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Paired with the unsubscribe in OnDisappearing so this static event stops
                // reaching the page once it leaves view.
                BluetoothHelper.MicrochipIDFoundEvent += OnMicrochipIDFound;
            }
            // Runs the refresh on a thread-pool thread; since OnAppearing is async void, callers
            // cannot await it.
            await Task.Run(_viewModel.RefreshPageShowingLoaderAsync);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (Device.RuntimePlatform == Device.iOS)
            {
                BluetoothHelper.MicrochipIDFoundEvent -= OnMicrochipIDFound;
            }
        }
        private void OnMicrochipIDFound(object sender, string chipId)
        {
            if (_nativeNavigationService.IsCurrentView(nameof(MyHorsesPage)))
            {
                // The callback passed here returns true for every result.
                _scanHorseService.ScanHorse((result) => true, chipId);
            }
        }

        void ListView_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var horseModel = (HorseVM)e.Item;
            if (horseModel != null)
            {
                // A horse that is not yet associated goes to association instead of its profile.
                if (!horseModel.IsAssociated)
                {
                    _viewModel.Associate(horseModel.Horse);
                }
                else
                {
                    _viewModel.GoToHorseProfile(horseModel.Horse);
                }
            }
        }

        protected void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is SearchBar searchbaritem)
            {
                _viewModel.HorseSearchHelper.OnSearchTextChanged(searchbaritem.Text);

                if (string.IsNullOrEmpty(searchbaritem.Text))
                {
                    searchbaritem.Unfocus();

                    var forceKeyboardDismissalService = DependencyService.Get<IForceKeyboardDismissalService>();
                    forceKeyboardDismissalService?.DismissKeyboard();
                }
            }
        }

        protected void SearchBar_Focused(object sender, FocusEventArgs e)
        {
            var _obj = (SearchBar)sender;

            // A hidden bar that receives focus is unfocused and the keyboard is forced shut.
            if (_obj.IsVisible == false)
            {
                _obj.Unfocus();

                var forceKeyboardDismissalService = DependencyService.Get<IForceKeyboardDismissalService>();
                forceKeyboardDismissalService?.DismissKeyboard();
            }
        }
    }
}
