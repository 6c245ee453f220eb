using ObdeTix.Extensions;
using DalviZo.RENDARIO;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    /// <summary>
    /// One horse row of the temperature-check lists: the horse scanned at the show with its
    /// examination and checkout dates, its measurements since arrival and, on the daily view, the
    /// AM and PM temperatures of the selected day.
    /// </summary>
    public class TemperatureCheckScannedHorseVM : BaseViewModel
    {
        bool _showTempInCelsius = true;

        public TemperatureCheckScannedHorseVM(TemperatureCheckScannedHorse temperatureCheckScannedHorse, TemperatureCheckDaily temperatureCheckDaily = null)
        {
            TemperatureCheckScannedHorse = temperatureCheckScannedHorse;
            TemperatureCheckDaily = temperatureCheckDaily;
        }

        public TemperatureCheckScannedHorse TemperatureCheckScannedHorse { get; }

        /// <summary>
        /// The selected day's temperatures; null when the horse has none that day.
        /// </summary>
        public TemperatureCheckDaily TemperatureCheckDaily { get; }

        public string ExaminationDateFormatted => TemperatureCheckScannedHorse.ExaminationDate?.ToFormattedDate() ?? string.Empty;
        public string CheckoutDateFormatted => TemperatureCheckScannedHorse.CheckoutDate?.ToFormattedDate() ?? string.Empty;

        public string NumberOfMeasurementsSinceArrivalLabelText => (TemperatureCheckScannedHorse.MeasurementsSinceArrival ?? 0).ToString();

        /// <summary>
        /// The colour the server gives as hex, or the text colour when it gives none.
        /// </summary>
        public Color NumberOfMeasurementsSinceArrivalLabelTextColor =>
            string.IsNullOrWhiteSpace(TemperatureCheckScannedHorse.MeasurementsSinceArrivalColorHex)
                ? HorseAppTextColor
                : Color.FromHex(TemperatureCheckScannedHorse.MeasurementsSinceArrivalColorHex);

        /// <summary>
        /// Temperatures come in Celsius; this only chooses the unit they are shown in.
        /// </summary>
        public bool ShowTempInCelsius
        {
            get => _showTempInCelsius;
            set
            {
                SetProperty(ref _showTempInCelsius, value);
                OnPropertyChanged(nameof(TemperatureAmFormatted));
                OnPropertyChanged(nameof(TemperaturePmFormatted));
            }
        }

        public string TemperatureAmFormatted => FormatTemperature(TemperatureCheckDaily?.TemperatureAm);
        public string TemperaturePmFormatted => FormatTemperature(TemperatureCheckDaily?.TemperaturePm);

        public bool HasMissingTemperature => TemperatureCheckDaily?.TemperatureAm == null || TemperatureCheckDaily?.TemperaturePm == null;
        public bool HasHighTemperature => TemperatureCheckDaily?.TemperatureAmIsHigh == true || TemperatureCheckDaily?.TemperaturePmIsHigh == true;

        /// <summary>
        /// A missing temperature shows as "-".
        /// </summary>
        string FormatTemperature(double? temperatureInCelsius)
        {
            if (!temperatureInCelsius.HasValue)
                return "-";

            return ShowTempInCelsius
                ? $"{temperatureInCelsius.Value:0.0}"
                : $"{temperatureInCelsius.Value.ToFahrenheit():0.0}";
        }
    }
}
