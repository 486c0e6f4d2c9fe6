namespace Agility.Sdk.Model.Email
{
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Core = DalsaTix.Core.Model.Email;

    /// <summary>
    /// Collection of <see cref="EmailAttachment"/> objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "EmailAttachmentCollection")]
    public class EmailAttachmentCollection : BaseCollection<EmailAttachment, Core::EmailAttachment>
    {
    }
}
