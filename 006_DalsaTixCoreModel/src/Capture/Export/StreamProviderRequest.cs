namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// The kind of stream a document service asks an IStreamProvider for: the main data (page
    /// images), the source document, or a generated PDF.
    /// </summary>
    public enum StreamProviderRequest
    {
        MainData = 0,
        SourceDocument = 1,
        GeneratedPdf = 2
    }
}
