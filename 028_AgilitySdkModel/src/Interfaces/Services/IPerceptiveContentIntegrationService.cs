/*
 * Declares the WCF contract for working with an external content repository through a configured
 * integration site. It lists views, folder types, drawers, document types, capture profiles,
 * custom properties and search fields. It creates folders and adds, finds, fetches, updates,
 * checks in, deletes and undoes checkout of documents. Every operation takes a session identifier
 * and an IntegrationSiteIdentity2 that selects the site, except GetViewsUsingSite, which sends a
 * whole IntegrationSite. Metadata reads return collections, while document changes return result
 * objects or nothing, with failures reported as CustomExceptionDetail faults.
 */
using System.ServiceModel;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.PerceptiveContent;
using Agility.Sdk.Model.Server;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
    [ServiceContract(Name = "IPerceptiveContentIntegrationService",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IPerceptiveContentIntegrationService
    {
        /// <summary>
        /// Sends the full IntegrationSite rather than an identity, the only operation in this
        /// contract that does.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ViewIdentityCollection GetViewsUsingSite(string sessionId, IntegrationSite integrationSite);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentViewerUrlSettings GetDocumentViewerUrlSettings(string sessionId, IntegrationSiteIdentity2 siteIdentity);

        /// <summary>
        /// The suspendJobOnError flag appears only on CreateFolder, UndoCheckoutDocument and
        /// DeleteDocument, each of which returns a result object; what the flag changes is decided
        /// by the service implementation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CreateFolderResult CreateFolder(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity,
            CreateFolderInput input, bool suspendJobOnError);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderTypeIdentityCollection GetFolderTypes(string sessionId,
            IntegrationSiteIdentity2 integrationSiteIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DrawerCollection GetDrawers(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity);

        /// <summary>
        /// The folder type identifier comes before the site identity here, whereas
        /// GetCustomPropertiesForDocumentType takes the site first, so positional callers must
        /// follow each operation's own order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationDataCollection GetCustomPropertiesForFolderType(string sessionId, string folderTypeId,
            IntegrationSiteIdentity2 integrationSiteIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocument(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity,
            UpdateDocumentInput documentInput);

        /// <summary>
        /// The document is addressed by a plain string identifier, as in DeleteDocument, while the
        /// add, update, check-in and undo-checkout operations take input objects instead.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GetDocumentResult GetDocument(string sessionId, IntegrationSiteIdentity2 siteIdentity, string documentId,
            GetDocumentDestinationInfo getDocumentDestinationInfo);

        /// <summary>
        /// The operation name on the wire is UndoCheckoutDocument, even though its input and result
        /// types are named CancelCheckoutDocumentInput and CancelCheckoutDocumentResult.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CancelCheckoutDocumentResult UndoCheckoutDocument(string sessionId, IntegrationSiteIdentity2 siteIdentity,
            CancelCheckoutDocumentInput cancelCheckoutDocumentInput, bool suspendJobOnError);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetDocumentTypes(string sessionId,
            IntegrationSiteIdentity2 integrationSiteIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationDataCollection GetCustomPropertiesForDocumentType(string sessionId,
            IntegrationSiteIdentity2 integrationSiteIdentity, string documentTypeId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureProfileIdentityCollection GetCaptureProfiles(string sessionId,
            IntegrationSiteIdentity2 integrationSiteIdentity);

        /// <summary>
        /// Returns an IntegrationDataCollection for one capture profile, the same collection type
        /// the custom property reads return, rather than a profile object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationDataCollection GetCaptureProfile(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity,
            string captureProfileId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AddDocumentResult AddDocument(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity,
            AddDocumentInput addDocumentInput);

        /// <summary>
        /// Returns plain strings, and unlike the type-specific metadata reads, the request names
        /// only the site.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetDocumentProperties(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity);

        /// <summary>
        /// Search fields are requested for one document type, whose identifier is passed as a
        /// string alongside the site.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationDataCollection GetSearchFields(string sessionId, IntegrationSiteIdentity2 siteId, string documentTypeId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FindDocumentsOutput FindDocuments(string sessionId, IntegrationSiteIdentity2 siteId, FindDocumentsInput findDocumentsInput);

        /// <summary>
        /// Returns nothing, so a successful reply carries no data. The void operation is still
        /// request-reply, and any failure is seen only as a CustomExceptionDetail fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CheckinDocument(string sessionId, IntegrationSiteIdentity2 siteID, CheckinDocumentInput checkinDocumentInput);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeleteDocumentResult DeleteDocument(string sessionId, IntegrationSiteIdentity2 siteId, string documentId, bool suspendJobOnError);
    }
}
