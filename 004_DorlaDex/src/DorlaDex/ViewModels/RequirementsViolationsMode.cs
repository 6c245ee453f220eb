namespace DorlaDex.ViewModels
{
    /// <summary>
    /// Where the health-requirement violations of a horse are shown: on its profile or during a
    /// vet examination.
    /// </summary>
    public enum RequirementsViolationsMode
    {
        HorseProfile,
        VetExam
    }
}
