/*
 * Loads a horse's temperature history and feeds it to two child view models, a detailed list and a
 * calendar, each with its own loading state. RefreshPageAsync fetches the temperature parameters
 * and the history and sorts entries newest first. It creates the child view models on the first
 * successful run and reuses them afterwards, refreshes both concurrently, then scrolls the list to
 * the calendar's current date. The detailed view model receives RefreshPageAsync itself as its
 * reload callback. It also receives callbacks that set the calendar date and that forward popups
 * to the ShowPopup and ClosePopup delegates the owner assigns.
 */
using ObdeTix;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Interfaces;
using DorlaDex.Popups.HorseHealth;
using DorlaDex.ViewModels.HorseHealth;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class HorseHealthTemperatureVM : BaseViewModel
    {
        private Xamarin.CommunityToolkit.UI.Views.LayoutState _calendarViewState;
        private Xamarin.CommunityToolkit.UI.Views.LayoutState _detailedViewState;

        private HorseHealthTemperatureDetailedVM _horseHealthTemperatureDetailedVM;
        private HorseHealthTemperatureCalendarVM _horseHealthTemperatureCalendarVM;

        private List<HorseTemperature> _temperatures = new List<HorseTemperature>();

        /// <summary>
        /// Assigned by the owner. While it is null, popup requests from the detailed list do
        /// nothing.
        /// </summary>
        public Action<Rg.Plugins.Popup.Pages.PopupPage> ShowPopup;
        public Action ClosePopup;

        public LayoutState CalendarViewState
        {
            get => _calendarViewState;
            set => SetProperty(ref _calendarViewState, value);
        }

        public LayoutState DetailedViewState
        {
            get => _detailedViewState;
            set => SetProperty(ref _detailedViewState, value);
        }

        public HorseHealthTemperatureDetailedVM HorseHealthTemperatureDetailedVM
        {
            get => _horseHealthTemperatureDetailedVM;
            set => SetProperty(ref _horseHealthTemperatureDetailedVM, value);
        }

        public HorseHealthTemperatureCalendarVM HorseHealthTemperatureCalendarVM
        {
            get => _horseHealthTemperatureCalendarVM;
            set => SetProperty(ref _horseHealthTemperatureCalendarVM, value);
        }

        private readonly Horse _horse;
        private readonly bool _readOnly;

        public HorseHealthTemperatureVM(Horse horse, bool readOnly = false)
        {
            _horse = horse;
            _readOnly = readOnly;
        }

        /// <summary>
        /// Resolved through DependencyService on every access rather than stored.
        /// </summary>
        ITemperatureService _temperatureService => DependencyService.Get<ITemperatureService>();

        public async override Task RefreshPageAsync()
        {
            DetailedViewState = LayoutState.Loading;
            CalendarViewState = LayoutState.Loading;

            var tempParams = await _temperatureService.GetTempetureParamsWithCache();

            var getHorseTemperaturesResult = await API.Instance.GetHorseTemperatures(_horse.HorseUid);

            if (getHorseTemperaturesResult.Success)
            {
                // Sorted newest first. Both child view models receive this same list instance.
                _temperatures = getHorseTemperaturesResult.Result.OrderByDescending(x => x.Date).ToList();
            }
            else
            {
                // On failure the history is cleared, both loading indicators are turned off and
                // the API message is shown. The existing child view models keep their previous
                // data.
                _temperatures = new List<HorseTemperature>();
                DetailedViewState = LayoutState.None;
                CalendarViewState = LayoutState.None;
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage.DisplayAlert(
                        null,
                        getHorseTemperaturesResult.Message,
                        "ok".t());
                });
                return;
            }

            HorseHealthTemperatureDetailedVM detailedVM = null;

            if (HorseHealthTemperatureDetailedVM == null)
            {
                detailedVM = new HorseHealthTemperatureDetailedVM(_horse, tempParams, RefreshPageAsync, (x) =>
                {
                    // The property is read when the callback runs, not when the callback is
                    // created. It therefore targets whichever calendar is assigned at that moment,
                    // and on the first run that assignment happens only after both refreshes
                    // finish.
                    HorseHealthTemperatureCalendarVM.CurrentDate = x;
                }, popupPage =>
                {
                    ShowPopup?.Invoke(popupPage);
                }, () => {
                    ClosePopup?.Invoke();
                },
                _readOnly);
            }
            else
            {
                detailedVM = HorseHealthTemperatureDetailedVM;
            }

            detailedVM.HorseTemperaturesFromApi = _temperatures;

            HorseHealthTemperatureCalendarVM calendarVM = null;

            if (HorseHealthTemperatureCalendarVM == null)
            {
                // The calendar starts on the date the detailed list has chosen.
                calendarVM = new HorseHealthTemperatureCalendarVM(tempParams, detailedVM.DateChosen);
            }
            else
            {
                calendarVM = HorseHealthTemperatureCalendarVM;
            }

            calendarVM.HorseTemperaturesFromApi = _temperatures;

            var detailedVMTask = detailedVM.RefreshPageAsync();
            var calendarVMTask = calendarVM.RefreshPageAsync();

            // Both children are assigned to the bindable properties only after both refreshes
            // complete. As a result, on the first run the view never receives a half-loaded pair.
            await Task.WhenAll(detailedVMTask, calendarVMTask);

            HorseHealthTemperatureDetailedVM = detailedVM;
            HorseHealthTemperatureCalendarVM = calendarVM;

            DetailedViewState = LayoutState.None;
            CalendarViewState = LayoutState.None;

            Device.BeginInvokeOnMainThread(() =>
            {
                // Posted to the main thread after the new view models are assigned. The
                // null-conditional calls skip the scroll when the list or its command is absent.
                HorseHealthTemperatureDetailedVM?.ScrollToDate?.Execute(HorseHealthTemperatureCalendarVM.CurrentDate);
            });
        }
    }
}
