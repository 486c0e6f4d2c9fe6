/*
 * Holds a work pattern's days; GetDay scans it by weekday, and SetDay replaces entries.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessCalendars
{
	[CollectionDataContract]
	public class WorkPatternDayCollection : BaseCollection<WorkPatternDay>
	{
	}
}
