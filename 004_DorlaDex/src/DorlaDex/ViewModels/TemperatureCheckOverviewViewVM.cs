/*
 * Every property is computed from the wrapped overview each time it is read, and none can be set,
 * so showing new figures takes a new instance. A count the server leaves null reads as 0 in both
 * the texts and the colours.
 */
using System;
using System.Globalization;
using ObdeTix.Extensions;
using DalviZo.RENDARIO;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    /// <summary>
    /// One day of a show's temperature-check overview: the AM and PM counts of recorded, missing
    /// and high temperatures, and the horses checked out. Today is shown in purple and days still
    /// to come in grey.
    /// </summary>
    public class TemperatureCheckOverviewViewVM : BaseViewModel
    {
        /// <summary>
        /// Every property reads the overview, so it must not be null.
        /// </summary>
        public TemperatureCheckOverviewViewVM(TemperatureCheckOverview temperatureCheckOverview)
        {
            TemperatureCheckOverview = temperatureCheckOverview;
        }

        public TemperatureCheckOverview TemperatureCheckOverview { get; }

        /// <summary>
        /// The day as the server sent it; a day without a date counts as DateTime.MinValue.
        /// </summary>
        public DateTime Date => TemperatureCheckOverview.Date ?? DateTime.MinValue;

        /// <summary>
        /// The invariant culture gives the English day name, e.g. "Monday", whatever the device
        /// language.
        /// </summary>
        public string DayLabelText => Date.ToString("dddd", CultureInfo.InvariantCulture);
        public string DateLabelText => Date.ToFormattedDate();
        public Color DayLabelTextColor => DateColor;
        public Color DateLabelTextColor => DateColor;

        public string TemperaturesRecordedLabelText => "recorded".t();
        public string TemperaturesMissingLabelText => "missing".t();
        public string HighTemperaturesLabelText => "high".t();
        /// <summary>
        /// The AM and PM high counts are summed, so 0 in the morning and 2 in the afternoon still
        /// turns the label red.
        /// </summary>
        public Color HighTemperaturesLabelTextColor => HasHighTemperatures ? HorseAppRed : HorseAppTextColor;
        /// <summary>
        /// The translated label, a colon, then the count, with a null count shown as 0.
        /// </summary>
        public string HorsesCheckedOutLabelText => $"{"checked_out_horses".t()}: {TemperatureCheckOverview.CheckedOut ?? 0}";

        public string NumberOfTemperaturesRecordedAMLabelText => Count(TemperatureCheckOverview.AmRecorded);
        public string NumberOfTemperaturesMissingAMLabelText => Count(TemperatureCheckOverview.AmMissing);
        public string NumberOfHighTemperaturesAMLabelText => Count(TemperatureCheckOverview.AmHigh);
        public string NumberOfTemperaturesRecordedPMLabelText => Count(TemperatureCheckOverview.PmRecorded);
        public string NumberOfTemperaturesMissingPMLabelText => Count(TemperatureCheckOverview.PmMissing);
        public string NumberOfHighTemperaturesPMLabelText => Count(TemperatureCheckOverview.PmHigh);

        /// <summary>
        /// Recorded counts never take a warning colour, whatever their value.
        /// </summary>
        public Color NumberOfTemperaturesRecordedAMLabelTextColor => HorseAppTextColor;
        public Color NumberOfTemperaturesMissingAMLabelTextColor => CountColor(TemperatureCheckOverview.AmMissing, HorseAppOrange);
        public Color NumberOfTemperaturesMissingPMLabelTextColor => CountColor(TemperatureCheckOverview.PmMissing, HorseAppOrange);
        public Color NumberOfHighTemperaturesAMLabelTextColor => CountColor(TemperatureCheckOverview.AmHigh, HorseAppRed);
        public Color NumberOfHighTemperaturesPMLabelTextColor => CountColor(TemperatureCheckOverview.PmHigh, HorseAppRed);

        bool HasHighTemperatures => (TemperatureCheckOverview.AmHigh ?? 0) + (TemperatureCheckOverview.PmHigh ?? 0) > 0;

        Color DateColor
        {
            get
            {
                // Only calendar days are compared, in the device's local clock; the time of day in
                // Date plays no part.
                if (Date.Date == DateTime.Now.Date)
                    return HorseAppPurple;

                // Past days, and a day without a date (DateTime.MinValue), keep the normal text
                // colour.
                return Date.Date > DateTime.Now.Date ? HorseAppTextColorGrey : HorseAppTextColor;
            }
        }

        static string Count(int? count) => (count ?? 0).ToString();

        /// <summary>
        /// A count above zero takes the warning colour.
        /// </summary>
        Color CountColor(int? count, Color warningColor) => (count ?? 0) > 0 ? warningColor : HorseAppTextColor;
    }
}
