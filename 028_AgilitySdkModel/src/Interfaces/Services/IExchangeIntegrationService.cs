namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Integration.Exchange;
    using Agility.Sdk.Model.Server;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// The exchange integration interface
    /// </summary>
    [ServiceContract(Name = "IExchangeIntegrationService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IExchangeIntegrationService
    {
        /// <summary>
        /// Gets the email attachments.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="emailUniqueId">The email unique id.</param>
        /// <param name="targetLocation">The target location.</param>
        /// <param name="integrationSiteId">The integration site id.</param>
        /// <returns>An indication of whether the retrieval was sucessful</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetEmailAttachments(string sessionId, string emailUniqueId, string targetLocation, string integrationSiteId);

        /// <summary>
        /// Gets the email attachments.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="emailUniqueId">The email unique id.</param>
        /// <param name="targetLocation">The target location.</param>
        /// <param name="integrationSiteId">The integration site id.</param>
        /// <param name="siteName">Name of the site.</param>
        /// <returns>An indication of whether the retrieval was sucessful</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetEmailAttachments2(string sessionId, string emailUniqueId, string targetLocation, string integrationSiteId, string siteName);

        /// <summary>
        /// Gets the email attachments.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="getAttachmentsInput">The get attachments input.</param>
        /// <returns>An indication of whether the retrieval was sucessful</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GetAttachmentsOutput GetEmailAttachments3(string sessionId, GetAttachmentsInput getAttachmentsInput);

        /// <summary>
        /// Gets the exchange folders.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="integrationSiteId">The integration site id.</param>
        /// <returns>Exchange folders</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExchangeFolderCollection GetExchangeFolders(string sessionId, string integrationSiteId);
    }
}
