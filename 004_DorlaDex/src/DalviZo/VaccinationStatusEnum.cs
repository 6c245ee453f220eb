namespace DalviZo
{
    /// <summary>
    /// Review state of a vaccination; on the wire its lower-case name.
    /// </summary>
    public enum VaccinationStatusEnum
    {
        Draft,
        Pending,
        Accepted,
        Refused
    }
}
