/*
 * Converts between DateTime values and Unix seconds counted from the UTC epoch field, and compares
 * calendar days.
 */
using System;

namespace PribeNia.Essentials.Extensions
{
    public static class DateExtensions
    {
        public static DateTime UnixReferenceUtcDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long ToTimestamp(this DateTime date)
        {
            // Unspecified or local dates are shifted to UTC first; the cast drops fractional
            // seconds, so 1970-01-01 00:00:01.9 UTC becomes 1.
            return (long)(date.ToUniversalTime() - UnixReferenceUtcDateTime).TotalSeconds;
        }

        public static DateTime UtcTimestampToUtcDateTime(this int timestamp)
        {
            return UnixReferenceUtcDateTime.AddSeconds(timestamp);
        }

        public static bool IsSameDay(this DateTime date1, DateTime date2)
        {
            return date1.Date == date2.Date;
        }
    }
}
