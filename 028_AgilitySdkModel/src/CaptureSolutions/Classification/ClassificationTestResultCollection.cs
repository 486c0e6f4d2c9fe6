using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Classification
{
	/// <summary>
	/// Represents a collection of <see cref="ClassificationTestResult"/> objects.
	/// </summary>
	[CollectionDataContract(Name = "ClassificationTestResultCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ClassificationTestResultCollection : BaseCollection<ClassificationTestResult, DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTestResult>
	{
	}
}
