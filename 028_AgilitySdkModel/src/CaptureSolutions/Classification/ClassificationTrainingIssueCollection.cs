using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Classification
{
	/// <summary>
	/// Represents a collection of <see cref="Agility.Sdk.Model.CaptureSolutions.Classification.ClassificationTrainingIssue"/> objects.
	/// </summary>
	[CollectionDataContract(Name = "ClassificationTrainingIssueCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ClassificationTrainingIssueCollection : BaseCollection<ClassificationTrainingIssue, DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingIssue>
	{
	}
}
