namespace DalviZo
{
    /// <summary>
    /// Screen from which the documents of a horse were opened.
    /// </summary>
    public enum HorseDocumentsOrigin
    {
        Unknown,
        Search,
        MyHorses,
        RecentHorses,
        VetExam
    }
}
