namespace VallaVel
{
    /// <summary>
    /// The tabs of the home screen, in the order they are shown.
    /// </summary>
    public enum MainSegmentItemEnum
    {
        ShowActions,
        HorseSelection,
        RecentHorses,
        MyHorses
    }
}
