using System.Resources;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Resources;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Exposes operation contracts for the document viewer related functionality for the DalsaTix.
    /// </summary>
    [ServiceContract]
    public interface IDocumentViewerService
    {
        /// <summary>
        /// Embeds annotations into the document and returns a new document
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentPath">Page set path of document in the job page set cache</param>
        /// <param name="annotationsPath">annotation path of document in the job page set cache</param>
        /// <returns>Returns location where new document is created</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        string BurnAnnotations(string sessionId, string documentPath, string annotationsPath);

        /// <summary>
        /// Prints the document with annotation embedded and returns a temp path
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentPath">Page set path of document in the job page set cache</param>
        /// <param name="annotationsPath">annotation path of document in the job page set cache</param>
        /// <returns>Path of the document to be printed</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        string PrintDocument(string sessionId, string documentPath, string annotationsPath);

        /// <summary>
        /// Cleans up the temporary location after the print
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentPath">Page set path of document in the job page set cache</param>
        /// <returns>Status of cleanup</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        string CleanUp(string sessionId, string documentPath);
    }
}
