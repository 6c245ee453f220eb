namespace DalviZo
{
    /// <summary>
    /// Roles a user can act as; Default is the one every user holds.
    /// </summary>
    public enum UserRole
    {
        Default,
        Veterinarian,
        OCMember,
        RENDARIOOfficial
    }
}
