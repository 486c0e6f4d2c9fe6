using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	/// <summary>
	/// A collection of ResourceSummary objects.
	/// </summary>
	[CollectionDataContract]
	public class ResourceSummaryCollection: BaseCollection<ResourceSummary>
	{
	}
}
