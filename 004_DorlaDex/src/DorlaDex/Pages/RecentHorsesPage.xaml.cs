/*
 * Code-behind for a recent-horses page: each time it appears it records a screen view and reloads
 * the list through its view model, and on iOS it listens for Bluetooth microchip IDs while
 * visible. Tapped horses go to the view model, and scanned chip IDs go to the scan service.
 */
using DorlaDex.Interfaces;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using DalviZo;
using ObdeTix.Helpers;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecentHorsesPage : BasePage
    {
        /// <summary>
        /// Both services are expression-bodied, so DependencyService is queried on every access
        /// rather than cached.
        /// </summary>
        INativeNavigationService _nativeNavigationService => DependencyService.Get<INativeNavigationService>();
        IScanHorseService _scanHorseService => DependencyService.Get<IScanHorseService>();
        public RecentHorsesPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MyGAITracker.Instance.TrackScreenName("Recent Horses", null, null, HorseDocumentsOrigin.Unknown);
            if (Device.RuntimePlatform == Device.iOS)
            {
                // The handler is removed again in OnDisappearing; the static event would otherwise
                // keep calling this page after it leaves the screen.
                BluetoothHelper.MicrochipIDFoundEvent += OnMicrochipIDFound;
            }
            RefreshRecentHorseList();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (Device.RuntimePlatform == Device.iOS)
            {
                BluetoothHelper.MicrochipIDFoundEvent -= OnMicrochipIDFound;
            }
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps on items that are not HorseVM are ignored.
            if (e.Item is HorseVM horseVM)
            {
                ((RecentHorsesPageVM)BindingContext).HorseSelected(horseVM.Horse);
            }
        }

        public void RefreshRecentHorseList()
        {
            // Nothing happens if the binding context is another type, and the refresh is not
            // awaited.
            if (BindingContext is RecentHorsesPageVM viewModel)
                viewModel.RefreshPageAsync();
        }

        private void OnMicrochipIDFound(object sender, string chipId)
        {
            // A chip ID is used only when this page is the current view; the scan callback always
            // returns true.
            if (_nativeNavigationService.IsCurrentView(nameof(RecentHorsesPage)))
                _scanHorseService.ScanHorse((result) => { return true; }, chipId, null, null, null);
        }
    }
}
