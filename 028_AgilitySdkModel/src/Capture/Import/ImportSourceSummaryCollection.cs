namespace Agility.Sdk.Model.Capture.Import
{
	using System.Runtime.Serialization;
	using DalsaTix.Core.Model;

	/// <summary>
	/// Defines a Generic Collection for ImportSourceSummary
	/// </summary>
	[CollectionDataContract(Name = "ImportSourceSummaryCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ImportSourceSummaryCollection : BaseCollection<ImportSourceSummary, DalsaTix.Core.Model.Capture.Import.ImportSourceSummary>
	{

	}
}
