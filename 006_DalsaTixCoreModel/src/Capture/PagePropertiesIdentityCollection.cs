using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// PageProperties identity collection
	/// </summary>
	[CollectionDataContract]
	public class PagePropertiesIdentityCollection : BaseCollection<PagePropertiesIdentity>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public PagePropertiesIdentityCollection()
		{
		}
	}
}
