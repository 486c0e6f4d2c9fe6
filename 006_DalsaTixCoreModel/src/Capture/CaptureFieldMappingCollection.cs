using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Represents a collection of capture field mappings.
	/// </summary>
	[CollectionDataContract]
	public class CaptureFieldMappingCollection : BaseCollection<CaptureFieldMapping>
	{
	}
}
