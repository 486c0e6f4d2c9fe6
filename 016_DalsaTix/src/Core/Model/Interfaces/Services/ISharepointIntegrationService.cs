/*
 * Declares a WCF service contract, through the System.ServiceModel attributes, for SharePoint
 * work: creating folders and sites, adding, uploading, fetching, deleting and moving items and
 * documents, and reading templates and retention labels. Every operation but
 * ExecuteSharepointSyncItems takes a session id as its first argument. Some operations take many
 * separate flags, while others take a single input object such as SharepointAddItemInput or
 * SharepointMoveItemInput.
 */
using DalsaTix.Core.Model.Integration;
using System.ServiceModel;
using System.ServiceModel.Description;


namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// WCF exposes only members marked OperationContract, so a method added here without that
    /// attribute cannot be called by clients.
    /// </summary>
    [ServiceContract]
    public interface ISharepointIntegrationService
    {
        [OperationContract]
        string CreateFolder(string sessionId, IntegrationSiteIdentity integrationSiteIdentity,
            string relativeFolderUrl, string folderName, bool isAlreadyExists, bool isUniqueIdentifierMapped);

        [OperationContract]
        string CreateSharePointSite2(string sessionId, IntegrationSite integrationSite, string webUrl,
        string title, string description, string template, bool useUniquePermissions, bool sharedNavigation, bool isAlreadyExists, bool isUniqueIdentifierMapped);

        [OperationContract]
        string AddSharepointListItem(string sessionId,
            IntegrationSite integrationSite,
            IntegrationEventCategory integrationEventCategory,
            IntegrationDataCollection integrationDataCollection,
            SourceDocument sourceDocument,
            IntegrationEventCategoryCollection parentCategories, string relativePath, bool checkInDocument, bool declareAsRecord, bool isUniqueIdentifierMapped, bool online, bool overwrite);

        [OperationContract]
        string UploadSharepointDocument(string sessionId,
            IntegrationSite integrationSite,
            SourceDocument sourceDocument, string targetDocUrl, string docContentType, bool declareAsRecord, bool isUniqueIdentifierMapped, bool online);

        /// <summary>
        /// The global:: prefix makes the lookup of this type name start at the root namespace.
        /// </summary>
        [OperationContract]
        string SharePointGetDocument2(string sessionId, global::DalsaTix.Integration.Model.SharePoint.GetDocumentInput getDocumentInput);

        [OperationContract]
        void DeleteSharepointItem2(string sessionId, IntegrationSite integrationSite, IntegrationEventCategory sharepointList, string itemName, string relativePath, string mappedGuid, bool deleteFolder);

        [OperationContract]
        void MoveSharepointItem(string sessionId, SharepointMoveItemInput moveItemInput);

        [OperationContract]
        IntegrationTemplateDataCollection GetSharePointTemplates(string sessionId, IntegrationSiteSummary integrationSite);


        /// <summary>
        /// WCF takes each operation name from its method name by default and rejects duplicate
        /// names in one contract, so an overload of an existing method here would need a distinct
        /// name.
        /// </summary>
        [OperationContract]
        string AddSharePointListItem2(string sessionId, SharepointAddItemInput addItemInput);

        [OperationContract]
        string UploadSharePointDocument2(string sessionId, SharepointUploadDocumentInput uploadDocumentInput);

        [OperationContract]
        RetentionLabelCollection GetRetentionLabels(string sessionId, IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// This is the only operation with no session id; all of its input arrives as one XML
        /// string.
        /// </summary>
        [OperationContract]
        string ExecuteSharepointSyncItems(string dataXml);
    }
}
