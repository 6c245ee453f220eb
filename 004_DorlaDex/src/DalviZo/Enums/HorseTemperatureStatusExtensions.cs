/*
 * Turns the horse temperature status string into an enum, and the enum into a colour and a display
 * text. Parsing is an exact match on four strings; anything else, null included, gives Unknown.
 * The text for NotComplete also reads the horse's measurement counts, so that method needs the
 * Horse as well as the status.
 */
using System;
using ObdeTix;
using ObdeTix.Extensions;
using DorlaDex;
using Xamarin.Forms;

namespace DalviZo.Enums
{
    public static class HorseTemperatureStatusExtensions
    {
        public static HorseTemperatureStatus GetHorseTemperatureStatus(this String status)
        {
            switch (status)
            {
                case "horse_temp_ok":
                    return HorseTemperatureStatus.Ok;
                case "horse_temp_not_complete":
                    return HorseTemperatureStatus.NotComplete;
                case "horse_temp_high_temp":
                    return HorseTemperatureStatus.HighTemp;
                case "horse_temp_not_found":
                    return HorseTemperatureStatus.NotFound;
                default:
                    return HorseTemperatureStatus.Unknown;
            }
        }

        /// <summary>
        /// NotComplete and HighTemp share orange, so the colour alone does not tell them apart; the
        /// text does.
        /// </summary>
        public static Color GetHorseTemperatureStatusColor(this HorseTemperatureStatus status)
        {
            switch (status)
            {
                case HorseTemperatureStatus.Ok:
                    return CustomColors.HorseAppGreen;
                case HorseTemperatureStatus.NotComplete:
                    return CustomColors.HorseAppOrange;
                case HorseTemperatureStatus.HighTemp:
                    return CustomColors.HorseAppOrange;
                case HorseTemperatureStatus.NotFound:
                    return CustomColors.HorseAppRed;
                default:
                    return Color.Gray;
            }
        }

        /// <summary>
        /// horse is read only in the NotComplete case, and there it must not be null; every other
        /// status ignores it.
        /// </summary>
        public static String GetHorseTemperatureStatusTranslation(this HorseTemperatureStatus status, Horse horse)
        {
            switch (status)
            {
                case HorseTemperatureStatus.Ok:
                    return "ok".t();
                case HorseTemperatureStatus.NotComplete:
                    // Both counts are needed. With current 3 and expected 4 the result is the
                    // not_complete text followed by " 3/4"; if either count is null, only the text
                    // is returned.
                    if (horse.TemperatureCurrentCount.HasValue && horse.TemperatureExpectedCount.HasValue)
                    {
                        return $"{"not_complete".t()} {horse.TemperatureCurrentCount}/{horse.TemperatureExpectedCount}";
                    }
                    else
                    {
                        return "not_complete".t();
                    }
                case HorseTemperatureStatus.HighTemp:
                    return "high_temperature".t();
                case HorseTemperatureStatus.NotFound:
                    return "measurement_not_found".t();
                // Unknown and the default case give the same text.
                case HorseTemperatureStatus.Unknown:
                    return "unknown".t();
                default:
                    return "unknown".t();
            }
        }
    }
}
