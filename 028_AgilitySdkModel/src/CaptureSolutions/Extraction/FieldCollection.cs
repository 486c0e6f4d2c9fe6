using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Extraction
{
	/// <summary>
	/// Represents a collection of <see cref="Field"/> objects.
	/// </summary>
	[CollectionDataContract(Name = "FieldCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class FieldCollection : BaseCollection<Field, DalsaTix.Core.Model.CaptureSolutions.Extraction.Field>
	{
	}
}
