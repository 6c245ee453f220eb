namespace DalviZo.Enums
{
    /// <summary>
    /// Steps of the self-certification form, in the order GetNext walks them.
    /// </summary>
    public enum SelfCertificationConfirmationType
    {
        ContactInfo,
        Confirmation_1,
        Confirmation_2,
        Confirmation_3,
        Confirmation_4,
        Other
    }
}
