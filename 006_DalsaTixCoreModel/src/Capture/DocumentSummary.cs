using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Summary of the document
	/// </summary>
	[DataContract]
	public class DocumentSummary
	{
		/// <summary>
		/// instance Id
		/// </summary>
		[DataMember]
		public string InstanceId { get; set; }

		/// <summary>
		/// Name
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// ParentId
		/// </summary>
		[DataMember]
		public string ParentId { get; set; }

		/// <summary>
		/// Type
		/// </summary>
		[DataMember]
		public string DocumentType { get; set; }

		/// <summary>
		/// Value of the first indexed field
		/// </summary>
		[DataMember]
		public object Field1Value { get; set; }

		/// <summary>
		/// Value of the second indexed field
		/// </summary>
		[DataMember]
		public object Field2Value { get; set; }

		/// <summary>
		/// Value of the third indexed field
		/// </summary>
		[DataMember]
		public object Field3Value { get; set; }
	}
}
