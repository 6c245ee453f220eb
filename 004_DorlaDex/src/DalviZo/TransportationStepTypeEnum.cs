namespace DalviZo
{
    /// <summary>
    /// Kind of a transportation step; sent and read as its integer value.
    /// </summary>
    public enum TransportationStepTypeEnum
    {
        Departure,
        Arrival
    }
}
