namespace DalviZo
{
    /// <summary>
    /// Reader SDK named by the "sdk" value of the reader configuration.
    /// </summary>
    public enum SdkType
    {
        Unknown,
        V8MSDK,
        Valbelio,
        OmniMax
    }
}
