using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.PerceptiveContent;
using DalsaTix.Integration.Common.ErrorHandling;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    [ServiceContract]
    public interface IPerceptiveContentIntegrationService
    {
        /// <summary>
        /// Retrieves the collection of perceptive content views using a site.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="integrationSite">The perceptive content integration site.</param>
        /// <returns>ViewIdentityCollection</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ViewIdentityCollection GetViewsUsingSite(string sessionId, IntegrationSite integrationSite);

        /// <summary>
        /// Retrieves the collection of perceptive content views.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <returns>ViewIdentityCollection</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ViewIdentityCollection GetViews(string sessionId, IntegrationSiteIdentity siteIdentity);

        /// <summary>
        /// Invokes CreateFolder of Perceptive Content server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="integrationSiteIdentity">The site identity.</param>
        /// <param name="input">Input object for CreateFolder operation</param>
        /// <param name="suspendJobOnError">Specifies whether the job containing this operation should be suspended on error.</param>
        /// <returns>CreateFolderResult.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CreateFolderResult CreateFolder(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, CreateFolderInput input, bool suspendJobOnError);

        /// <summary>
        /// Invokes GetFolderTypes of Perceptive Content server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="integrationSiteIdentity">The site identity.</param>
        /// <returns>FolderTypeIdentityCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderTypeIdentityCollection GetFolderTypes(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Invokes GetDrawers of Perceptive Content server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="integrationSiteIdentity">The site identity.</param>
        /// <returns>DrawerCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DrawerCollection GetDrawers(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Gets the custom properties for folder type.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="folderTypeId">Id of the folder type</param>
        /// <param name="integrationSiteIdentity">The site identity.</param>
        /// <returns>IntegrationDataCollection</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationDataCollection GetCustomPropertiesForFolderType(string sessionId, string folderTypeId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Invokes GetDocument of Perceptive Content server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="documentId">The document identity.</param>
        /// <param name="getDocumentDestinationInfo"> Optional object for the particular destination where the document needs to download. If null, the file will be downloaded to the location where script is executed</param>
        /// <returns>GetDocumentResult.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GetDocumentResult GetDocument(string sessionId, IntegrationSiteIdentity siteIdentity, string documentId, GetDocumentDestinationInfo getDocumentDestinationInfo);

        /// <summary>
        /// Invokes UndoCheckoutDocument of Perceptive Content server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="cancelCheckoutDocumentInput">CancelCheckout document input.</param>
        /// <param name="suspendJobOnError">Specifies whether the job containing this operation should be suspended on error.</param>
        /// <returns>CancelCheckoutDocumentResult.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CancelCheckoutDocumentResult UndoCheckoutDocument(string sessionId, IntegrationSiteIdentity siteIdentity, CancelCheckoutDocumentInput cancelCheckoutDocumentInput, bool suspendJobOnError);

        /// <summary>
        /// Invokes UpdateDocument of Perceptive Content server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="integrationSiteIdentity">The site identity.</param>
        /// <param name="documentInput">The update document input properties.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocument(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, UpdateDocumentInput documentInput);

        /// <summary>
        /// Invokes GetDocumentTypes of Perceptive Content server.
        /// </summary>        
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="integrationSiteIdentity">The site identity.</param>
        /// <returns>DocumentTypeIdentityCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetDocumentTypes(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Gets the custom properties for documentType.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="documentTypeId">Id of the document type</param>
        /// <param name="integrationSiteIdentity">The site identity.</param>
        /// <returns>IntegrationDataCollection</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationDataCollection GetCustomPropertiesForDocumentType(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string documentTypeId);

        /// <summary>
        /// Invokes GetCaptureProfiles of Perceptive Content server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="integrationSiteIdentity">The site identity.</param>
        /// <returns>CaptureProfileIdentityCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureProfileIdentityCollection GetCaptureProfiles(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Invokes the GetCaptureProfile for a given capture profile name and site.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="integrationSiteIdentity">The site identity.</param>
        /// <param name="captureProfileId">The capture profile identifier.</param>
        /// <returns>List of metadata properties.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationDataCollection GetCaptureProfile(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string captureProfileId);

        /// <summary>
        /// Invokes GetDocumentStandardKeys.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="integrationSiteIdentity">The site identity.</param>
        /// <returns>StringCollection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetDocumentStandardKeys(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Invokes AddDocument for a Perceptive Content Server site.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="addDocumentInput">AddDocument input.</param>
        /// <returns>AddDocumentResult.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AddDocumentResult AddDocument(string sessionId, IntegrationSiteIdentity siteIdentity, AddDocumentInput addDocumentInput);

        /// <summary>
        /// Invokes the GetSearchFields method for a specified document type.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="siteId"> The site identifier.</param>
        /// <param name="documentTypeId">The document type identifier.</param>
        /// <returns>Returns IntegrationDataCollection</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationDataCollection GetSearchFields(string sessionId, IntegrationSiteIdentity siteId, string documentTypeId);

        /// <summary>
        /// Invokes the FindDocuments method for a specified document type and XML search.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteId">The site identifier.</param>
        /// <param name="findDocumentsInput">The FindDocuments input class.</param>
        /// <returns>Returns FindDocumentsOutput class</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FindDocumentsOutput FindDocuments(string sessionId, IntegrationSiteIdentity siteId, FindDocumentsInput findDocumentsInput);

        /// <summary>
        /// Invokes Checkin for a given document
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteID">The site identifier.</param>
        /// <param name="checkinDocumentInput"> The checkin document input class.</param>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CheckinDocument(string sessionId, IntegrationSiteIdentity siteID, CheckinDocumentInput checkinDocumentInput);

        /// <summary>
        /// Gets the document viewer URL settings.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="siteIdentity">The identity of the site.</param>
        /// <returns>DocumentViewerUrlSettings</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentViewerUrlSettings GetDocumentViewerUrlSettings(string sessionId, IntegrationSiteIdentity siteIdentity);

        /// <summary>
        /// Deletes a specific document from the PC Server
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteId">The site identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="suspendJobOnError">Specifies whether the job containing this operation should be suspended on error.</param>
        /// <returns>DeleteDocumentResult.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeleteDocumentResult DeleteDocument(string sessionId, IntegrationSiteIdentity siteId, string documentId, bool suspendJobOnError);
    }
}
