/*
 * A collection of Blob items that adds nothing to BaseCollection.
 */
namespace DalsaTix.Core.Model.Azure
{
    public class BlobCollection : BaseCollection<Blob>
	{
	}
}
