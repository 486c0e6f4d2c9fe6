using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.Exchange
{
    /// <summary>
    /// Provides details about the retrieved email attachments.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "GetAttachmentsOutput")]
    public class GetAttachmentsOutput
    {
        /// <summary>
        /// Gets or sets the retrieved attachments.
        /// </summary>
        [DataMember(Order = 0, IsRequired = false, Name = "Attachments")]
        public Server.StringCollection Attachments { get; set; }

        /// <summary>
        /// Gets or sets the updated ID of the folder where the email is stored.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name = "UpdatedFolderId")]
        public string UpdatedFolderId { get; set; }
    }
}
