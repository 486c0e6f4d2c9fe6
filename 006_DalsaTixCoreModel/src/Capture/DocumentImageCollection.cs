using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Represents a collection of document images.
	/// </summary>
	[CollectionDataContract]
	public class DocumentImageCollection : BaseCollection<DocumentImage>
	{
    }
}
