using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Extraction
{
	/// <summary>
	/// Represents a collection of <see cref="ExtractionTrainingResult"/> objects.
	/// </summary>
	[CollectionDataContract(Name = "ExtractionTrainingResultCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ExtractionTrainingResultCollection : BaseCollection<ExtractionTrainingResult, DalsaTix.Core.Model.CaptureSolutions.Extraction.ExtractionTrainingResult>
	{
	}
}
