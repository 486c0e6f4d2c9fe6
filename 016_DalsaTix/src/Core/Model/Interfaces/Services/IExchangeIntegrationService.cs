using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Integration.Model.Integration;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Service Contract that defines the integration service for exchange service
    /// </summary>
    [ServiceContract]
    public interface IExchangeIntegrationService
    {
        /// <summary>
        /// Get Email Attachments by email UnqiueId from MS Exchange Integration
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="emailUniqueId">The unique identifier assigned to the email</param>
        /// <param name="targetLocation">The location where attachment need to keep.</param>
        /// <param name="integrationSiteId">The Integration Site Id</param>
        /// <param name="siteName">The name given to the Integration site</param>
        /// <param name="folderTypeId">The Folder Id to return from</param>
        /// <returns>List of strings containing Attachment Values</returns>
        [OperationContract]
        List<string> GetEmailAttachments(string sessionId, string emailUniqueId, string targetLocation, string integrationSiteId, string siteName, string folderTypeId, ref string updatedFolderId);

        /// <summary>
        /// Get Folder Collection
        /// </summary>
        /// <param name="sessionId">User's session id</param>
        /// <param name="integrationSiteId">The Integration Site Id</param>
        /// <returns>List of ExchangeFolders containing Folders</returns>
        [OperationContract]
        ExchangeFolderCollection GetExchangeFolders(string sessionId, string integrationSiteId);

        /// <summary>
        /// Execute Exchange Sync Items
        /// </summary>
        /// <returns>XML string with the results of the SyncItems call</returns>
        [OperationContract]
        string ExecuteExchangeSyncItems(string dataXml);
    }
}
