namespace DorlaDex.ViewModels.Vaccinations
{
    /// <summary>
    /// What a new vaccination records: one given now, or one from the horse's history.
    /// </summary>
    public enum HorseVaccinationOperationType
    {
        AddNew,
        Update
    }
}
