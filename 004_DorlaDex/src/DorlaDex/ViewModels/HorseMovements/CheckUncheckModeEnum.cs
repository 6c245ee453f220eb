namespace DorlaDex.ViewModels.HorseMovements
{
    /// <summary>
    /// What a tap on the check-all button does: check every scan, or uncheck them all.
    /// </summary>
    public enum CheckUncheckModeEnum
    {
        Check,
        Uncheck
    }
}
