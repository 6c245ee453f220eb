/*
 * Builds the list of daily temperature statements for one horse and sends new or changed half-day
 * readings to the API. RefreshPageAsync reads the Celsius preference and the local timezone, then
 * CreateStatementsAsync walks back one day at a time from today's noon, pairing each day with a
 * reading from HorseTemperaturesFromApi or with an empty one. Each statement receives SubmitAsync
 * and UpdateAsync as callbacks. So a half-day entry either posts a new reading or patches a stored
 * one, then calls the parent page's refresh. HorseTemperaturesFromApi is read when statements are
 * built, so it has to be set before a refresh for stored readings to appear.
 */
using ObdeTix.Extensions;
using DalviZo;
using static DalviZo.Config;
using DalviZo.Interfaces;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class HorseHealthTemperatureDetailedVM : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Passed to each statement when the list is built, so a new value only shows once
        /// CreateStatementsAsync runs again, as OnShowTempInCelsiusSwitchToggled makes it do.
        /// </summary>
        public bool ShowTempInCelsius { get; set; }

        TimezoneVM _currentTimezone;
        public TimezoneVM CurrentTimezone
        {
            get => _currentTimezone;
            set => SetProperty(ref _currentTimezone, value);
        }

        List<TemperatureStatementVM> _statements;
        public List<TemperatureStatementVM> Statements
        {
            get => _statements;
            set => SetProperty(ref _statements, value);
        }

        /// <summary>
        /// Readings matched by date in CreateStatementsAsync; null or an empty list gives a list of
        /// blank days.
        /// </summary>
        public List<HorseTemperature> HorseTemperaturesFromApi;

        #endregion

        #region Navigation

        /// <summary>
        /// Set from outside; DateChosen forwards to it and does nothing while it is null.
        /// </summary>
        public ICommand ScrollToDate { get; set; }

        /// <summary>
        /// A new Command is created on each read; the chosen date is passed on to ScrollToDate
        /// unchanged.
        /// </summary>
        public ICommand DateChosen => new Command((chosenDate) => ScrollToDate?.Execute(chosenDate));

        #endregion


        private readonly Horse _horse;
        private readonly bool _readOnly;
        private readonly Func<Task> _refreshParentPage;
        private readonly TemperatureParams _tempParams;
        /// <summary>
        /// Called with the reading's date before each submit or update, and also handed to every
        /// statement.
        /// </summary>
        private Action<DateTime> _updateTheCurrentDate;
        private Action<PopupPage> _showPopup;
        private Action _closePopup;



        /// <summary>
        /// Resolved from DependencyService on every access rather than kept in a field.
        /// </summary>
        ITemperatureService _temperatureService => DependencyService.Get<ITemperatureService>();



        public HorseHealthTemperatureDetailedVM(Horse horse, TemperatureParams tempParams, Func<Task> refreshParentPage, Action<DateTime> updateTheCurrentDate, Action<PopupPage> showPopup, Action closePopup, bool readOnly = false)
        {
            _horse = horse;
            _readOnly = readOnly;
            _tempParams = tempParams;
            _refreshParentPage = refreshParentPage;
            _updateTheCurrentDate = updateTheCurrentDate;
            _showPopup = showPopup;
            _closePopup = closePopup;
        }

        /// <summary>
        /// The unit preference is loaded first because CreateStatementsAsync passes it to every
        /// statement it builds.
        /// </summary>
        public override async Task RefreshPageAsync()
        {
            ShowTempInCelsius = await _temperatureService.GetShowTempInCelsius();
            CurrentTimezone = new TimezoneVM(TimeZoneInfo.Local);
            await CreateStatementsAsync();
        }

        #region Events
        /// <summary>
        /// Stores the switch value first, then reloads with the loader so the statements are
        /// rebuilt in the new unit; being async void, any exception is not returned to the caller.
        /// </summary>
        public async void OnShowTempInCelsiusSwitchToggled()
        {
            await _temperatureService.SetShowTempInCelsius(ShowTempInCelsius);
            await RefreshPageShowingLoaderAsync();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds the statements on a worker thread and assigns Statements on the main thread, so
        /// the returned task can finish before that assignment runs. Day i is today minus i days at
        /// 12:00 local time; with NbDaysToDisplay 7 the list runs from today back six days, newest
        /// first.
        /// </summary>
        private Task CreateStatementsAsync()
        {
            return Task.Run(() =>
            {
                var nbDisplay = TemperatureAppConfig.NbDaysToDisplay;
                var nbAllowSubmit = TemperatureAppConfig.NbDaysAllowSubmit;
                // Is a horse Backdated ? If yes, will override NbDaysAllowSubmit TemperatureAppConfig
                if (_horse.AllowTemperatureBackdatingDate.HasValue && _horse.AllowTemperatureBackdatingDate.Value >= DateTime.UtcNow)
                {
                    // Used only while AllowTemperatureBackdatingDate is still ahead of the current
                    // UTC time; a past or missing date keeps NbDaysAllowSubmit.
                    nbAllowSubmit = TemperatureAppConfig.NbDaysHorseBackdatingAllowSubmit;
                }

                // We set now in current mid day to begin
                var date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0);

                // Create statements
                var count = 1;
                List<TemperatureStatementVM> statementsList = new List<TemperatureStatementVM>();


                // use the IANA timezone identifier when an IANA mapping is available between platforms
                // or the Windows timezone identifier otherwise
                var currentTimezoneId = TimeZoneInfo.Local.Id;


                // If no temperature given we fill the statements with empty temps
                if (HorseTemperaturesFromApi == null || HorseTemperaturesFromApi.Count == 0)
                {
                    var refDate = date;

                    // count starts at 1, so the flag passed in second position is true from day
                    // nbAllowSubmit+1 on, or whenever the view is read-only. With nbAllowSubmit 3,
                    // today and the two days before get false, and older days get true.
                    for (int i = 0; i < nbDisplay; i++)
                    {
                        statementsList.Add(new TemperatureStatementVM(ShowTempInCelsius, count > nbAllowSubmit || _readOnly, _tempParams, new HorseTemperature { Date = refDate }, _horse.HorseUid,
                                                                      _updateTheCurrentDate,
                                                                      SubmitAsync, UpdateAsync, _showPopup, _closePopup, currentTimezoneId));
                        count++;
                        refDate = refDate.AddDays(-1);
                    }
                }
                // else we use the temperature given
                else
                {
                    var refDate = date;

                    for (int i = 0; i < nbDisplay; i++)
                    {
                        // We check if we have a temperature for this date
                        var tempFoundForDate = HorseTemperaturesFromApi.Where(x => x.Date == refDate).FirstOrDefault();
                        // DateTime equality compares ticks only, so an API reading matches only if
                        // its Date is exactly 12:00 on that day. The first such reading is used
                        // and any others for the same day are ignored.
                        if (tempFoundForDate != null)
                        {
                            statementsList.Add(new TemperatureStatementVM(ShowTempInCelsius, count > nbAllowSubmit || _readOnly, _tempParams, tempFoundForDate, _horse.HorseUid,
                                                                          _updateTheCurrentDate,
                                                                          SubmitAsync, UpdateAsync, _showPopup, _closePopup, currentTimezoneId));
                        }
                        // Otherwise we create a new temperature
                        else
                        {
                            // A day with no matching reading gets a blank HorseTemperature
                            // carrying only the date, as in the empty-list branch.
                            statementsList.Add(new TemperatureStatementVM(ShowTempInCelsius, count > nbAllowSubmit || _readOnly, _tempParams, new HorseTemperature { Date = refDate }, _horse.HorseUid,
                                                                          _updateTheCurrentDate,
                                                                          SubmitAsync, UpdateAsync, _showPopup, _closePopup, currentTimezoneId));
                        }
                        count++;
                        // Stepping back whole days keeps every date at 12:00, the value readings
                        // are compared against.
                        refDate = refDate.AddDays(-1);
                    }
                }

                // Statements is replaced in a single assignment on the main thread, since the list
                // was built on a worker thread.
                Device.BeginInvokeOnMainThread(() => { Statements = statementsList; });
            });
        }


        #region POST / UPDATE Temperature

        /// <summary>
        /// Handed to each statement as its submit callback. It builds a POST payload for the
        /// statement's date, with the half-day reading put in the AM slot, the PM slot or both, as
        /// IsAM and IsPM say. The value sent is always TempInCelsius, whatever unit is shown. On
        /// success the parent page refreshes before the loader is hidden; on failure the loader is
        /// hidden and the API message is shown.
        /// </summary>
        async Task SubmitAsync(HorseHealthTemperatureHalfDayVM vm)
        {
            _updateTheCurrentDate?.Invoke(vm.Date);
            ShowLoaderOnMainThread();

            var payload = new DalviZo.Payloads.PostHorseTemperaturePayload
            {
                Date = vm.Date,
                HorseUid = vm.HorseUid,
            };

            // Local DateTime is DotNet standard : https://docs.microsoft.com/en-us/dotnet/api/system.timezoneinfo.local
            var localDateTime = DateTime.Now;
            // UTC Offset with sing
            var utcOffSetTimespan = TimeZoneInfo.Local.GetUtcOffset(localDateTime);
            // Hours and minutes are not zero-padded, e.g. +5:30 gives "5:30" and +1:00 gives
            // "1:0"; a negative offset gets its minus sign from Hours only, e.g. "-3:30".
            var utcOffset = $"{utcOffSetTimespan.Hours}:{Math.Abs(utcOffSetTimespan.Minutes)}";
            // put + if positive
            var utcOffsetWithSign = utcOffSetTimespan.Hours <= 0 ? $"{utcOffset}" : $"+{utcOffset}";
            // The platform's display text for the local zone, sent as it is.
            var displayName = TimeZoneInfo.Local.DisplayName;


            var halfDayTemp = new HorseTemperatureHalfDay
            {
                Time = vm.SelectedTimeUTC,
                Value = vm.TemperatureVM.TempInCelsius,
                LocalDateTime = localDateTime,
                LocalOffset = utcOffsetWithSign,
                LocalTimezone = displayName
            };
            // Both checks run independently; if neither flag is set, the payload carries no
            // half-day reading.
            if (vm.IsAM)
                payload.TemperatureAM = halfDayTemp;
            if (vm.IsPM)
                payload.TemperaturePM = halfDayTemp;


            var submitResult = await API.Instance.PostHorseTemperature(payload);

            if (submitResult.Success)
            {
                await _refreshParentPage();
                HideLoaderOnMainThread();
            }
            else
            {
                HideLoaderOnMainThread();
                await Application.Current.MainPage.DisplayAlert(null, submitResult.Message, StringExtensions.t("ok"));
            }
        }


        /// <summary>
        /// Same flow as SubmitAsync, but sends a PATCH keyed by the statement's StatementUid, so it
        /// applies to a reading already stored.
        /// </summary>
        async Task UpdateAsync(HorseHealthTemperatureHalfDayVM vm)
        {
            _updateTheCurrentDate?.Invoke(vm.Date);
            ShowLoaderOnMainThread();

            var payload = new DalviZo.Payloads.PatchHorseTemperaturePayload
            {
                TemperatureUid = vm.StatementUid,
                Date = vm.Date,
                HorseUid = vm.HorseUid,
            };

            // Local DateTime is DotNet standard : https://docs.microsoft.com/en-us/dotnet/api/system.timezoneinfo.local
            var localDateTime = DateTime.Now;
            // UTC Offset with sing
            var utcOffSetTimespan = TimeZoneInfo.Local.GetUtcOffset(localDateTime);
            // Same formatting as in SubmitAsync: +5:30 gives "+5:30" and +1:00 gives "+1:0" once
            // the sign is added.
            var utcOffset = $"{utcOffSetTimespan.Hours}:{Math.Abs(utcOffSetTimespan.Minutes)}";
            // put + if positive
            var utcOffsetWithSign = utcOffSetTimespan.Hours <= 0 ? $"{utcOffset}" : $"+{utcOffset}";
            var displayName = TimeZoneInfo.Local.DisplayName;

            var halfDayTemp = new HorseTemperatureHalfDay
            {
                Time = vm.SelectedTimeUTC,
                Value = vm.TemperatureVM.TempInCelsius,
                LocalDateTime = localDateTime,
                LocalOffset = utcOffsetWithSign,
                LocalTimezone = displayName
            };
            if (vm.IsAM)
                payload.TemperatureAM = halfDayTemp;
            if (vm.IsPM)
                payload.TemperaturePM = halfDayTemp;

            var patchResult = await API.Instance.PatchHorseTemperature(payload);

            if (patchResult.Success)
            {
                await _refreshParentPage();
                HideLoaderOnMainThread();
            }
            else
            {
                HideLoaderOnMainThread();
                await Application.Current.MainPage.DisplayAlert(null, patchResult.Message, StringExtensions.t("ok"));
            }
        }

        #endregion

        #endregion

    }

    /// <summary>
    /// Pairs a TimeZoneInfo with a label built from its display name and its offset at the moment
    /// of construction.
    /// </summary>
    public class TimezoneVM
    {
        public TimeZoneInfo Value { get; set; }
        public string Text { get; set; }
        public TimezoneVM(TimeZoneInfo timezone)
        {
            Value = timezone;

            // The hours, then the minutes of a half-hour zone, e.g. UTC+05:30.
            var timezoneUTCHours = timezone.GetUtcOffset(DateTime.Now).Hours;
            // A positive hour count gets a plus sign; zero gets no sign, and a negative count
            // keeps its own minus.
            var timezoneUTCString = timezoneUTCHours > 0 ? $"+{timezoneUTCHours}" : $"{timezoneUTCHours}";
            // Two-character strings get a zero after the sign: "+5" becomes "+05" and "-3" becomes
            // "-03", while "0" and "+10" stay as they are.
            timezoneUTCString = timezoneUTCString.Length == 2 ? timezoneUTCString.Insert(1, "0") : timezoneUTCString;

            // Minutes are taken as absolute and padded to two digits, so +5:30 reads "(UTC+05:30)"
            // and -3:30 reads "(UTC-03:30)"; the offset is for DateTime.Now, so it reflects
            // daylight saving at that moment.
            Text = $"{timezone.DisplayName} (UTC{timezoneUTCString}:{Math.Abs(timezone.GetUtcOffset(DateTime.Now).Minutes):00})";
        }
    }
}
