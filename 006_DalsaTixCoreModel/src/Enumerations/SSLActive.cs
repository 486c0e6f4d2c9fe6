namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The values of SMTPServerSettings.SSLActive: when the SMTP connection of the message connector
    /// uses SSL (its NEVER, ONREQUEST and ALWAYS settings).
    /// </summary>
    public enum SSLActive
    {
        Never = 0,
        OnRequest = 1,
        Always = 2
    }
}
