/*
 * Keeps every scanned horse from the last successful server refresh and rebuilds the shown list
 * from that cache on each refresh, search change or sort. RefreshPageAsync replaces the cache.
 * RefreshListItems narrows the cache by search text, then by the picked filter, then orders it by
 * the column and direction that SortBy keeps in two fields.
 */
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
    public class TemperatureCheckScannedHorsesPageVM : TemperatureCheckHorsesPageVM
    {
        public enum ScannedHorsesFilter
        {
            All,
            NoMeasurementSinceArrival,
            CheckedOut
        }

        #region variables
        /// <summary>
        /// Unfiltered rows. Starts empty, so filtering before the first refresh shows nothing.
        /// </summary>
        List<TemperatureCheckScannedHorseVM> _allHorses = new List<TemperatureCheckScannedHorseVM>();
        bool _sortByMeasurements;
        /// <summary>
        /// Starts ascending by name, so a first tap on the name column gives descending.
        /// </summary>
        bool _sortAscending = true;
        #endregion

        #region properties
        /// <summary>
        /// Order matters: RefreshListItems maps FilterPickerSelectedIndex to an entry by its
        /// position.
        /// </summary>
        public List<TemperatureCheckFilterItem<ScannedHorsesFilter>> FilterPickerItemsSource { get; } = new List<TemperatureCheckFilterItem<ScannedHorsesFilter>>
        {
            new TemperatureCheckFilterItem<ScannedHorsesFilter>(ScannedHorsesFilter.All, "all".t()),
            new TemperatureCheckFilterItem<ScannedHorsesFilter>(ScannedHorsesFilter.NoMeasurementSinceArrival, "no_measurement_since_arrival".t()),
            new TemperatureCheckFilterItem<ScannedHorsesFilter>(ScannedHorsesFilter.CheckedOut, "checked_out_horses".t())
        };
        #endregion

        #region Labels
        public string ListHeaderMeasSinceArrivalLabelText => "measurements_since_arrival".t();
        #endregion

        #region commands
        public ICommand HorseSortCommand => new Command(() => SortBy(false));
        public ICommand MeasurementsSinceArrivalSortCommand => new Command(() => SortBy(true));
        #endregion

        #region constructor
        public TemperatureCheckScannedHorsesPageVM(Show show, TemperatureCheckOverviewViewVM latestTemperatureCheckOverview)
            : base(show, latestTemperatureCheckOverview)
        {
        }
        #endregion

        #region methods
        public override async Task RefreshPageAsync()
        {
            var scannedHorsesResult = await _temperatureCheckService.GetTemperatureCheckScannedHorses(_show.ShowUid, "temperature_check");

            if (scannedHorsesResult.Success)
            {
                // A successful result with a null list empties the rows rather than keeping the
                // old ones.
                _allHorses = (scannedHorsesResult.Result ?? new List<DalviZo.RENDARIO.TemperatureCheckScannedHorse>())
                    .Select(horse => new TemperatureCheckScannedHorseVM(horse))
                    .ToList();
            }
            else
            {
                // On failure the previous rows are kept.
                _nativeFeaturesService.ShowAlertView(null, scannedHorsesResult.Message);
            }

            // Runs on failure too, so the kept rows are filtered again with the current search and
            // filter.
            RefreshListItems();
        }

        /// <summary>
        /// Sorting again by the same column reverses the order.
        /// </summary>
        void SortBy(bool byMeasurements)
        {
            // A different column starts ascending, and the same column toggles. Example: sorted by
            // name ascending, tapping name gives false; tapping measurements then gives true.
            _sortAscending = _sortByMeasurements != byMeasurements || !_sortAscending;
            _sortByMeasurements = byMeasurements;
            RefreshListItems();
        }

        protected override void RefreshListItems()
        {
            // A null or blank search becomes an empty string, which Contains finds in any non-null
            // name or id.
            var searchedText = SearchBarText?.Trim().ToLower() ?? string.Empty;
            // An index outside the list, such as -1 with nothing picked, gives null here and falls
            // back to All.
            var filter = FilterPickerItemsSource.ElementAtOrDefault(FilterPickerSelectedIndex)?.Filter ?? ScannedHorsesFilter.All;

            // A row whose name and id are both null never passes, even with an empty search.
            var horses = _allHorses.Where(vm =>
                (vm.TemperatureCheckScannedHorse.HorseName?.ToLower().Contains(searchedText) ?? false) ||
                (vm.TemperatureCheckScannedHorse.HorseRendarioId?.ToLower().Contains(searchedText) ?? false));

            // A null measurement count counts as zero here, as it does in the sort key.
            horses = filter switch
            {
                ScannedHorsesFilter.NoMeasurementSinceArrival => horses.Where(vm => (vm.TemperatureCheckScannedHorse.MeasurementsSinceArrival ?? 0) == 0),
                ScannedHorsesFilter.CheckedOut => horses.Where(vm => vm.TemperatureCheckScannedHorse.CheckoutDate != null),
                _ => horses
            };

            Func<TemperatureCheckScannedHorseVM, IComparable> sortKey = _sortByMeasurements
                ? vm => vm.TemperatureCheckScannedHorse.MeasurementsSinceArrival ?? 0
                : vm => vm.TemperatureCheckScannedHorse.HorseName;

            // OrderBy is stable, so rows with equal keys keep their server order. ToList gives the
            // bound property a materialised list.
            HorsesListItemsSource = (_sortAscending ? horses.OrderBy(sortKey) : horses.OrderByDescending(sortKey)).ToList();
        }
        #endregion
    }
}
