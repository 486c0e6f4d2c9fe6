/*
 * Serializable collection of mapped items that adds nothing to BaseCollection.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{

	using System.Runtime.Serialization;

	[CollectionDataContract]
	public class MappedItemCollection : BaseCollection<MappedItem> 
	{ 
	}
}
