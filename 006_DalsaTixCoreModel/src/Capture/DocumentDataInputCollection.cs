using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Document data input collection
	/// </summary>
	[CollectionDataContract]
	public class DocumentDataInputCollection : BaseCollection<DocumentDataInput>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public DocumentDataInputCollection()
		{
		}
	}
}
