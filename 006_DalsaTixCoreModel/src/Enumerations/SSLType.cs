namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The values of EmailImportSourceSettings.SSL: 0 no TLS, 1 TLS always, 2 TLS on request (STARTTLS).
    /// </summary>
    public enum SSLType
    {
        No = 0,
        Yes = 1,
        StartTLS = 2
    }
}
