using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// PageProperties collection
	/// </summary>
	[CollectionDataContract]
	public class PagePropertiesCollection : BaseCollection<PageProperties>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public PagePropertiesCollection()
		{
		}
	}
}
