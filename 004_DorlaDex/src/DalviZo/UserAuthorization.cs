namespace DalviZo
{
    /// <summary>
    /// Rights granted to a role by the JWT.
    /// </summary>
    public enum UserAuthorization
    {
        CanVaccinate,
        CanMeasurePony,
        CanExaminateHorses,
        CanCheckTemperature,
        CanDownloadShowDocument
    }
}
