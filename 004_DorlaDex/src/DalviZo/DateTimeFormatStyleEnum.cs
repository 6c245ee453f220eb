namespace DalviZo
{
    /// <summary>
    /// Date styles of DateTimeFormatExtensions.Formatted.
    /// </summary>
    public enum DateTimeFormatStyleEnum
    {
        DefaultDateOnly,
        DefaultDateAndTime,
        DateAndTimeUTC
    }
}
