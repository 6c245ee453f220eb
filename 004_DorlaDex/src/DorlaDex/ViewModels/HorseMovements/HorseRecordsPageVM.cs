/*
 * Lists a horse's scans and shows the checked ones as pins on a map. RefreshPageAsync reloads the
 * scans from the horse details, rebuilds every row unchecked and clears the checks and pins.
 * CheckUncheckScan and CheckUncheckAllButton then keep _checkedScans, each row's IsChecked and the
 * map pins in step. UpdateCheckAllButtonAndMode switches the button between checking and
 * unchecking all. A request to focus the first scan made before any scans exist waits until the
 * end of the next refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Enums;
using DorlaDex.Controls;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using static ObdeTix.Extensions.StringExtensions;

namespace DorlaDex.ViewModels.HorseMovements
{
    public class HorseRecordsPageVM : BaseViewModel
    {
        private List<ScanVM> _scans;
        public CustomMap Map { get; private set; }

        public List<ScanVM> Scans
        {
            get => _scans;
            set => SetProperty(ref _scans, value);
        }

        public IAsyncCommand CheckUncheckAllButtonCommand =>
            new AsyncCommand(
                CheckUncheckAllButton,
                canExecute: () => CanExecuteAsyncCommand,
                onException: null,
                continueOnCapturedContext: false,
                allowsMultipleExecutions: false
            );

        private LayoutState _scanListViewState;

        public LayoutState ScanListViewState
        {
            get => _scanListViewState;
            set => SetProperty(ref _scanListViewState, value);
        }

        private string _checkAllButtonText;

        public string CheckAllButtonText
        {
            get => _checkAllButtonText;
            set => SetProperty(ref _checkAllButtonText, value);
        }


        public bool HasElementChecked => _checkedScans.Any() ;

        public string NoScansLabelText => "no_scans".t();

        public string ListHeaderTitle => "scanning_information".t();

        /// <summary>
        /// Holds items taken from Scans, and the map pins are rebuilt from this list whenever a
        /// scan is unchecked.
        /// </summary>
        private List<ScanVM> _checkedScans = new List<ScanVM>();

        private Horse _horse;

        private CheckUncheckModeEnum _currentCheckUncheckMode;

        /// <summary>
        /// Set when ForceFocusOnFirstScan runs before Scans exists, and used once at the end of
        /// RefreshPageAsync.
        /// </summary>
        private bool _focusOnFirstScanAfterRefresh = false;

        public HorseRecordsPageVM(Horse horse)
        {
            _horse = horse;
            Map = new CustomMap
            {
                IsShowingUser = true,
            };
            CheckAllButtonText = "check_all".t();
            // Starts the map on a fixed position with a 100-degree span until a scan is focused.
            Map.MoveToRegion(new MapSpan(new Position(49.118169, 6.175643), 100, 100));
        }

        public override async Task RefreshPageAsync()
        {
            ChangeListViewState(LayoutState.Loading);

            if (_horse != null)
            {
                // On success the fresh scans replace _horse.Scans, so later code sees the reloaded
                // list.
                var horseWithScans = await _horseService.GetHorseDetailsAsync(_horse.HorseUid);
                if (horseWithScans.Success)
                {
                    _horse.Scans = horseWithScans.Result?.Scans;
                    // A null scan list gives an empty Scans rather than null, so the check-all
                    // logic can count it. Every row starts unchecked, so the checked list and pins
                    // are cleared to match.
                    Scans = _horse.Scans?
                        .Select(scan => new ScanVM(scan, isChecked: false))
                        .ToList() ?? new List<ScanVM>();
                    _checkedScans.Clear();
                    // Pin removal runs on the main thread and is awaited, so it finishes before
                    // the button mode is recomputed.
                    await Device.InvokeOnMainThreadAsync(() => RemoveAllLocations());
                    UpdateCheckAllButtonAndMode();

                    if (EnablePlaceholderView)
                        ChangeListViewState(_horse.Scans?.Any() == true ? LayoutState.None : LayoutState.Empty);
                }
                else
                    ShowErrorState();
            }
            else
                ShowErrorState();

            // IsRefreshing is cleared on the main thread on every path, success or error.
            await Device.InvokeOnMainThreadAsync(()=> IsRefreshing = false);

            // The deferred focus runs only after Scans has been rebuilt, so it checks the first
            // row of the new list.
            if (_focusOnFirstScanAfterRefresh)
            {
                _focusOnFirstScanAfterRefresh = false;
                ForceFocusOnFirstScan();
            }
        }

        /// <summary>
        /// Checking the first scan adds its pin and zooms onto it, and an empty list does nothing.
        /// The call toggles, so a first scan that is already checked becomes unchecked.
        /// </summary>
        public void ForceFocusOnFirstScan()
        {
            if (Scans == null)
            {
                _focusOnFirstScanAfterRefresh = true;
                return;
            }

            if (Scans.Any())
                CheckUncheckScan(Scans[0]);
        }

        public void CheckUncheckScan(ScanVM scanVM)
        {
            // IsChecked is set from membership before the list changes: a scan not yet in the list
            // becomes checked, and one already in it becomes unchecked.
            scanVM.IsChecked = !_checkedScans.Contains(scanVM);

            if (_checkedScans.Contains(scanVM))
            {
                // Unchecking rebuilds the map: all pins are cleared, the scan is removed and the
                // remaining checked scans are re-added without moving the camera. The map is then
                // fitted to those pins; with none left, the camera stays where it was.
                RemoveAllLocations();
                _checkedScans.Remove(scanVM);
                _checkedScans.ForEach(scan => AddScanLocation(scan, false));
                if (_checkedScans.Any())
                    ShowAllLocations();
            }
            else
            {
                // Checking adds one pin and moves the camera onto it.
                _checkedScans.Add(scanVM);
                AddScanLocation(scanVM);
            }

            UpdateCheckAllButtonAndMode();
        }

        void ShowErrorState()
        {
            ChangeListViewState(LayoutState.Empty);

            Device.BeginInvokeOnMainThread(() => 
                Application.Current.MainPage.DisplayAlert(null, "error_occurred".t(), "ok".t()));
        }

        /// <summary>
        /// With the placeholder view disabled, the state is never changed, so callers need not
        /// check the flag.
        /// </summary>
        void ChangeListViewState(LayoutState viewState)
        {
            if (EnablePlaceholderView)
                ScanListViewState = viewState;
        }

        /// <summary>
        /// A scan without both coordinates adds no pin, so there can be fewer pins than checked
        /// scans.
        /// </summary>
        void AddScanLocation(ScanVM scanVM, bool needFocusOnLocation = true)
        {
            var latitude = scanVM.Scan.GpsLat;
            var longitude = scanVM.Scan.GpsLng;
            if (latitude.HasValue && longitude.HasValue)
            {
                var position = new Position(latitude.Value, longitude.Value);
                var pin = new Pin
                {
                    Label = "",
                    Position = position,
                    Type = PinType.Generic
                };
                Map.Pins.Add(pin);

                if(needFocusOnLocation)
                {
                    // FocusOnLocation moves to a 0.001-degree span, and the next line moves again
                    // to a 0.1-degree span around the same point, which is the last region
                    // requested.
                    FocusOnLocation(position.Latitude, position.Longitude);
                    Map.MoveToRegion(new MapSpan(position, 0.1, 0.1));
                }
            }
        }

        void RemoveAllLocations()
        {
            Map.Pins.Clear();
        }

        void FocusOnLocation(double latitude, double longitude)
        {
            var position = new Position(latitude, longitude);
            Map.MoveToRegion(new MapSpan(position, 0.001, 0.001));
        }

        void ShowAllLocations()
        {
            Map.ShowAllPins();
        }

        private Task CheckUncheckAllButton()
        {
            // Check mode marks every row, copies Scans into a new checked list and fits the map to
            // all pins. Uncheck mode clears the rows, the list and the pins.
            switch (_currentCheckUncheckMode)
            {
                case CheckUncheckModeEnum.Check:
                    Scans.ForEach(scanVM => scanVM.IsChecked = true);
                    _checkedScans = new List<ScanVM>(Scans);
                    // The pins of the scans already checked are cleared first: one pin a scan.
                    RemoveAllLocations();
                    _checkedScans.ForEach(scan => AddScanLocation(scan, false));
                    ShowAllLocations();
                    break;
                case CheckUncheckModeEnum.Uncheck:
                    Scans.ForEach(scanVM => scanVM.IsChecked = false);
                    _checkedScans.Clear();
                    RemoveAllLocations();
                    break;
            }

            UpdateCheckAllButtonAndMode();

            return Task.CompletedTask;
        }

        void UpdateCheckAllButtonAndMode()
        {
            // Check mode applies while fewer scans are checked than exist. For example, 2 of 3
            // checked gives Check and check_all, while 3 of 3 gives Uncheck. With no scans, 0 < 0
            // is false, so the label reads uncheck_all.
            var willCheckAllOnTap = (_checkedScans?.Count ?? 0) < Scans.Count;
            _currentCheckUncheckMode = willCheckAllOnTap
                    ? CheckUncheckModeEnum.Check
                    : CheckUncheckModeEnum.Uncheck;

            CheckAllButtonText = (willCheckAllOnTap ? "check_all" : "uncheck_all").t();
        }
    }
}
