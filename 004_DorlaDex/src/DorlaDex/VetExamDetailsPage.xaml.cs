/*
 * Shows veterinary exam details for a given show and ties the page's lifecycle to Bluetooth reader
 * events and a refresh message. OnAppearing subscribes the handlers and starts a refresh with a
 * loader. OnDisappearing removes those same handlers, so repeated appearances don't stack them.
 * Reader scans reach the view model only while this page is the current native view.
 */
using ObdeTix.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ObdeTix.Helpers;
using DorlaDex.Interfaces;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;

namespace DorlaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VetExamDetailsPage : BasePage
    {
        /// <summary>
        /// Message name that, on Android, triggers a refresh with the loader.
        /// </summary>
        public static string RefreshTag = "RefreshVetExamDetailsPage";

        readonly VetExamDetailsVM _viewModel;
        /// <summary>
        /// Resolved from DependencyService on every access rather than cached.
        /// </summary>
        INativeNavigationService _nativeNavigationService => DependencyService.Get<INativeNavigationService>();
        public VetExamDetailsPage(ShowViewModel show)
        {
            InitializeComponent();
            // The chained assignment sets _viewModel before BindingContext, so
            // OnBindingContextChanged already sees a non-null view model.
            this.BindingContext = _viewModel = new VetExamDetailsVM(show);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            
            if (Device.RuntimePlatform == Device.Android)
            {
                // OnDisappearing must unsubscribe with the same subscriber string and tag, or this
                // callback keeps firing.
                MessagingCenter.Subscribe<string>("ObdeTix", RefreshTag, async (sender) =>
                {
                    await _viewModel.RefreshPageShowingLoaderAsync();
                });
            }

            _nativeNavigationService.SetNavigationBarTitle("veterinary_examination".t(), null);
            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(VetExamDetailsPage));
            BluetoothHelper.OnConnectedEvent += _viewModel.BluetoothStatusVM.OnConnectedEvent;
            BluetoothHelper.OnDisconnectedEvent += _viewModel.BluetoothStatusVM.OnDisconnectedEvent;

            if (Device.RuntimePlatform == Device.iOS)
                _viewModel.BluetoothStatusVM.Update();

            BluetoothHelper.MicrochipIDFoundEvent += ReceivedScanFromReader;
            // Refresh runs on the thread pool; lifecycle callers don't wait on this async void
            // override.
            await Task.Run(_viewModel.RefreshPageShowingLoaderAsync);
        }
        private void ReceivedScanFromReader(object sender, string e)
        {
            // Ignores scans that arrive while another page is in front.
            if (_nativeNavigationService.IsCurrentView(nameof(VetExamDetailsPage)))
            {
                _viewModel.ReceivedScanFromReader(sender, e);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Unsubscribe<string>("ObdeTix", RefreshTag);
            }

            // Works because _viewModel is readonly, so these are the same handlers added in
            // OnAppearing.
            BluetoothHelper.OnConnectedEvent -= _viewModel.BluetoothStatusVM.OnConnectedEvent;
            BluetoothHelper.OnDisconnectedEvent -= _viewModel.BluetoothStatusVM.OnDisconnectedEvent;
            BluetoothHelper.MicrochipIDFoundEvent -= ReceivedScanFromReader;
            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(VetExamDetailsPage));
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            FillViewModelWithPopupFunctions(_viewModel.ShowWithDetailsViewVM);
        }
    }
}
