namespace DorlaDex.ViewModels.Vaccinations
{
    /// <summary>
    /// Whether the vaccination form creates a new vaccination or shows an existing one, which can
    /// be edited only while it is a draft.
    /// </summary>
    public enum VaccinationFormMode
    {
        Create,
        EditOrConsult
    }
}
