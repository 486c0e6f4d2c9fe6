using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// DocumentTypeGroup collection
	/// </summary>
	[CollectionDataContract]
	public class DocumentTypeGroupCollection : BaseCollection<DocumentTypeGroup>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public DocumentTypeGroupCollection()
		{
		}
	}
}
