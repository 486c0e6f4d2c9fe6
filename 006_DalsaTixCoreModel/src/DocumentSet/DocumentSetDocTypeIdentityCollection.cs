/*
 * Serializable collection of DocumentSetDocTypeIdentity items, with behavior inherited from
 * BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DocumentSet
{
    [CollectionDataContract]
    public class DocumentSetDocTypeIdentityCollection : BaseCollection<DocumentSetDocTypeIdentity>
    {
    }
}
