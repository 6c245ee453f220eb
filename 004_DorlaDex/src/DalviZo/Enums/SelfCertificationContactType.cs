namespace DalviZo.Enums
{
    /// <summary>
    /// Role of a self-certification contact. Other is the default value, which callers read as
    /// untyped.
    /// </summary>
    public enum SelfCertificationContactType
    {
        Other,
        Responsible,
        Groom,
        Veterinarian
    }
}
