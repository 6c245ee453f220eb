namespace ObdeTix.Helpers
{
    /// <summary>
    /// How the user picked the horse on screen. ByChipScan and ByScanChipId are two names of one
    /// value.
    /// </summary>
    public enum HorseSelectionMethod
    {
        None,
        ByScanChipId,
        ByChipScan = ByScanChipId,
        ByBarcodeScan,
        ByClickOnNotification,
        ByMyHorses,
        ByRecent,
        BySearch,
        ByVetExam
    }
}
