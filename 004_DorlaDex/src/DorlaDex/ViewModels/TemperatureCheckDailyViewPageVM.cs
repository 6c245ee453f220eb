/*
 * Builds the day-by-day temperature list of a show's horses. The constructor orders the days, sets
 * the starting filter and then selects the starting day. RefreshPageAsync loads the scanned horses
 * and the daily temperatures into two private lists. RefreshListItems rebuilds the rows from those
 * lists alone, using the selected day, the checked-out switch, the search text and the filter.
 * Changing the day or the switch rebuilds the rows at once. Search and filter changes rebuild only
 * when the page calls the base class's change handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DalviZo;
using DalviZo.Enums;
using DalviZo.Interfaces;
using DalviZo.RENDARIO;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    /// <summary>
    /// The horses present at a show on one day of the temperature check, with their AM and PM
    /// temperatures that day. The day is chosen in a horizontal list of the overview's days; the
    /// horses can be searched and filtered to those missing a temperature or with a high one.
    /// </summary>
    public class TemperatureCheckDailyViewPageVM : TemperatureCheckHorsesPageVM
    {
        #region variables
        /// <summary>
        /// Looked up through DependencyService on each read; every use checks for null, so without
        /// a registered service the unit is neither loaded nor saved.
        /// </summary>
        ITemperatureService _temperatureService => DependencyService.Get<ITemperatureService>();
        /// <summary>
        /// The data from the last successful load. RefreshListItems reads only these lists and
        /// never calls the server.
        /// </summary>
        List<TemperatureCheckScannedHorse> _scannedHorses = new List<TemperatureCheckScannedHorse>();
        List<TemperatureCheckDaily> _dailyTemperatures = new List<TemperatureCheckDaily>();
        TemperatureCheckDailyDateVM _datesListSelectedItem;
        /// <summary>
        /// Starts on, so checked-out horses are listed until the user turns the switch off.
        /// </summary>
        bool _checkedOutHorsesSwitchIsToggled = true;
        /// <summary>
        /// Celsius is shown until RefreshPageAsync reads the saved choice.
        /// </summary>
        bool _temperatureInCelcius = true;
        #endregion

        #region properties
        /// <summary>
        /// Set by the page, which owns the dates list, to scroll it to a day.
        /// </summary>
        public Action<int> ScrollToDateIndexAction { get; set; }

        public List<TemperatureCheckDailyDateVM> DatesListItemsSource { get; }

        public TemperatureCheckDailyDateVM DatesListSelectedItem
        {
            get => _datesListSelectedItem;
            set
            {
                // The list can report a cleared selection; the day stays as it was.
                if (value == null)
                    return;

                SetProperty(ref _datesListSelectedItem, value);
                // Days are compared by reference, so exactly the chosen day is marked selected and
                // drawn highlighted.
                DatesListItemsSource.ForEach(date => date.IsSelected = date == value);
                // During construction the lists are still empty, so this first rebuild yields no
                // rows until RefreshPageAsync has loaded data.
                RefreshListItems();
            }
        }

        /// <summary>
        /// A new Command is built on each read; a tapped item that is not a day is ignored.
        /// </summary>
        public ICommand DayTappedCommand => new Command(date =>
        {
            if (date is TemperatureCheckDailyDateVM dateVM)
            {
                DatesListSelectedItem = dateVM;
            }
        });

        /// <summary>
        /// The order here sets the picker indexes: 0 is All, 1 Missing and 2 High. The constructor
        /// and RefreshListItems convert between index and filter through this list.
        /// </summary>
        public List<TemperatureCheckFilterItem<TemperatureCheckDailyFilter>> FilterPickerItemsSource { get; } = new List<TemperatureCheckFilterItem<TemperatureCheckDailyFilter>>
        {
            new TemperatureCheckFilterItem<TemperatureCheckDailyFilter>(TemperatureCheckDailyFilter.All, "all".t()),
            new TemperatureCheckFilterItem<TemperatureCheckDailyFilter>(TemperatureCheckDailyFilter.MissingTemperatures, "missing".t()),
            new TemperatureCheckFilterItem<TemperatureCheckDailyFilter>(TemperatureCheckDailyFilter.HighTemperatures, "high".t())
        };

        public bool CheckedOutHorsesSwitchIsToggled
        {
            get => _checkedOutHorsesSwitchIsToggled;
            set
            {
                SetProperty(ref _checkedOutHorsesSwitchIsToggled, value);
                // Rebuilds so that horses with a checkout date appear or drop out.
                RefreshListItems();
            }
        }

        /// <summary>
        /// The unit is saved as the user's choice and applied to every row.
        /// </summary>
        public bool TemperatureInCelcius
        {
            get => _temperatureInCelcius;
            set
            {
                SetProperty(ref _temperatureInCelcius, value);
                // The choice is saved only when the service exists. Rows are updated in place
                // without a rebuild, since only the displayed unit changes.
                _temperatureService?.SetShowTempInCelsius(value);
                HorsesListItemsSource.ForEach(horse => horse.ShowTempInCelsius = value);
            }
        }

        #endregion

        #region Labels
        public string CheckedOutHorsesLabelText => "show_checked_out_horses".t();
        public string ListHeaderTemperaturesText => "temperature".t();
        #endregion

        #region constructor
        public TemperatureCheckDailyViewPageVM(Show show, TemperatureCheckOverviewViewVM latestTemperatureCheckOverview, List<TemperatureCheckOverview> temperatureCheckOverviews, TemperatureCheckOverview selectedTemperatureCheckOverview, TemperatureCheckDailyFilter filter)
            : base(show, latestTemperatureCheckOverview)
        {
            // The days run from the oldest to the newest.
            DatesListItemsSource = temperatureCheckOverviews
                .OrderBy(overview => overview.Date)
                .Select(overview => new TemperatureCheckDailyDateVM(overview))
                .ToList();

            // Written to the field and before the day is selected, so the first rebuild already
            // uses it. A filter missing from the list gives -1, which RefreshListItems reads as
            // All.
            _filterPickerSelectedIndex = FilterPickerItemsSource.FindIndex(item => item.Filter == filter);
            // If the given overview is not in the list (compared by reference), this is null, the
            // setter ignores it, and no day is selected, so the list stays empty.
            DatesListSelectedItem = DatesListItemsSource.FirstOrDefault(date => date.TemperatureCheckOverview == selectedTemperatureCheckOverview);
        }
        #endregion

        #region methods
        public override async Task RefreshPageAsync()
        {
            // Both requests start before either is awaited, so they run at the same time.
            var scannedHorsesTask = _temperatureCheckService.GetTemperatureCheckScannedHorses(_show.ShowUid, "temperature_check");
            var dailyTemperaturesTask = _temperatureCheckService.GetTemperatureCheckDaily(_show.ShowUid);
            await Task.WhenAll(scannedHorsesTask, dailyTemperaturesTask);

            if (_temperatureService != null)
            {
                // Written to the field rather than the property, so the stored choice is not saved
                // straight back. The notification then updates the switch.
                _temperatureInCelcius = await _temperatureService.GetShowTempInCelsius();
                OnPropertyChanged(nameof(TemperatureInCelcius));
            }

            // New data is taken only when both calls succeed; a null result becomes an empty list,
            // so the lists are never null.
            if (scannedHorsesTask.Result.Success && dailyTemperaturesTask.Result.Success)
            {
                _scannedHorses = scannedHorsesTask.Result.Result ?? new List<TemperatureCheckScannedHorse>();
                _dailyTemperatures = dailyTemperaturesTask.Result.Result ?? new List<TemperatureCheckDaily>();
            }
            else
            {
                // On failure the previous rows are kept.
                _nativeFeaturesService.ShowAlertView(null, scannedHorsesTask.Result.Success ? dailyTemperaturesTask.Result.Message : scannedHorsesTask.Result.Message);
            }

            // Runs on success and on failure, so the rows also pick up the unit that was just
            // loaded.
            RefreshListItems();
        }

        public void AutomaticScrollToTheSelectedDay()
        {
            // The index is -1 when no day is selected, and then nothing scrolls.
            var index = DatesListItemsSource.IndexOf(DatesListSelectedItem);
            if (index >= 0)
            {
                ScrollToDateIndexAction?.Invoke(index);
            }
        }

        /// <summary>
        /// A horse is listed on the days from its examination to its checkout, with that day's
        /// temperatures when it has any.
        /// </summary>
        protected override void RefreshListItems()
        {
            // The selected day's date without its time, so the comparisons below are by calendar
            // day.
            var day = DatesListSelectedItem?.Date;
            if (day == null)
            {
                HorsesListItemsSource = new List<TemperatureCheckScannedHorseVM>();
                return;
            }

            // An empty search matches every name, because Contains("") is true. A horse with
            // neither a name nor an ID is never listed, even with no search text.
            var searchedText = SearchBarText?.Trim().ToLower() ?? string.Empty;
            // ElementAtOrDefault returns null for -1 or any index past the end, so the filter
            // falls back to All.
            var filter = FilterPickerItemsSource.ElementAtOrDefault(FilterPickerSelectedIndex)?.Filter ?? TemperatureCheckDailyFilter.All;

            // A missing examination or checkout date counts as the selected day. A horse examined
            // on day 3 and checked out on day 5 is listed on days 3, 4 and 5, and with no checkout
            // date it is listed on every day from day 3. With the switch off, a horse that has a
            // checkout date is dropped on every day, including days before its checkout.
            var horses = _scannedHorses
                .Where(horse => (horse.ExaminationDate?.Date ?? day) <= day && (horse.CheckoutDate?.Date ?? day) >= day)
                .Where(horse => CheckedOutHorsesSwitchIsToggled || horse.CheckoutDate == null)
                .Where(horse =>
                    (horse.HorseName?.ToLower().Contains(searchedText) ?? false) ||
                    (horse.HorseRendarioId?.ToLower().Contains(searchedText) ?? false))
                .Select(horse => new TemperatureCheckScannedHorseVM(
                    horse,
                    _dailyTemperatures.FirstOrDefault(daily => daily.HorseUid == horse.HorseUid && daily.TemperatureDate?.Date == day))
                {
                    ShowTempInCelsius = TemperatureInCelcius
                });

            // The filter runs on the row view models because they compute the missing and high
            // temperature flags from the day's entry, which may be null.
            horses = filter switch
            {
                TemperatureCheckDailyFilter.MissingTemperatures => horses.Where(horse => horse.HasMissingTemperature),
                TemperatureCheckDailyFilter.HighTemperatures => horses.Where(horse => horse.HasHighTemperature),
                _ => horses
            };

            // ToList runs the deferred query once. Assigning the list raises the count, header and
            // empty-label notifications.
            HorsesListItemsSource = horses.OrderBy(horse => horse.TemperatureCheckScannedHorse.HorseName).ToList();
        }
        #endregion
    }

    /// <summary>
    /// What the temperature check pages listing a show's horses share: the show header, the
    /// searchable list of horses with its labels, and the horse profile a row opens.
    /// </summary>
    public abstract class TemperatureCheckHorsesPageVM : BaseViewModel
    {
        protected readonly Show _show;
        /// <summary>
        /// Protected so that a derived constructor can set the starting filter without a change
        /// notification.
        /// </summary>
        protected int _filterPickerSelectedIndex;
        List<TemperatureCheckScannedHorseVM> _horsesListItemsSource = new List<TemperatureCheckScannedHorseVM>();
        string _searchBarText;

        protected TemperatureCheckHorsesPageVM(Show show, TemperatureCheckOverviewViewVM latestTemperatureCheckOverview)
        {
            _show = show;
            // The header is built once. A null latest overview passes null to GetShowDetailsText.
            ShowWithDetailsViewVM = new ShowWithDetailsViewVM()
            {
                Show = new ShowViewModel(show),
                ViewButtonIsVisible = false,
                ShowDetailsLabelText = _temperatureCheckService.GetShowDetailsText(latestTemperatureCheckOverview?.TemperatureCheckOverview)
            };
        }

        public ShowWithDetailsViewVM ShowWithDetailsViewVM { get; }

        public int FilterPickerSelectedIndex
        {
            get => _filterPickerSelectedIndex;
            // Only stores the value; the rows are rebuilt when the page calls
            // OnFilterPickerSelectedIndexChanged.
            set => SetProperty(ref _filterPickerSelectedIndex, value);
        }

        public string SearchBarText
        {
            get => _searchBarText;
            // Only stores the value; the rows are rebuilt when the page calls
            // OnSearchBarTextChanged.
            set => SetProperty(ref _searchBarText, value);
        }

        public List<TemperatureCheckScannedHorseVM> HorsesListItemsSource
        {
            get => _horsesListItemsSource;
            set
            {
                // The count, the header and the empty label derive from the list, so each is
                // notified after the list changes.
                SetProperty(ref _horsesListItemsSource, value);
                OnPropertyChanged(nameof(NumberOfResultsLabelText));
                OnPropertyChanged(nameof(HorsesListHeaderIsVisible));
                OnPropertyChanged(nameof(EmptyListLabelIsVisible));
            }
        }

        public string NumberOfResultsLabelText => HorsesListItemsSource.Count.ToString();
        public bool HorsesListHeaderIsVisible => HorsesListItemsSource.Any();
        public bool EmptyListLabelIsVisible => !HorsesListHeaderIsVisible;

        public string FilterLabelText => "filter".t();
        public string SearchBarPlaceholder => "placeholder_search_horse".t();
        public string ListHeaderHorseText => "horse".t();
        public string ListHeaderDatesText => "exam_date".t() + "\n" + "check_out".t();
        public string EmptyListLabelText => "no_results".t();

        protected abstract void RefreshListItems();

        public void OnFilterPickerSelectedIndexChanged()
        {
            RefreshListItems();
        }

        public void OnSearchBarTextChanged()
        {
            RefreshListItems();
        }

        /// <summary>
        /// The horse card is fetched first, since the profile page needs the whole horse.
        /// </summary>
        public async void OnListViewItemTapped(object tappedItem)
        {
            // Rows with no horse uid do nothing when tapped.
            if (tappedItem is TemperatureCheckScannedHorseVM horseVM && horseVM.TemperatureCheckScannedHorse.HorseUid.HasValue)
            {
                ShowLoaderOnMainThread();
                var horseResult = await _vetExaminationService.GetHorseCard(horseVM.TemperatureCheckScannedHorse.HorseUid.Value);
                // The loader is hidden before the result is checked, so it closes on success and
                // on failure.
                HideLoaderOnMainThread();

                if (horseResult.Success)
                {
                    // Navigation is moved to the main thread, since the code after the await may
                    // run on another thread.
                    await Device.InvokeOnMainThreadAsync(() =>
                        _nativeNavigationService.GoToHorseProfileFormsPage(horseResult.Result, HorseDocumentsOrigin.Unknown, HorseSelectionMethod.None, LocationMethodEnum.Unknown, null, false, false));
                }
                else
                {
                    _nativeFeaturesService.ShowAlertView(null, horseResult.Message);
                }
            }
        }
    }

    public enum TemperatureCheckDailyFilter
    {
        All,
        MissingTemperatures,
        HighTemperatures
    }

    /// <summary>
    /// One choice of a filter picker; the picker shows DisplayName.
    /// </summary>
    public class TemperatureCheckFilterItem<TFilter>
    {
        public TemperatureCheckFilterItem(TFilter filter, string displayName)
        {
            Filter = filter;
            DisplayName = displayName;
        }

        public TFilter Filter { get; }
        public string DisplayName { get; }
    }

    /// <summary>
    /// One day of the dates list; the selected day is larger, bold and purple.
    /// </summary>
    public class TemperatureCheckDailyDateVM : BaseViewModel
    {
        bool _isSelected;

        public TemperatureCheckDailyDateVM(TemperatureCheckOverview temperatureCheckOverview)
        {
            TemperatureCheckOverview = temperatureCheckOverview;
        }

        public TemperatureCheckOverview TemperatureCheckOverview { get; }
        /// <summary>
        /// The time is dropped, so the day compares by calendar date in RefreshListItems.
        /// </summary>
        public DateTime? Date => TemperatureCheckOverview.Date?.Date;
        /// <summary>
        /// InvariantCulture gives an English three-letter day name, then day and month, whatever
        /// the device language.
        /// </summary>
        public string FormattedDate => Date?.ToString("ddd dd/MM", CultureInfo.InvariantCulture);

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                OnPropertyChanged(nameof(LabelTextColor));
                OnPropertyChanged(nameof(LabelFontSize));
                OnPropertyChanged(nameof(LabelFontAttributes));
            }
        }

        public Color LabelTextColor => IsSelected ? HorseAppPurple : HorseAppTextColorGrey;
        /// <summary>
        /// The selected day is drawn at 17 and the others at 14.
        /// </summary>
        public double LabelFontSize => IsSelected ? 17 : 14;
        public FontAttributes LabelFontAttributes => IsSelected ? FontAttributes.Bold : FontAttributes.None;
    }
}
