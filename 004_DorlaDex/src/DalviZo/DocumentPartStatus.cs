namespace DalviZo
{
    /// <summary>
    /// Review state of a document part; only a refusal changes what the app does.
    /// </summary>
    public enum DocumentPartStatus
    {
        Unknown,
        Refused
    }
}
