/*
 * Serializable collection of MonthName entries, built on the shared BaseCollection base type.
 */
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Capture.Formatting
{
	#region MonthNameCollection

	[CollectionDataContract]
	public class MonthNameCollection : DalsaTix.Core.Model.BaseCollection<MonthName>
	{
	}

	#endregion
}
