using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Result of Sorting
	/// </summary>
	[DataContract]
	public class DocumentSortResult
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public DocumentSortResult()
		{
			// SortedDocuments starts empty so a result with no documents still holds an empty
			// list.
			SortedDocuments = new DocumentSummaryCollection();
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// True if all selected fields for sorting were found in all the documents
		/// </summary>
		[DataMember]
		public bool AllFieldsFound { get; set; }

		/// <summary>
		/// Sorted documents
		/// </summary>
		[DataMember]
		public DocumentSummaryCollection SortedDocuments { get; set; }
		#endregion
	}
}
