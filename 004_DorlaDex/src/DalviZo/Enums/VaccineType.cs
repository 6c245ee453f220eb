namespace DalviZo.Enums
{
    /// <summary>
    /// Vaccines the app can record.
    /// </summary>
    public enum VaccineType
    {
        Influenza,
        Vacc2
    }
}
