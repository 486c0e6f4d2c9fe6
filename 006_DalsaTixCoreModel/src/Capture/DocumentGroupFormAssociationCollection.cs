/*
 * Serializable list of form associations with no members beyond its base collection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	[CollectionDataContract]
	public class DocumentGroupFormAssociationCollection : BaseCollection<DocumentGroupFormAssociation>
	{
	}
}
