namespace DalviZo.Enums
{
    /// <summary>
    /// Self-certification state of a horse for a show, read from its server text.
    /// </summary>
    public enum HorseSelfCertificationStatus
    {
        Unknown,
        Ok,
        Missing
    }
}
