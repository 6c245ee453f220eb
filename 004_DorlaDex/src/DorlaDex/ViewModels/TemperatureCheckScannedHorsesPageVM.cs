using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DalviZo;
using DalviZo.Enums;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    /// <summary>
    /// Every horse scanned at a show for the temperature check, with its measurements since arrival;
    /// the list can be searched, filtered and sorted by name or by number of measurements.
    /// </summary>
    public class TemperatureCheckScannedHorsesPageVM : BaseViewModel
    {
        public enum ScannedHorsesFilter
        {
            All,
            NoMeasurementSinceArrival,
            CheckedOut
        }

        #region variables
        readonly Show _show;
        List<TemperatureCheckScannedHorseVM> _allHorses = new List<TemperatureCheckScannedHorseVM>();
        List<TemperatureCheckScannedHorseVM> _horsesListItemsSource = new List<TemperatureCheckScannedHorseVM>();
        int _filterPickerSelectedIndex;
        string _searchBarText;
        bool _sortByMeasurements;
        bool _sortAscending = true;
        #endregion

        #region properties
        public ShowWithDetailsViewVM ShowWithDetailsViewVM { get; }

        public List<TemperatureCheckFilterItem<ScannedHorsesFilter>> FilterPickerItemsSource { get; } = new List<TemperatureCheckFilterItem<ScannedHorsesFilter>>
        {
            new TemperatureCheckFilterItem<ScannedHorsesFilter>(ScannedHorsesFilter.All, "all".t()),
            new TemperatureCheckFilterItem<ScannedHorsesFilter>(ScannedHorsesFilter.NoMeasurementSinceArrival, "no_measurement_since_arrival".t()),
            new TemperatureCheckFilterItem<ScannedHorsesFilter>(ScannedHorsesFilter.CheckedOut, "checked_out_horses".t())
        };

        public int FilterPickerSelectedIndex
        {
            get => _filterPickerSelectedIndex;
            set => SetProperty(ref _filterPickerSelectedIndex, value);
        }

        public string SearchBarText
        {
            get => _searchBarText;
            set => SetProperty(ref _searchBarText, value);
        }

        public List<TemperatureCheckScannedHorseVM> HorsesListItemsSource
        {
            get => _horsesListItemsSource;
            set
            {
                SetProperty(ref _horsesListItemsSource, value);
                OnPropertyChanged(nameof(NumberOfResultsLabelText));
                OnPropertyChanged(nameof(HorsesListHeaderIsVisible));
                OnPropertyChanged(nameof(EmptyListLabelIsVisible));
            }
        }

        public string NumberOfResultsLabelText => HorsesListItemsSource.Count.ToString();
        public bool HorsesListHeaderIsVisible => HorsesListItemsSource.Any();
        public bool EmptyListLabelIsVisible => !HorsesListHeaderIsVisible;
        #endregion

        #region Labels
        public string FilterLabelText => "filter".t();
        public string SearchBarPlaceholder => "placeholder_search_horse".t();
        public string ListHeaderHorseText => "horse".t();
        public string ListHeaderDatesText => "exam_date".t() + "\n" + "check_out".t();
        public string ListHeaderMeasSinceArrivalLabelText => "measurements_since_arrival".t();
        public string EmptyListLabelText => "no_results".t();
        #endregion

        #region commands
        public ICommand HorseSortCommand => new Command(() => SortBy(false));
        public ICommand MeasurementsSinceArrivalSortCommand => new Command(() => SortBy(true));
        #endregion

        #region constructor
        public TemperatureCheckScannedHorsesPageVM(Show show, TemperatureCheckOverviewViewVM latestTemperatureCheckOverview)
        {
            _show = show;
            ShowWithDetailsViewVM = new ShowWithDetailsViewVM()
            {
                Show = new ShowViewModel(show),
                ViewButtonIsVisible = false,
                ShowDetailsLabelText = _temperatureCheckService.GetShowDetailsText(latestTemperatureCheckOverview?.TemperatureCheckOverview)
            };
        }
        #endregion

        #region methods
        public override async Task RefreshPageAsync()
        {
            var scannedHorsesResult = await _temperatureCheckService.GetTemperatureCheckScannedHorses(_show.ShowUid, "temperature_check");

            if (scannedHorsesResult.Success)
            {
                _allHorses = (scannedHorsesResult.Result ?? new List<DalviZo.RENDARIO.TemperatureCheckScannedHorse>())
                    .Select(horse => new TemperatureCheckScannedHorseVM(horse))
                    .ToList();
            }
            else
            {
                // On failure the previous rows are kept.
                _nativeFeaturesService.ShowAlertView(null, scannedHorsesResult.Message);
            }

            RefreshListItems();
        }

        public void OnFilterPickerSelectedIndexChanged()
        {
            RefreshListItems();
        }

        public void OnSearchBarTextChanged()
        {
            RefreshListItems();
        }

        public async void OnListViewItemTapped(object tappedItem)
        {
            if (tappedItem is TemperatureCheckScannedHorseVM horseVM && horseVM.TemperatureCheckScannedHorse.HorseUid.HasValue)
            {
                await OpenHorseProfile(horseVM.TemperatureCheckScannedHorse.HorseUid.Value);
            }
        }

        /// <summary>
        /// The horse card is fetched first, since the profile page needs the whole horse.
        /// </summary>
        async Task OpenHorseProfile(int horseUid)
        {
            ShowLoaderOnMainThread();
            var horseResult = await _vetExaminationService.GetHorseCard(horseUid);
            HideLoaderOnMainThread();

            if (horseResult.Success)
            {
                await Device.InvokeOnMainThreadAsync(() =>
                    _nativeNavigationService.GoToHorseProfileFormsPage(horseResult.Result, HorseDocumentsOrigin.Unknown, HorseSelectionMethod.None, LocationMethodEnum.Unknown, null, false, false));
            }
            else
            {
                _nativeFeaturesService.ShowAlertView(null, horseResult.Message);
            }
        }

        /// <summary>
        /// Sorting again by the same column reverses the order.
        /// </summary>
        void SortBy(bool byMeasurements)
        {
            _sortAscending = _sortByMeasurements != byMeasurements || !_sortAscending;
            _sortByMeasurements = byMeasurements;
            RefreshListItems();
        }

        void RefreshListItems()
        {
            var searchedText = SearchBarText?.Trim().ToLower() ?? string.Empty;
            var filter = FilterPickerItemsSource.ElementAtOrDefault(FilterPickerSelectedIndex)?.Filter ?? ScannedHorsesFilter.All;

            var horses = _allHorses.Where(vm =>
                (vm.TemperatureCheckScannedHorse.HorseName?.ToLower().Contains(searchedText) ?? false) ||
                (vm.TemperatureCheckScannedHorse.HorseRendarioId?.ToLower().Contains(searchedText) ?? false));

            horses = filter switch
            {
                ScannedHorsesFilter.NoMeasurementSinceArrival => horses.Where(vm => (vm.TemperatureCheckScannedHorse.MeasurementsSinceArrival ?? 0) == 0),
                ScannedHorsesFilter.CheckedOut => horses.Where(vm => vm.TemperatureCheckScannedHorse.CheckoutDate != null),
                _ => horses
            };

            Func<TemperatureCheckScannedHorseVM, IComparable> sortKey = _sortByMeasurements
                ? vm => vm.TemperatureCheckScannedHorse.MeasurementsSinceArrival ?? 0
                : vm => vm.TemperatureCheckScannedHorse.HorseName;

            HorsesListItemsSource = (_sortAscending ? horses.OrderBy(sortKey) : horses.OrderByDescending(sortKey)).ToList();
        }
        #endregion
    }
}
