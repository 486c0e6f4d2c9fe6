namespace DalsaTix.Core.Model.Search
{
	using System.Runtime.Serialization;
	using DalsaTix.Core.Model.Categories;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Skins;

	#region Search Artifacts Result 

	/// <summary>
	/// This class is used to transfer a collection of <see cref="SearchArtifactsResult"/> objects.
	/// </summary>
	[CollectionDataContract]
	public class SearchArtifactsResultCollection : BaseCollection<SearchArtifactsResult> { }

	#endregion Search Artifacts Result
}
