namespace ObdeTix.Enums
{
    /// <summary>
    /// Review state of a horse document, from its upper-case server text.
    /// </summary>
    public enum DocumentStatus
    {
        ACCEPTED,
        REFUSED,
        EXPIRED,
        NA,
        UNKNOWN
    }
}
