/*
 * Loads a show's temperature-check overviews, sorts them newest date first and exposes them as
 * bindable row view models, along with label texts for the AM/PM counts and the day and date.
 * RefreshPageAsync fetches the data, keeps the sorted raw list in _temperatureCheckOverviews,
 * builds the rows and fills the details text from the newest entry. From there the user can
 * navigate two ways: the details view's button runs ShowFullHorseScannedList, and a row tap runs
 * OnListViewItemTapped. Both build a page view model, refresh it behind a loader and then push its
 * page. Both read the list filled by RefreshPageAsync, so they expect a refresh to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ObdeTix.Extensions;
using DalviZo.Enums;
using DorlaDex.Pages;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class TemperatureCheckOverviewVM : BaseViewModel
    {
        public string TemperaturesRecordedLabelText => "recorded".t();

        public string TemperaturesMissingLabelText => "missing".t();

        public string HighTemperaturesLabelText => "high".t();

        public string HorsesCheckedOutLabelText => "recorded".t();

        public ShowWithDetailsViewVM ShowWithDetailsViewVM
        {
            get { return _showWithDetailsViewVM; }
            set { SetProperty(ref _showWithDetailsViewVM, value); }
        }

        public List<TemperatureCheckOverviewViewVM> TemperatureCheckOverviewList
        {
            get { return _temperatureCheckOverviewList; }
            set { SetProperty(ref _temperatureCheckOverviewList, value); }
        }

        public string DayLabelText
        {
            get { return _dayLabelText; }
            set { SetProperty(ref _dayLabelText, value); }
        }

        public Color DayLabelTextColor
        {
            get { return _dayLabelTextColor; }
            set { SetProperty(ref _dayLabelTextColor, value); }
        }

        public string DateLabelText
        {
            get { return _dateLabelText; }
            set { SetProperty(ref _dateLabelText, value); }
        }

        public Color DateLabelTextColor
        {
            get { return _dateLabelTextColor; }
            set { SetProperty(ref _dateLabelTextColor, value); }
        }

        /// <summary>
        /// Stays null unless something assigns it. RefreshPageAsync invokes it with a null
        /// parameter after a non-empty load, and the null-conditional call skips it when it is
        /// unset.
        /// </summary>
        public ICommand ScrollToToday { get; set; }

        public string NumberOfTemperaturesRecordedAMLabelText
        {
            get { return _numberOfTemperaturesRecordedAMLabelText; }
            set { SetProperty(ref _numberOfTemperaturesRecordedAMLabelText, value); }
        }

        public string NumberOfTemperaturesMissingAMLabelText
        {
            get { return _numberOfTemperaturesMissingAMLabelText; }
            set { SetProperty(ref _numberOfTemperaturesMissingAMLabelText, value); }
        }

        public string NumberOfHighTemperaturesAMLabelText
        {
            get { return _numberOfHighTemperaturesAMLabelText; }
            set { SetProperty(ref _numberOfHighTemperaturesAMLabelText, value); }
        }

        public string NumberOfTemperaturesRecordedPMLabelText
        {
            get { return _numberOfTemperaturesRecordedPMLabelText; }
            set { SetProperty(ref _numberOfTemperaturesRecordedPMLabelText, value); }
        }

        public string NumberOfTemperaturesMissingPMLabelText
        {
            get { return _numberOfTemperaturesMissingPMLabelText; }
            set { SetProperty(ref _numberOfTemperaturesMissingPMLabelText, value); }
        }

        public string NumberOfHighTemperaturesPMLabelText
        {
            get { return _numberOfHighTemperaturesPMLabelText; }
            set { SetProperty(ref _numberOfHighTemperaturesPMLabelText, value); }
        }

        private ShowViewModel _baseShow;

        private ShowWithDetailsViewVM _showWithDetailsViewVM = new ShowWithDetailsViewVM();

        private List<TemperatureCheckOverviewViewVM> _temperatureCheckOverviewList = new List<TemperatureCheckOverviewViewVM>();

        private string _dayLabelText;

        private Color _dayLabelTextColor;

        private string _dateLabelText;

        private Color _dateLabelTextColor;

        private string _numberOfTemperaturesRecordedAMLabelText;

        private string _numberOfTemperaturesMissingAMLabelText;

        private string _numberOfHighTemperaturesAMLabelText;

        private string _numberOfTemperaturesRecordedPMLabelText;

        private string _numberOfTemperaturesMissingPMLabelText;

        private string _numberOfHighTemperaturesPMLabelText;

        /// <summary>
        /// Holds the raw entries in newest-first order. It is null until the first successful
        /// non-empty refresh, and failed or empty refreshes leave it unchanged. It is passed whole
        /// to the daily view page model.
        /// </summary>
        private List<DalviZo.RENDARIO.TemperatureCheckOverview> _temperatureCheckOverviews;

        /// <summary>
        /// Wires the details view's button to ShowFullHorseScannedList and gives it the show. This
        /// works here because the field initializer already created _showWithDetailsViewVM.
        /// </summary>
        public TemperatureCheckOverviewVM(ShowViewModel baseShow)
        {
            _baseShow = baseShow;
            ShowWithDetailsViewVM.ViewButtonClickedAction = ShowFullHorseScannedList;
            ShowWithDetailsViewVM.Show = _baseShow;
        }

        public override async Task RefreshPageAsync()
        {
            var temperatureCheckOverviewsTaskResult = await _temperatureCheckService.GetTemperatureCheckOverviews(_baseShow.ShowUid);

            if (temperatureCheckOverviewsTaskResult.Success)
            {
                // A null result and an empty result both fall to the else branch, which clears the
                // rows.
                if (temperatureCheckOverviewsTaskResult.Result?.Any() == true)
                {
                    // Sorts newest first, so dates of the 3rd, 5th and 4th become 5th, 4th, 3rd,
                    // and First() below and FirstOrDefault() in the navigation methods pick the
                    // newest day.
                    _temperatureCheckOverviews = temperatureCheckOverviewsTaskResult.Result
                        .OrderByDescending(x => x.Date)
                        .ToList();

                    TemperatureCheckOverviewList = _temperatureCheckOverviews
                        .Select(temperature => new TemperatureCheckOverviewViewVM(temperature))
                        .ToList();

                    // First() cannot throw here because the result was checked to be non-empty.
                    ShowWithDetailsViewVM.ShowDetailsLabelText = _temperatureCheckService.GetShowDetailsText(_temperatureCheckOverviews.First());

                    // Runs after the rows are assigned, so the view already has items to scroll
                    // to.
                    ScrollToToday?.Execute(null);
                }
                else
                {
                    TemperatureCheckOverviewList = new List<TemperatureCheckOverviewViewVM>();
                }
            }
            else
            {
                // On failure the rows are cleared and the service message is shown on the main
                // thread in an alert with no title. The alert is not awaited.
                TemperatureCheckOverviewList = new List<TemperatureCheckOverviewViewVM>();

                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage.DisplayAlert(null, temperatureCheckOverviewsTaskResult.Message, "ok".t());
                });
            }
        }

        /// <summary>
        /// The method is async void because it is invoked as a plain action. It passes the newest
        /// row, or null when the list is empty. The page is built and pushed only after the view
        /// model's refresh completes and the loader is hidden.
        /// </summary>
        public async void ShowFullHorseScannedList()
        {
            ShowLoaderOnMainThread();
            var temperatureCheckScannedHorsesPageVM = new TemperatureCheckScannedHorsesPageVM(
                _baseShow.Show,
                TemperatureCheckOverviewList.FirstOrDefault());
            await temperatureCheckScannedHorsesPageVM.RefreshPageAsync();
            HideLoaderOnMainThread();

            await Device.InvokeOnMainThreadAsync(() =>
            {
                var temperatureCheckScannedHorsesPage = new TemperatureCheckScannedHorsesPage(temperatureCheckScannedHorsesPageVM);
                _nativeNavigationService.PushPage(
                    temperatureCheckScannedHorsesPage,
                    "temperature_check".t(),
                    "scanned_horses".t());
            });
        }

        /// <summary>
        /// Taps on anything other than a row view model are ignored. The daily view receives the
        /// newest row, the full sorted list and the tapped entry, with the All filter preselected,
        /// and is refreshed before its page is pushed.
        /// </summary>
        public async void OnListViewItemTapped(object tappedItem)
        {
            if (tappedItem is TemperatureCheckOverviewViewVM temperatureCheckOverview)
            {
                _nativeFeaturesService.ShowLoaderOnMainThread();
                var temperatureCheckDailyViewPageVM = new TemperatureCheckDailyViewPageVM(
                    _baseShow.Show,
                    TemperatureCheckOverviewList.FirstOrDefault(),
                    _temperatureCheckOverviews,
                    temperatureCheckOverview.TemperatureCheckOverview,
                    TemperatureCheckDailyFilter.All);
                await temperatureCheckDailyViewPageVM.RefreshPageAsync();
                _nativeFeaturesService.HideLoaderOnMainThread();

                _nativeNavigationService.PushPage(
                    new TemperatureCheckDailyViewPage(temperatureCheckDailyViewPageVM),
                    "temperature_check".t(),
                    "daily_view".t());
            }
        }
    }
}
