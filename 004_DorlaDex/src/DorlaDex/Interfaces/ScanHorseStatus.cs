namespace DorlaDex.Interfaces
{
    /// <summary>
    /// Outcome of a microchip scan. Success and ChipIdFound are two names of one value: a chip was
    /// read.
    /// </summary>
    public enum ScanHorseStatus
    {
        Error,
        ScanCancelled,
        ChipIdFound,
        Success = ChipIdFound,
        AskForReaderConfiguration
    }
}
