using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Rejected page collection
	/// </summary>
	[DataContract]
	public class RejectedPages
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public RejectedPages()
		{
			// PageIndexes starts empty, so a document with no rejected pages still carries a
			// usable list.
			PageIndexes = new PageIndexCollection();
		}

		/// <summary>
		/// If value is true then corresponding document has some rejected page
		/// </summary>
		[DataMember]
		public bool HasRejectedPage { get; set; }

		/// <summary>
		/// Rejected page's index
		/// </summary>
		[DataMember]
		public PageIndexCollection PageIndexes { get; set; }
	}
}
