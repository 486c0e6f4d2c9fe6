/*
 * One grouped summary row: the grouping value, its aggregate and a hidden grouping value, all
 * typed object, plus a collection contract of such rows built on BaseCollection.
 */
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using System.Runtime.Serialization;



namespace DalsaTix.Core.Model.Jobs
{
	[DataContract]
	public class JobsSummary2
	{
		

		[DataMember]
		public object GroupByValue { get; set; }

		

		[DataMember]
		public object AggregateValue { get; set; }

		

		[DataMember]
		public object GroupByHiddenValue { get; set; }
	}

	

	/// <summary>
	/// Collection of summary rows, serialized as a list of JobsSummary2 items.
	/// </summary>
	[CollectionDataContract]
	public class JobsSummary2Collection : BaseCollection<JobsSummary2>
	{
            
	}
}
