/*
 * Formats DateTime values into fixed day-first strings and converts between times of day, dates
 * and time zones. Every formatter uses the invariant culture, so separators and English month and
 * day abbreviations stay fixed whatever the device locale.
 */
using System;
using System.Globalization;

namespace ObdeTix.Extensions
{
    public static class DateTimeExtensions
    {
        public static string ToCollapsedFormattedDate(this DateTime dateTime)
        {
            return dateTime.ToString("ddMMyyyy", CultureInfo.InvariantCulture);
        }

        public static string ToFormattedDate(this DateTime dateTime)
        {
            return dateTime.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        public static string ToFormattedDateTime(this DateTime dateTime)
        {
            return dateTime.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
        }

        public static string ToFormattedFullDateTime(this DateTime dateTime)
        {
            return dateTime.ToString("dd/MM/yyyy - HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string ToFormattedDateTimeUTC(this DateTime dateTime)
        {
            // No conversion happens here, because UTC is only literal text: day 5 of month 3 at
            // 14:07 gives "05/03/", the year, then " 14:07 UTC".
            return dateTime.ToString("dd/MM/yyyy HH:mm UTC", CultureInfo.InvariantCulture);
        }

        public static string ToAbreviatedDate(this DateTime dateTime)
        {
            return dateTime.ToString("ddd dd MMM yyyy", CultureInfo.InvariantCulture);
        }

        public static string ToTimeOnly(this DateTime dateTime)
        {
            return dateTime.ToString("HH:mm", CultureInfo.InvariantCulture);
        }

        public static TimeSpan ToTimeSpan(this DateTime dateTime)
        {
            return new TimeSpan(dateTime.Hour, dateTime.Minute, dateTime.Second);
        }

        public static DateTime ToDateTime(this TimeSpan timeSpan, DateTime refDate)
        {
            // Takes the date from refDate and the clock time from timeSpan; whole days and
            // milliseconds in timeSpan are ignored, so 1.02:30:00 gives 02:30 on refDate.
            return new DateTime(refDate.Year, refDate.Month, refDate.Day, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }

        public static DateTime FromUtcToLocalized(this DateTime dateTime, TimeZoneInfo timeZoneInfo)
        {
            // dateTime must have Kind Utc or Unspecified; the framework throws ArgumentException
            // for a Local value here.
            return TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.Utc, timeZoneInfo);
        }

        public static DateTime FromLocalizedToUtc(this DateTime dateTime, TimeZoneInfo timeZoneInfo)
        {
            return TimeZoneInfo.ConvertTime(dateTime, timeZoneInfo, TimeZoneInfo.Utc);
        }
    }
}
