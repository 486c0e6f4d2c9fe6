using System;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Service Contract that subscribes integration sites to Exchange push notifications and reads
    /// the attachments of the mails they report
    /// </summary>
    [ServiceContract]
    public interface IExchangeSubscribe
    {
        /// <summary>
        /// Subscribes the Exchange integration site to push notifications
        /// </summary>
        /// <param name="integrationSiteID">The integration site id</param>
        [OperationContract]
        void Subscribe(String integrationSiteID);

        /// <summary>
        /// Ends the subscription of the Exchange integration site
        /// </summary>
        /// <param name="integrationSiteID">The integration site id</param>
        [OperationContract]
        void Unsubscribe(String integrationSiteID);

        /// <summary>
        /// Saves the attachments of a mail to a folder
        /// </summary>
        /// <param name="emailUniqueID">The unique id of the mail</param>
        /// <param name="path">The folder the attachments are saved to</param>
        /// <param name="siteID">The integration site id</param>
        /// <returns>The paths of the saved attachments</returns>
        [OperationContract]
        string[] GetAttachments(string emailUniqueID, string path, string siteID);
    }
}
