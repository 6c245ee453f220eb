/*
 * Lets a user pick a horse from a searchable list when its microchip can't be scanned, or scan a
 * chip over Bluetooth, and then opens that horse's details. A tap is checked for location access;
 * for vets it also checks for an earlier arrival examination. It then posts a scan without a chip
 * ID and routes the returned horse to checkout details or horse details, depending on the user's
 * role. OnAppearing attaches Bluetooth and message handlers and OnDisappearing detaches the same
 * ones, so the two must stay paired.
 */
using System;
using DorlaDex.Interfaces;
using Xamarin.Forms;
using DorlaDex.ViewModels;
using DorlaDex.Pages.Base;
using DalviZo.Enums;
using System.Threading.Tasks;
using DalviZo;
using static DalviZo.Scan;
using ObdeTix;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DalviZo.Interfaces;

namespace DorlaDex.Pages
{
    public partial class VetExamUnableToScanPage : BasePage
    {

        /// <summary>
        /// Also serves as the BindingContext; every handler reads Show, UserService and
        /// UnableToScanEnum from it.
        /// </summary>
        VetExamUnableToScanPageVM _viewModel;

        /// <summary>
        /// Static, so it is shared across page instances; on platforms other than Android,
        /// OnAppearing clears the search bar when this is true and then resets it to false.
        /// </summary>
        public static Boolean VetExamHappened = false;
        /// <summary>
        /// Message name for the Android subscription; Subscribe and Unsubscribe must use the same
        /// sender type, string and tag to match.
        /// </summary>
        public static String ClearSearchBarTag = "ClearVetExamUnableToScanPageSearchBar";

        /// <summary>
        /// These properties resolve the service through DependencyService on every access rather
        /// than caching it.
        /// </summary>
        INativeNavigationService _nativeNavigationService =>
            DependencyService.Get<INativeNavigationService>();
        IScanHorseService _scanHorseService =>
            DependencyService.Get<IScanHorseService>();

        ILocationService _locationService =>
            DependencyService.Get<ILocationService>();

        public VetExamUnableToScanPage(ShowViewModel show, UnableToScanEnum unableToScanType, bool displaySuspensionIfAny = false)
        {
            InitializeComponent();

            // The right-hand assignment runs first, so _viewModel is already set when the
            // BindingContext change calls OnBindingContextChanged, which reads it.
            BindingContext = _viewModel = new VetExamUnableToScanPageVM(show, unableToScanType, displaySuspensionIfAny);

            BulkCheckOutButton.Title = "bulk_check_out".t().ToUpper();
            BulkCheckOutButton.TitleColor = Color.White;
            BulkCheckOutButton.BackgroundColor = CustomColors.HorseAppSkyBlue;
            BulkCheckOutButton.RightImageResource = "round_checklist_rtl_white";

            ScanMicrochipButton.Title = "scan_microchip".t().ToUpper();
            ScanMicrochipButton.TitleColor = Color.White;
            ScanMicrochipButton.BackgroundColor = CustomColors.HorseAppSkyBlue;

            ScanPassportButton.Title = "scan_passport".t().ToUpper();
            ScanPassportButton.TitleColor = Color.White;
            ScanPassportButton.BackgroundColor = CustomColors.HorseAppSkyBlue;

            // For users not acting as OC, the bulk checkout button is hidden and its grid row
            // collapsed to height 0, so no empty band remains.
            if (!_viewModel.UserService.ActAsOC)
            {
                BulkCheckOutButton.IsVisible = false;
                BulkCheckoutRowDefinition.Height = 0;
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Registers the page tag that ScanAndRetrieveHorseWithMicrochip checks with
            // IsCurrentView; OnDisappearing removes it.
            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(VetExamUnableToScanPage));

            if (_viewModel.UserService.ActAsOC) _nativeNavigationService.SetNavigationBarTitle("horse_checkout_menu_title".t());
            else _nativeNavigationService.SetNavigationBarTitle("veterinary_examination".t());



            // Handlers are added on every appearance; without the matching removals in
            // OnDisappearing, each return to the page would attach another copy and a chip read
            // would fire them all.
            BluetoothHelper.OnConnectedEvent += _viewModel.BluetoothStatusVM.OnConnectedEvent;
            BluetoothHelper.OnDisconnectedEvent += _viewModel.BluetoothStatusVM.OnDisconnectedEvent;
            BluetoothHelper.MicrochipIDFoundEvent += ScanAndRetrieveHorseWithMicrochip;

            // Only iOS refreshes the Bluetooth status display here.
            if (Device.RuntimePlatform == Device.iOS)
            {
                _viewModel.BluetoothStatusVM.Update();
            }

            //Subscribe to the message
            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android, a message with this tag clears the search text and reloads the list
                // with the loader shown.
                MessagingCenter.Subscribe<string>("ObdeTix", ClearSearchBarTag, async (sender) =>
                {
                    ClearSearchBar();
                    await _viewModel.RefreshPageShowingLoaderAsync();
                });
            }
            else
            {
                if (VetExamHappened)
                {
                    ClearSearchBar();
                    VetExamHappened = false;
                }
            }

            // The refresh runs on a thread-pool thread; the view model handles loader display.
            await Task.Run(_viewModel.RefreshPageShowingLoaderAsync);
        }

        protected override void OnDisappearing()
        {
            BluetoothHelper.OnConnectedEvent -= _viewModel.BluetoothStatusVM.OnConnectedEvent;
            BluetoothHelper.OnDisconnectedEvent -= _viewModel.BluetoothStatusVM.OnDisconnectedEvent;
            BluetoothHelper.MicrochipIDFoundEvent -= ScanAndRetrieveHorseWithMicrochip;

            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(VetExamUnableToScanPage));


            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Unsubscribe<string>("ObdeTix", ClearSearchBarTag);
            }

            base.OnDisappearing();
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            _viewModel.OnSearchTextChanged(((SearchBar)sender).Text);
        }

        private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // No tapped horse is processed without location access; the user gets the
            // required-location message instead.
            if(!await _locationService.HasLocationAccess())
            {
                _locationService.ShowLocationRequiredMessage();
                return;
            }

            HorseVM selectedHorse = (HorseVM)e.Item;
            if (selectedHorse != null)
            {

                _viewModel.ShowLoaderOnMainThread();

                // Only vets get the prior-examination check; answering "no" to the re-examination
                // prompt ends the tap without posting a scan.
                if (_viewModel.UserService.ActAsVet)
                {
                    TaskResult<InfosForHorseInShow> getHorseInfosForShowResult = await API.Instance.GetInfosForHorseInShow(selectedHorse.HorseUid, _viewModel.Show.ShowUid);

                    // The loader is hidden while any alert can appear and is shown again at the
                    // next step only when the flow continues.
                    _viewModel.HideLoaderOnMainThread();
                    if (getHorseInfosForShowResult.Success)
                    {
                        if (getHorseInfosForShowResult.Result.ExaminationOnArrivalStatus != null)
                        {
                            // For example, a horse named Star with id 123 gives the title "Star
                            // (123)".
                            string title = selectedHorse.Name + " (" + selectedHorse.RendarioId + ")";
                            // The examiner is written as last name, then first name, and filled
                            // into the localized message with the formatted date.
                            string examiner = getHorseInfosForShowResult.Result.ExaminationOnArrivalStatus.ExaminerLastName + " " + getHorseInfosForShowResult.Result.ExaminationOnArrivalStatus.ExaminerFirstName;
                            string examinationDate = getHorseInfosForShowResult.Result.ExaminationOnArrivalStatus.ExaminationDate.Formatted();
                            string message = String.Format("vet_exam_horse_already_examinated".t(), examiner, examinationDate);

                            //Already examinated Alert Message ?
                            if (!await Application.Current.MainPage.DisplayAlert(title, message, "yes".t(), "no".t()))
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A failed lookup shows the service's message and stops before any scan is
                        // posted.
                        await Application.Current.MainPage.DisplayAlert(String.Empty, getHorseInfosForShowResult.Message, "OK");
                        return;
                    }
                    _viewModel.ShowLoaderOnMainThread();
                }

                // Posts the scan with the Search location method. On success, the callback hides
                // the loader and, on the main thread, opens checkout details for OC users or horse
                // details for others; on failure, it shows a generic error.
                await _scanHorseService.PostScanWithoutChipID(_viewModel.Show.Show, selectedHorse.Horse.HorseUid, _viewModel.UnableToScanEnum, LocationMethodEnum.Search, (Horse mHorse) =>
                {
                    _viewModel.HideLoaderOnMainThread();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (_viewModel.UserService.ActAsOC)
                        {
                            _viewModel.ShowCheckoutHorseDetails(new HorseVM(mHorse));
                        }
                        else
                        {
                            _viewModel.ShowHorseDetails(new HorseVM(mHorse));
                        }
                    });
                }, () =>
                {
                    _viewModel.HideLoaderOnMainThread();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Application.Current.MainPage.DisplayAlert(string.Empty, "error_occurred".t(), "OK");
                    });
                }, null);

            }
        }

        /// <summary>
        /// Receives chip IDs from the Bluetooth event; reads are ignored unless this page is the
        /// current view, so a chip read elsewhere doesn't open details from here.
        /// </summary>
        private void ScanAndRetrieveHorseWithMicrochip(object o, string chipIdReceivedByDevice)
        {
            //Check if current page is displayed
            if (_nativeNavigationService.IsCurrentView(nameof(VetExamUnableToScanPage)))
            {
                _scanHorseService.ScanAndRetrieveHorse(_viewModel.Show.ShowUid, (_horse) =>
                {
                    if (_viewModel.UserService.ActAsOC)
                    {
                        _viewModel.ShowCheckoutHorseDetails(new HorseVM(_horse));
                    }
                    else
                    {
                        _viewModel.ShowHorseDetails(new HorseVM(_horse));
                    }
                }, chipIdReceivedByDevice);
            }
        }

        /// <summary>
        /// Runs whenever the binding context changes and hands the show-details view model to the
        /// base page's popup setup.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            FillViewModelWithPopupFunctions(_viewModel.ShowWithDetailsViewVM);
        }

        private void ClearSearchBar()
        {
            searchBar.Text = string.Empty;
        }
    }

}
