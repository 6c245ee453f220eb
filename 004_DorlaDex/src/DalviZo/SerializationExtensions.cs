/*
 * Turns an optional DateTime into a year-month-day, 24-hour hours:minutes:seconds string, or into
 * null when there is no value.
 */
using System;

namespace DalviZo
{
    internal static class SerializationExtensions
    {
        public static string Serialized(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
                return null;

            return dateTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
