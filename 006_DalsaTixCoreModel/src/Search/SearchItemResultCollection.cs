namespace DalsaTix.Core.Model.Search
{
	using System.Runtime.Serialization;

	#region Search Item Result

	/// <summary>
	/// This class is used to transfer a collection of <see cref="SearchItemResult"/> objects.
	/// </summary>
	[CollectionDataContract]
	public class SearchItemResultCollection : BaseCollection<SearchItemResult> { }

	#endregion Search Item Result
}
