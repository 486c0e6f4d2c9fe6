namespace Agility.Sdk.Model.Attachments
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Attachments.AttachmentCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AttachmentCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AttachmentCollection : BaseCollection<Agility.Sdk.Model.Attachments.Attachment, DalsaTix.Core.Model.Attachments.Attachment>
    {
    }
}
