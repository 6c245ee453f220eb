namespace DalviZo.Enums
{
    /// <summary>
    /// Temperature state of a horse for a show, read from its server text.
    /// </summary>
    public enum HorseTemperatureStatus
    {
        Unknown,
        Ok,
        NotComplete,
        HighTemp,
        NotFound
    }
}
