/*
 * Carries a search request's text together with a resource identity, a category identity and two
 * column names; all five properties are data-contract members, so each is serialized.
 */
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Search
{
	[DataContract]
	public class SearchTextFilter
	{

		public SearchTextFilter() { }

		[DataMember]
		public string SearchText { get; set; }

		[DataMember]
		public ResourceIdentity Resource { get; set; }

		[DataMember]
		public CategoryIdentity Category { get; set; }

		[DataMember]
		public string SearchColumn { get; set; }

		[DataMember]
		public string CategoryColumn { get; set; }
	}
}
