using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.Exchange
{
    /// <summary>
    /// Provides details about the email attachments to retrieve.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "GetAttachmentsInput")]
    public class GetAttachmentsInput
    {
        /// <summary>
        /// Gets or sets the unique ID of the email being processed.
        /// </summary>
        [DataMember(Order = 0, IsRequired = false, Name = "EmailUniqueId")]
        public string EmailUniqueId { get; set; }

        /// <summary>
        /// Gets or sets the location of where the email attachments should be saved.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name = "TargetLocation")]
        public string TargetLocation { get; set; }

        /// <summary>
        /// Gets or sets the integration site identity.
        /// </summary>
        [DataMember(Order = 2, IsRequired = false, Name = "IntegrationSiteIdentity")]
        public IntegrationSiteIdentity2 IntegrationSiteIdentity { get; set; }

        /// <summary>
        /// Gets or sets the type of a target folder for an e-mail with default or kCapture processing method.
        /// </summary>
        [DataMember(Order = 3, IsRequired = false, Name = "TargetFolderTypeId")]
        public string TargetFolderTypeId { get; set; }
    }
}
