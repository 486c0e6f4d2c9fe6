namespace DalsaTix.Core.Model.Email
{
    /// <summary>
    /// The Recipient.RecipientType codes that callers name: To (0) takes EmailTarget as the address
    /// or address list itself, the code that the e-mail processor sends to without resolving.
    /// </summary>
    public enum RecipientType : short
    {
        To = 0,
    }
}
