using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Document summary collection
	/// </summary>
	[CollectionDataContract]
	public class DocumentSummaryCollection : BaseCollection<DocumentSummary>
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public DocumentSummaryCollection()
		{
		}
		#endregion
	}
}
