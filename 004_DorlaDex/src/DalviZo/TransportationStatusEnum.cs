namespace DalviZo
{
    /// <summary>
    /// State of a transportation; parsed from its name, ignoring case.
    /// </summary>
    public enum TransportationStatusEnum
    {
        Completed,
        Expired,
        Cancelled,
        Ongoing
    }
}
