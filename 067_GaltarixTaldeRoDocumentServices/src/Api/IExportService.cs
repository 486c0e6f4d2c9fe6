using System.Collections.Generic;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    /// <summary>
    /// The export side of the SDK service: the files of a document as an export connector wants
    /// them.
    /// </summary>
    public interface IExportService
    {
        /// <summary>
        /// The files of the document's rendition, written to the streams the provider gives.
        /// </summary>
        IList<DocumentFileData> GetDocumentFilesForExport(IStreamProvider streamProvider, string docId, string renditionName, FileRetrievingOptions options);
    }
}
