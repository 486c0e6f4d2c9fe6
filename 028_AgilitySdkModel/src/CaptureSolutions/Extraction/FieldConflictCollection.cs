using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Extraction
{
	/// <summary>
	/// Represents a collection of <see cref="FieldConflict"/> objects.
	/// </summary>
	[CollectionDataContract(Name = "FieldConflictCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class FieldConflictCollection : BaseCollection<FieldConflict, DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldConflict>
	{
	}
}
