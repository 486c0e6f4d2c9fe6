/*
 * Data-contract collection that serializes a set of WorkPattern objects as one list.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessCalendars
{
	[CollectionDataContract]
	public class WorkPatternCollection : BaseCollection<WorkPattern>
	{
	}
}
