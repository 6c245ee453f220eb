namespace DalviZo.Enums
{
    /// <summary>
    /// How a horse was found. Unknown comes first, so a horse not yet located has no method; QR and
    /// Unknown have no server key.
    /// </summary>
    public enum LocationMethodEnum
    {
        Unknown,
        Scan,
        PassportScan,
        Search,
        MyHorses,
        VetExam,
        QR
    }
}
