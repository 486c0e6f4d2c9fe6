using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Classification
{
	/// <summary>
	/// Represents a collection of <see cref="ClassificationTrainingResult"/> objects.
	/// </summary>
	[CollectionDataContract(Name = "ClassificationTrainingResultCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ClassificationTrainingResultCollection : BaseCollection<ClassificationTrainingResult, DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingResult>
	{
	}
}
