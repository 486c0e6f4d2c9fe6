/*
 * Serializable list of process associations, adding nothing to its base collection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	[CollectionDataContract]
	public class DocumentGroupProcessAssociationCollection : BaseCollection<DocumentGroupProcessAssociation>
	{
	}
}
