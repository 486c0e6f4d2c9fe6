using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Classification
{
	/// <summary>
	/// Represents a collection of <see cref="ClassificationResult"/> objects.
	/// </summary>
	[CollectionDataContract(Name = "ClassificationResultCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ClassificationResultCollection : BaseCollection<ClassificationResult, DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationResult>
	{
	}
}
