using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// DocumentIdentity Collection
	/// </summary>
	[CollectionDataContract]
	public class DocumentIdentityCollection : BaseCollection<DocumentIdentity>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public DocumentIdentityCollection()
		{
		}
	}
}
