namespace DalviZo.Enums
{
    /// <summary>
    /// Sex of a horse. Values start at 1, so a horse whose sex is not known holds none of them.
    /// </summary>
    public enum HorseSex
    {
        Male = 1,
        Mare,
        Stallion,
        Gelding
    }
}
