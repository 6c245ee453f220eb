/*
 * Runs the bulk check-out page for one show. RefreshPageAsync loads the horses scanned at the
 * venue, wraps each horse that has a uid in a BulkCheckOutPageListItemVM and keeps these rows in
 * _allHorses. HorsesListItemsSource is a filtered subset of those rows, set by the search text and
 * the show-checked-out switch. Ticks live on the row objects, so they survive filtering, but a
 * refresh builds fresh unticked rows. Check-out confirms the ticked horses in a popup, posts one
 * scan per horse concurrently, reloads the list and lists any failures in a second popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Enums;
using DalviZo.RENDARIO;
using static DalviZo.Scan;
using DorlaDex.Popups;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class BulkCheckOutPageVM : BaseViewModel
    {
        #region variables
        ShowWithDetailsViewVM _showWithDetailsViewVM;
        /// <summary>
        /// Starts on, so checked-out horses are listed until the user turns the switch off.
        /// </summary>
        bool _showCheckedOutHorsesSwitchIsToggled = true;
        string _searchBarText;
        bool _emptyListLabelIsVisible;
        bool _ListIsVisible;
        /// <summary>
        /// Master list that every filter reads from. It starts empty so filtering and tap handling
        /// work before the first load.
        /// </summary>
        List<BulkCheckOutPageListItemVM> _allHorses = new List<BulkCheckOutPageListItemVM>();
        List<BulkCheckOutPageListItemVM> _horsesListItemsSource;
        bool _checkOutButtonIsVisible;
        string _checkOutButtonLabelText;
        #endregion


        #region properties
        public ShowWithDetailsViewVM ShowWithDetailsViewVM
        {
            get => _showWithDetailsViewVM;
            set => SetProperty(ref _showWithDetailsViewVM, value);
        }

        public bool ShowCheckedOutHorsesSwitchIsToggled
        {
            get => _showCheckedOutHorsesSwitchIsToggled;
            set => SetProperty(ref _showCheckedOutHorsesSwitchIsToggled, value);
        }

        public string SearchBarText
        {
            get => _searchBarText;
            set => SetProperty(ref _searchBarText, value);
        }

        public bool EmptyListLabelIsVisible
        {
            get => _emptyListLabelIsVisible;
            set => SetProperty(ref _emptyListLabelIsVisible, value);
        }

        public bool ListIsVisible
        {
            get => _ListIsVisible;
            set => SetProperty(ref _ListIsVisible, value);
        }

        public List<BulkCheckOutPageListItemVM> HorsesListItemsSource
        {
            get => _horsesListItemsSource;
            set => SetProperty(ref _horsesListItemsSource, value);
        }

        public bool CheckOutButtonIsVisible
        {
            get => _checkOutButtonIsVisible;
            set => SetProperty(ref _checkOutButtonIsVisible, value);
        }

        public string CheckOutButtonLabelText
        {
            get => _checkOutButtonLabelText;
            set => SetProperty(ref _checkOutButtonLabelText, value);
        }
        #endregion

        #region commands
        public IAsyncCommand CheckOutCommand => new AsyncCommand(CheckOutCommandTask, (_) => CanExecuteAsyncCommand);
        #endregion

        #region Labels
        public string ShowCheckedOutHorsesSwitchText => "show_checked_out_horses".t();
        public string EmptyListLabelText => "no_results".t();
        public string SearchBarPlaceholder => "placeholder_search_horse".t();
        #endregion

        #region constructor
        public BulkCheckOutPageVM(ShowViewModel showVM)
        {
            ShowWithDetailsViewVM = new ShowWithDetailsViewVM()
            {
                Show = showVM,
                ShowDetailsLabelIsVisible = false,
                ViewButtonIsVisible = false
            };

            // Puts the venue name into the translated button text.
            CheckOutButtonLabelText = string.Format("check_out_from_venue".t(), ShowWithDetailsViewVM.Show.VenueName);
        }
        #endregion

        #region methods
        public override async Task RefreshPageAsync()
        {
            var venueHorsesResult = await _temperatureCheckService.GetTemperatureCheckScannedHorses(
                ShowWithDetailsViewVM.Show.ShowUid,
                mobileView: "oc_bulk_check_out",
                mobileAction: null,
                withoutStats: false);

            if (venueHorsesResult.Success)
            {
                // Horses without a uid are dropped, because check-out later reads HorseUid.Value
                // for each ticked row.
                _allHorses = venueHorsesResult.Result
                    .FindAll(horse => horse.HorseUid != null)
                    .Select(horse => new BulkCheckOutPageListItemVM(horse))
                    .ToList();

                // RefreshListItems below replaces this with the filtered list. If the load fails,
                // _allHorses keeps its previous rows and the list shows those.
                HorsesListItemsSource = _allHorses;
            }
            else
            {
                _nativeFeaturesService.ShowAlertView(null, venueHorsesResult.Message);
            }

            RefreshListItems();
            UpdateCheckOutButtonVisibility();
        }

        public void OnSearchBarTextChanged()
        {
            RefreshListItems();
        }

        public void OnListViewItemTapped(object tappedItem)
        {
            if (tappedItem is BulkCheckOutPageListItemVM horseVM)
            {
                // Rows for horses that already have a checkout date show no checkbox and ignore
                // taps.
                if (!horseVM.CheckBoxIsVisible)
                    return;

                // The displayed list holds the same objects as _allHorses, so IndexOf finds the
                // tapped row and the toggle shows up after RefreshListItems reassigns the source.
                int index = _allHorses.IndexOf(horseVM);
                _allHorses[index].IsChecked = !horseVM.IsChecked;
                RefreshListItems();
                UpdateCheckOutButtonVisibility();
            }
        }

        /// <summary>
        /// The checkbox binding has already changed IsChecked on the row, so only the button needs
        /// updating.
        /// </summary>
        public void OnCheckBoxCheckedChanged()
        {
            UpdateCheckOutButtonVisibility();
        }

        public void OnShowCheckedOutHorsesSwitchToggled()
        {
            RefreshListItems();
        }

        public Task CheckOutCommandTask()
        {
            // Shows the ticked horses for confirmation. Confirming runs CheckOutHorses, and
            // cancelling only closes the popup.
            var vm = new BulkCheckOutPopupVM(
                horses: _checkedHorses,
                listLabel: "horses_to_check_out".t(),
                buttonLabel: "check_out".t(),
                buttonColor: HorseAppTomatoRed,
                OnButtonTapped: CheckOutHorses,
                buttonIsVisible: true,
                OnCancelTapped: () => ClosePopupFunction.Invoke());

            return PushPopupFunction.Invoke(new BulkCheckOutPopup(vm));
        }

        /// <summary>
        /// Closes the confirmation popup first, then starts all check-out posts at once instead of
        /// one after another.
        /// </summary>
        async void CheckOutHorses()
        {
            await ClosePopupFunction.Invoke();
            _nativeFeaturesService.ShowLoaderOnMainThread();
            // Keyed by row so that each result can be traced back to its horse once all posts
            // finish.
            var tasks = new Dictionary<BulkCheckOutPageListItemVM, Task<TaskResult<Horse>>>();

            foreach (var horse in _checkedHorses)
            {
                tasks.Add(horse, _scanHorseService.PostScanWithoutChipID(
                    show: ShowWithDetailsViewVM.Show.Show,
                    horseUid: horse.HorseUid.Value,
                    unableToScanReason: UnableToScanEnum.Other,
                    locationMethodEnum: LocationMethodEnum.Unknown,
                    movementType: MovementTypeEnum.OCCheckOut));
            }

            // After this await every task has finished, so reading Result below does not block.
            await Task.WhenAll(tasks.Values);

            var horsesNotCheckedOut = new List<BulkCheckOutPageListItemVM>();

            foreach (var task in tasks)
            {
                if (!task.Value.Result.Success)
                {
                    horsesNotCheckedOut.Add(task.Key);
                }
            }

            // Reloading rebuilds the rows and clears the ticks. The failed rows kept in
            // horsesNotCheckedOut are the old objects and still carry their names for the error
            // popup.
            await RefreshPageAsync();
            _nativeFeaturesService.HideLoaderOnMainThread();

            if (horsesNotCheckedOut.Any())
            {
                // Lists the horses whose post failed. Its button closes the popup and pops the
                // page.
                await PushPopupFunction.Invoke(new BulkCheckOutPopup(
                    new BulkCheckOutPopupVM(
                        horses: horsesNotCheckedOut,
                        listLabel: "bulk_check_out_error_following_horses".t(),
                        buttonLabel: "ok".t(),
                        buttonColor: HorseAppSkyBlue,
                        OnButtonTapped: () => ClosePopupAndPopPageFunction?.Invoke(),
                        buttonIsVisible: false,
                        null)));
            }
            else
            {
                _nativeFeaturesService.ShowAlertView(null, "check_out_successful".t());
            }            
        }

        void RefreshListItems()
        {
            // A null search becomes an empty string, and since every name contains "", all rows
            // match. " Star " becomes "star" and matches "Northstar" by name or by Rendario id.
            var searchedText = SearchBarText?.Trim().ToLower() ?? string.Empty;

            HorsesListItemsSource = _allHorses.FindAll(vm =>
                vm.HorseName.ToLower().Contains(searchedText) ||
                vm.HorseRendarioId.ToLower().Contains(searchedText));

            // With the switch off, any row that has a checkout date is hidden, whatever its label
            // says.
            if (!ShowCheckedOutHorsesSwitchIsToggled)
            {
                HorsesListItemsSource = HorsesListItemsSource.FindAll(vm =>
                    vm.CheckoutDate == null);
            }

            // An empty result shows the "no results" label in place of the list.
            ListIsVisible = HorsesListItemsSource?.Any() ?? false;
            EmptyListLabelIsVisible = !ListIsVisible;
        }

        void UpdateCheckOutButtonVisibility()
        {
            CheckOutButtonIsVisible = _checkedHorses?.Any() ?? false;
        }

        /// <summary>
        /// Recomputed from _allHorses on every access, so ticked rows hidden by the search or the
        /// switch still count and are still checked out.
        /// </summary>
        List<BulkCheckOutPageListItemVM> _checkedHorses =>
            _allHorses.FindAll(vm => vm.IsChecked);
        #endregion
    }
}
