using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Service Contract that defines the integration service for CMIS repositories
    /// </summary>
    [ServiceContract]
    public interface ICmisIntegrationService
    {
        /// <summary>
        /// Update the metadata on a CMIS document object
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="siteIdentity">Integration Site Identity to be used to lookup associated information</param>
        /// <param name="list">IntegrationEventCategory holds more information regarding the cmis object</param>
        /// <param name="fields">the metadata to execute on the CMIS document object</param>
        /// <param name="documentId">The id on the repository of the document to update</param>
        /// <param name="documentType">The type of object to update metadata on. Allowable values: document, versionedDoc and folder</param>
        /// <returns>Return the document id of the document processed</returns>
        [OperationContract]
        string UpdateMetadata(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationDataCollection fields, string documentId, string documentType);

        /// <summary>
        /// Add a document to the CMIS repository
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="siteIdentity">Integration SiteIdentity to be used to lookup associated information</param>
        /// <param name="list">Repository that contains more information of where the repository is located to add the object to</param>
        /// <param name="fields">the metadata to execute on the CMIS document object</param>
        /// <param name="sourceDocument">The document to add</param>
        /// <param name="relativePath">The path to add the object in</param>
        /// <param name="versioningState">CMIS version state of the repository enumeration</param>
        /// <param name="documentType">The type of object to update metadata on. Allowable values: document, versionedDoc and folder</param>
        /// <returns></returns>
        [OperationContract]
        string AddDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationDataCollection fields, SourceDocument sourceDocument, string relativePath, short versioningState, string documentType);

        /// <summary>
        /// Add a Folder to CMIS Repository
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="siteIdentity">Integration SiteIdentity to be used to lookup associated information</param>
        /// <param name="folder">Object holding information about</param>
        /// <returns></returns>
        [OperationContract]
        string CreateFolder(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationRepositoryFolder folder);
        /// <summary>
        /// Retrieves a document from a CMIS repository
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="siteIdentity">Integration SiteIdentity to be used to lookup associated information</param>
        /// <param name="list">Repository that contains more information of where the repository is located to add the object to</param>
        /// <param name="relativePath">The target object's path in the repository</param>
        /// <param name="documentName">The name of the document to retrieve</param>
        /// <param name="documentId">The id of the document to retrieve</param>
        /// <param name="documentSavePath">The full qualified path of the local file location to store the document</param>
        /// <param name="checkout">A flag to determine whether to check out the document or not</param>
        /// <returns></returns>
        [OperationContract]
        string GetDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, string relativePath, string documentName, string documentId, string documentSavePath, bool checkout);

        /// <summary>
        /// Cancel the check out of the document
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="siteIdentity">Integration SiteIdentity to be used to lookup associated information</param>
        /// <param name="list">Repository that contains more information of where the repository is located to add the object to</param>
        /// <param name="pwcCopyId">The pcwCopyId of the document to cancel the checkout for</param>
        [OperationContract]
        void CancelCheckout(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, string pwcCopyId);

        /// <summary>
        /// Checkin a document back to repository
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="siteIdentity">Integration SiteIdentity to be used to lookup associated information</param>
        /// <param name="list">Repository that contains more information of where the repository is located to add the object to</param>
        /// <param name="fields">the metadata to execute on the CMIS document object</param>
        /// <param name="pwcCopyId">The pcwCopyId of the document to cancel the checkout for</param>
        /// <param name="sourceDocument">The file to check in to the repository</param>
        /// <param name="checkInComment">The comment against the check in</param>
        /// <param name="majorVersion">Is this a major or a minor version of the object</param>
        /// <param name="documentType">The type of object to update metadata on. Allowable values: document, versionedDoc and folder</param>
        /// <returns></returns>
        [OperationContract]
        string CheckInDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationDataCollection fields, string pwcCopyId,
                               SourceDocument sourceDocument, string checkInComment, bool majorVersion, string documentType);

        /// <summary>
        /// Find all documents in CMIS Repository meeting the search query
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="siteIdentity">Integration SiteIdentity to be used to lookup associated information</param>
        /// <param name="list">Repository that contains more information of where the repository is located to add the object to</param>
        /// <param name="fields">the metadata to execute on the CMIS document object</param>
        /// <param name="rule">The UserApp QueryRule instance used to decide whether to use the CMIS query or to parse the structured query</param>
        /// <param name="cmisQuery">The CMIS query text to be passed to the CMIS suervice</param>
        /// <returns></returns>
        [OperationContract]
        List<string> FindDocuments(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationDataCollection fields, Object rule, string cmisQuery);

        /// <summary>
        /// Retrieves a list of repository folders from the repository
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="siteIdentity">Integration SiteIdentity to be used to lookup associated information</param>
        /// <param name="repositoryFolderIdentity">The folder identfier</param>
        /// <param name="getChildren">Flag to indicate whether the children of the folder should be retrieved as well</param>
        /// <returns>The repository folder</returns>
        [OperationContract]
        IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationRepositoryFolderIdentity repositoryFolderIdentity, bool getChildren);

        /// <summary>
        /// Retrieves a list of all document/folder metadata defined in the repository
        /// </summary>
        /// <param name="sessionId">The current user session Id</param>
        /// <param name="siteIdentity">Integration SiteIdentity to be used to lookup associated information</param>
        /// <param name="integrationEvent">Integration Event information - holds the repository id of the category to be updated. If not set, will update all categories.</param>
        /// <returns>A collection of DocumenDataTypes</returns>
        [OperationContract]
        DocumentDataTypeCollection GetIntegrationMetadata(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventIdentity2 integrationEvent);
    }
}
