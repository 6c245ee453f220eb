using System;
using DalviZo;
using ObdeTix.Extensions;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    /// <summary>
    /// One temperature, kept in Celsius and shown in the unit the user chose, as an integer part
    /// and a tenths digit that the +/- buttons change within the limits of the parameters.
    /// </summary>
    public class TemperatureVM : BaseViewModel
    {
        readonly TemperatureParams _tempParams;
        double _tempInCelsius;

        public TemperatureVM(TemperatureParams tempParams, double tempInCelsius, bool showTempInCelsius, bool isReadOnly = false)
        {
            _tempParams = tempParams;
            _tempInCelsius = tempInCelsius;
            ShowTempInCelsius = showTempInCelsius;
            IsReadOnly = isReadOnly;

            IncreaseIntegerCommand = new Command(() => AddTenths(10));
            DecreaseIntegerCommand = new Command(() => AddTenths(-10));
            IncreaseDecimalCommand = new Command(() => AddTenths(1));
            DecreaseDecimalCommand = new Command(() => AddTenths(-1));
        }

        public bool IsReadOnly { get; }
        public bool IsNotReadOnly => !IsReadOnly;

        /// <summary>
        /// Only the display unit; the value itself stays in Celsius. Call RefreshTempAfterUnitChange
        /// after setting it.
        /// </summary>
        public bool ShowTempInCelsius { get; set; }

        /// <summary>
        /// The value sent to the server, always in Celsius.
        /// </summary>
        public double TempInCelsius => _tempInCelsius;

        public string DisplayedTempInteger => (DisplayedTempInTenths / 10).ToString();
        public string DisplayedTempDecimal => (DisplayedTempInTenths % 10).ToString();
        public string DisplayedTempWithUnit => $"{DisplayedTempInTenths / 10d:0.0} {(ShowTempInCelsius ? "°C" : "°F")}";

        /// <summary>
        /// Red strictly above the danger limit, green otherwise, as on the temperature calendar.
        /// </summary>
        public Color StatusColor => _tempInCelsius > _tempParams.TempDangerCelcius ? CustomColors.HorseAppRed : CustomColors.HorseAppGreen;
        public Color TempColor => StatusColor;

        public Command IncreaseIntegerCommand { get; }
        public Command DecreaseIntegerCommand { get; }
        public Command IncreaseDecimalCommand { get; }
        public Command DecreaseDecimalCommand { get; }

        /// <summary>
        /// The shown value rounded to a tenth of a degree, in the shown unit.
        /// </summary>
        int DisplayedTempInTenths => (int)Math.Round((ShowTempInCelsius ? _tempInCelsius : _tempInCelsius.ToFahrenheit()) * 10);

        public void RefreshTempAfterUnitChange()
        {
            OnPropertyChanged(nameof(DisplayedTempInteger));
            OnPropertyChanged(nameof(DisplayedTempDecimal));
            OnPropertyChanged(nameof(DisplayedTempWithUnit));
        }

        /// <summary>
        /// Steps the shown value and keeps it between the minimum and maximum of the shown unit.
        /// </summary>
        void AddTenths(int tenths)
        {
            if (IsReadOnly)
                return;

            var min = (int)Math.Round((ShowTempInCelsius ? _tempParams.TempMinCelcius : _tempParams.TempMinFahrenheit) * 10);
            var max = (int)Math.Round((ShowTempInCelsius ? _tempParams.TempMaxCelcius : _tempParams.TempMaxFahrenheit) * 10);
            var displayed = Math.Min(max, Math.Max(min, DisplayedTempInTenths + tenths)) / 10d;

            _tempInCelsius = ShowTempInCelsius ? displayed : displayed.ToCelcius();

            RefreshTempAfterUnitChange();
            OnPropertyChanged(nameof(TempInCelsius));
            OnPropertyChanged(nameof(StatusColor));
            OnPropertyChanged(nameof(TempColor));
        }
    }
}
