/*
 * Backs one half-day (AM or PM) temperature reading of a horse for display and editing. The
 * constructor converts the reading's UTC time into the given time zone, seeds the selected time
 * from it, and builds one TemperatureVM from either the recorded value or the default Celsius
 * temperature in the parameters. It also builds a single popup view model whose two save callbacks
 * report the statement date, close the popup, then call the supplied submit or update delegate
 * with this instance. SetTemperatureCommand opens that popup only when editing is allowed and the
 * selected time lies inside the half-day's window.
 */
using ObdeTix;
using ObdeTix.Extensions;
using DalviZo;
using DorlaDex.Popups.HorseHealth;
using DorlaDex.ViewModels.HorseHealth;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class HorseHealthTemperatureHalfDayVM : BaseViewModel
    {
        /// <summary>
        /// Created once in the constructor and reused by every popup that SetTemperatureCommand
        /// opens.
        /// </summary>
        private HorseHealthTemperaturePopupVM _horseHealthTemperaturePopupVM;
        public int StatementUid { get; set; }
        public DateTime Date { get; set; }
        public int HorseUid { get; set; }
        public bool IsAM { get; set; }
        public bool IsPM { get; set; }
        public string Picture { get; set; }

        /// <summary>
        /// The constructor sets exactly one of NoValue and HasValue, depending on whether a reading
        /// was passed in.
        /// </summary>
        public bool NoValue { get; set; }
        public bool HasValue { get; set; }

        private readonly TimeZoneInfo _timeZoneInfo;
        private readonly DateTime _utcTimeFromAPI;
        /// <summary>
        /// The reading's UTC time, or the construction moment when there is no reading, converted
        /// into the horse's time zone. Unlike SelectedTime, it does not change after construction.
        /// </summary>
        private readonly DateTime _timeInTimezone;
        private readonly string _timeZoneId;

        private readonly Action<PopupPage> _showPopup;

        public string Status
        {
            get
            {
                if (!NoValue)
                {
                    // Uses the converted reading time rather than SelectedTime, then " - ", then
                    // the formatted temperature with its unit.
                    return _timeInTimezone.ToTimeOnly() + " - " + Temperature;
                }

                return "show_list_recently_selected_na".t();
            }
        }

        public string Temperature => TemperatureVM.DisplayedTempWithUnit;

        public string User { get; set; } = "user";

        public TemperatureVM TemperatureVM { get; set; }
        public TimeSpan SelectedTime { get; set; }

        /// <summary>
        /// Combines the picked time of day with the statement date, then converts that local value
        /// back to UTC using the same zone used for display.
        /// </summary>
        public DateTime SelectedTimeDate => SelectedTime.ToDateTime(Date);
        public DateTime SelectedTimeUTC => SelectedTimeDate.FromLocalizedToUtc(_timeZoneInfo);

        public Color UserColor
        {
            get
            {
                if (!NoValue)
                {
                    return CustomColors.HorseAppTextColor;
                }

                return Color.Transparent;
            }
        }

        public bool IsReadOnly { get; set; }

        public bool ShowTimePicker
        {
            get
            {
                // A read-only half-day with no reading hides the picker, since there is nothing to
                // show or set.
                return HasValue || (NoValue && !IsReadOnly);
            }
        }

        public bool EnableTimePicker
        {
            get
            {
                return !IsReadOnly;
            }
        }

        public double EditTemperatureImageWidth
        {
            get
            {
                // A width of zero collapses the edit icon in read-only mode.
                return IsReadOnly ? 0 : 24;
            }
        }

        public string TemperatureEntryPlaceholder
        {
            get
            {
                if (IsReadOnly)
                {
                    return (IsAM ? "no_am_temperature" : "no_pm_temperature").t();
                }

                return (IsAM ? "set_am_temperature_placeholder" : "set_pm_temperature_placeholder").t();
            }
        }

        public string TemperatureEntryText
        {
            get
            {
                if (HasValue)
                {
                    return Temperature;
                }

                return "";
            }
        }

        public Color TemperatureEntryTextColor
        {
            get
            {
                if (!NoValue)
                {
                    return TemperatureVM.StatusColor;
                }

                return CustomColors.HorseAppTextColorGrey;
            }
        }

        public Color StatusColor
        {
            get
            {
                if (!NoValue)
                {
                    return TemperatureVM.StatusColor;
                }

                return CustomColors.HorseAppTextColorGrey;
            }
        }

        public bool CanEditTemperatureImageIsVisible { get; set; }

        public Command SetTemperatureCommand
        {
            get
            {
                // A new Command is created on each read of this property, and every one runs the
                // same guarded popup logic.
                return new Command(ShowTheTemperaturePopup);
            }
        }

        public HorseHealthTemperatureHalfDayVM(
            HorseTemperatureHalfDay halfDay,
            TemperatureParams tempParams,
            bool showTempInCelsius,
            string picture,
            int statementUid,
            DateTime? statementDate,
            int horseUid,
            bool isAM,
            Func<HorseHealthTemperatureHalfDayVM, Task> submit,
            Func<HorseHealthTemperatureHalfDayVM, Task> update,
            Action<DateTime> updateTheCurrentDate,
            Action<PopupPage> showPopup,
            Action closePopup,
            bool isReadOnly,
            string timeZoneId
        )
        {
            _showPopup = showPopup;
            _timeZoneId = timeZoneId;

            // An unknown or invalid zone id makes the lookup throw. The device's local zone is
            // then used instead, so construction does not fail on a bad id.
            try
            {
                _timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(_timeZoneId);
            }
            catch (Exception)
            {
                _timeZoneInfo = TimeZoneInfo.Local;
            }
            
            // Without a reading, the current UTC time seeds the time picker.
            _utcTimeFromAPI = halfDay?.Time ?? DateTime.UtcNow;

            _timeInTimezone = _utcTimeFromAPI.FromUtcToLocalized(_timeZoneInfo);

            SelectedTime = _timeInTimezone.ToTimeSpan();
            Picture = picture;
            StatementUid = statementUid;
            // A missing statement date falls back to the current UTC date and time.
            Date = statementDate ?? DateTime.UtcNow;
            HorseUid = horseUid;
            IsAM = isAM;
            IsPM = !isAM;
            IsReadOnly = isReadOnly;

            if (halfDay != null)
            {
                HasValue = true;
                User = halfDay.User.DisplayName;
                TemperatureVM = new TemperatureVM(tempParams, halfDay.Value, showTempInCelsius, isReadOnly);
            }
            else
            {
                NoValue = true;

                // With no reading, the editor starts at the default Celsius temperature from the
                // parameters.
                TemperatureVM = new TemperatureVM(tempParams, tempParams.TempDefaultCelcius, showTempInCelsius, isReadOnly);
            }

            CanEditTemperatureImageIsVisible = !IsReadOnly;

            // The first delegate forwards to submit and the second to update. Both push Date to
            // updateTheCurrentDate and close the popup before saving, then pass this instance,
            // whose properties carry the statement uid, horse uid and chosen time.
            _horseHealthTemperaturePopupVM = new HorseHealthTemperaturePopupVM(TemperatureVM, HasValue, IsAM, () =>
            {
                updateTheCurrentDate?.Invoke(Date);
                closePopup?.Invoke();
                return submit?.Invoke(this);
            },
            () =>
                {
                    updateTheCurrentDate?.Invoke(Date);
                    closePopup?.Invoke();
                    return update?.Invoke(this);
                }, closePopup
            );
        }

        private void ShowTheTemperaturePopup()
        {
            if (!IsReadOnly && IsDateOk())
            {
                _showPopup?.Invoke(new HorseHealthTemperaturePopup(_horseHealthTemperaturePopupVM));
            }
        }

        /// <summary>
        /// Checks SelectedTime against the half-day's window, bounds included: 00:00 to 11:59 for
        /// AM and 12:00 to 23:59 for PM. For example, 14:30 on an AM entry queues a localized alert
        /// on the main thread and returns false, which stops the popup from opening.
        /// </summary>
        public bool IsDateOk()
        {
            if (IsAM)
            {
                if (SelectedTime < new TimeSpan(0, 0, 0) || SelectedTime > new TimeSpan(11, 59, 0))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        _nativeFeaturesService.ShowAlertView(null, "please_select_valid_am_time".t());
                    });

                    return false;
                }
            }

            if (IsPM)
            {
                if (SelectedTime < new TimeSpan(12, 0, 0) || SelectedTime > new TimeSpan(23, 59, 0))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        _nativeFeaturesService.ShowAlertView(null, "please_select_valid_pm_time".t());
                    });

                    return false;
                }
            }

            return true;
        }
    }
}
