namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Error codes with the message keys that go with them.
    /// </summary>
    internal static class ErrorCodes
    {
        /// <summary>
        /// The document's image format is one the editing services cannot handle.
        /// </summary>
        internal const DSErrorCode DsUnsupportedDocumentTypeEditingServices = DSErrorCode.DsUnsupportedDocumentTypeEditingServices;

        internal const string DsUnsupportedDocumentTypeEditingServicesText = "UNSUPPORTED_DOCUMENT_TYPE_EDITING_SERVICES";
    }
}
