using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Split document info collection
	/// </summary>
	[CollectionDataContract]
	public class SplitDocumentInfoCollection : BaseCollection<SplitDocumentInfo>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public SplitDocumentInfoCollection()
		{
		}
	}
}
