/*
 * Formats dates for display with a fixed pattern per DateTimeFormatStyleEnum value; the nullable
 * overload handles the missing case and forwards to the non-nullable one, which looks the pattern
 * up.
 */
using System;

namespace DalviZo
{
    public static class DateTimeFormatExtensions
    {
        #region Nullable DateTime

        public static string Formatted(this DateTime? dateTime, DateTimeFormatStyleEnum formatStyle = DateTimeFormatStyleEnum.DefaultDateOnly, string resultIfNull = "")
        {
            // A missing value returns resultIfNull, which is an empty string unless the caller
            // passes another.
            if (!dateTime.HasValue)
                return resultIfNull;

            return Formatted(dateTime.Value, formatStyle);
        }

        #endregion Nullable DateTime


        public static string Formatted(this DateTime dateTime, DateTimeFormatStyleEnum formatStyle = DateTimeFormatStyleEnum.DefaultDateOnly)
        {
            string format = FormatFromStyle(formatStyle);
            // The pattern is applied in the current culture, where / and : become that culture's
            // date and time separators; a null pattern from an unmatched style falls back to the
            // general format.
            return dateTime.ToString(format);
        }

        private static string FormatFromStyle(DateTimeFormatStyleEnum style)
        {
            switch (style)
            {
                case DateTimeFormatStyleEnum.DefaultDateOnly: return "dd/MM/yyyy";
                // HH is a 24-hour clock, so 14:56 and 02:56 print differently.
                case DateTimeFormatStyleEnum.DefaultDateAndTime: return "dd/MM/yyyy - HH:mm:ss"; //e.g: 17/09/2019 - 02:56:15
                // The UTC suffix is literal text only; the value is not converted, so callers pass
                // a value already in UTC for the label to hold.
                case DateTimeFormatStyleEnum.DateAndTimeUTC: return "dd/MM/yyyy - HH:mm:ss UTC"; //e.g: 17/09/2019 - 02:56:15
                default: return null;
            }
        }
    }
}
