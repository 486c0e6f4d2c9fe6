namespace DalsaTix.Core.Capture.Export
{
    /// <summary>
    /// Holds a document whose export reporting failed and the error message.
    /// </summary>
    public class ExportDocumentReportingFailureInfo
    {
        /// <summary>
        /// Initializes a new instance of the ExportDocumentReportingFailureInfo class
        /// </summary>
        public ExportDocumentReportingFailureInfo(string documentId, string errorMessage)
        {
            // Both values are stored as given, with no validation.
            DocumentId = documentId;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets or sets the document id
        /// </summary>
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the error message
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
