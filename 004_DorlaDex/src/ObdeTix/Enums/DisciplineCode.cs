namespace ObdeTix.Enums
{
    /// <summary>
    /// Discipline of a show, from its one-to-three letter code.
    /// </summary>
    public enum DisciplineCode
    {
        S,
        D,
        C,
        A,
        E,
        R,
        V,
        PED,
        PEA,
        Unknown
    }
}
