namespace DalviZo.Enums
{
    /// <summary>
    /// Why a horse was recorded without a microchip read; sent as the keys of
    /// ScanExtensions.ToKeyString.
    /// </summary>
    public enum UnableToScanEnum
    {
        NoMicrochip,
        UnableToFindMicrochip,
        ChipNotMatch,
        ChipReaderUnavailable,
        Other
    }
}
