/*
 * Serializable collection of DocumentSetDocType items, with behavior inherited from
 * BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DocumentSet
{
	[CollectionDataContract]
	public class DocumentSetDocTypeCollection : BaseCollection<DocumentSetDocType>
    {
    }
}
