/*
 * A list of DocumentRecipient items that serializes as a data contract collection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.Garrotix
{
    [CollectionDataContract]
    public class DocumentRecipientCollection : BaseCollection<DocumentRecipient>
    {
    }
}
