/*
 * Data contract pairing a capture document type with the collection of its capture fields.
 */
using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Export
{
	#region DocumentTypeCaptureFieldsOutput
	[DataContract]
	public class DocumentTypeCaptureFieldsOutput
    {
		/// <summary>
		/// Constructs a new DocumentTypeCaptureFieldsOutput type.
		/// </summary>
		public DocumentTypeCaptureFieldsOutput()
        {
			// Makes CaptureFields non-null on a newly built instance, while DocumentType starts
			// null.
			CaptureFields = new CaptureFieldCollection();
        }
		[DataMember]
		public CaptureFieldCollection CaptureFields { get; set; }

		[DataMember]
		public Capture.DocumentType DocumentType { get; set; }
	}
	#endregion DocumentTypeCaptureFieldsOutput
}
