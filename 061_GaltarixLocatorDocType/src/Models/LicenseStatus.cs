namespace Galtarix.Locator.DocType.Models
{
    /// <summary>
    /// The licence state shown for a document type.
    /// </summary>
    public enum LicenseStatus
    {
        None = 0,
        NotAvailable = 1,
        NoVolume = 2,
        Available = 3
    }
}
