namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;

    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// The service contract for document viewer.
    /// </summary>
    [ServiceContract(Name = "IDocumentViewerService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IDocumentViewerService
    {
        /// <summary>
        /// Burns the annotations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentPath">The document path.</param>
        /// <param name="annotationsPath">The annotations path.</param>
        /// <returns>The burned document</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string BurnAnnotations(
            string sessionId,
            string documentPath,
            string annotationsPath);

        /// <summary>
        /// Prints the document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentPath">The document path.</param>
        /// <param name="annotationsPath">The annotations path.</param>
        /// <returns>The document to be printed</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string PrintDocument(
            string sessionId,
            string documentPath, 
            string annotationsPath);

        /// <summary>
        /// Clean up.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentPath">The document path.</param>
        /// <returns>Was deletion successful</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CleanUp(string sessionId, string documentPath);
    }
}
