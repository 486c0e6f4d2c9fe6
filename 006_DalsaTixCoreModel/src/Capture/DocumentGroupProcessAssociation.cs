/*
 * Links one process to one document type with a free-text association string; the constructor
 * gives each member a value so none start null.
 */
using System.Runtime.Serialization;
using System;

namespace DalsaTix.Core.Model.Capture
{
	[DataContract]
	public class DocumentGroupProcessAssociation
	{
		public DocumentGroupProcessAssociation()
		{
			Process = new Processes.ProcessIdentity();
			DocumentType = new DocumentTypeIdentity();
			AssociationInfo = string.Empty;
		}

		[DataMember]
		public Processes.ProcessIdentity Process { get; set; }

		[DataMember]
		public DocumentTypeIdentity DocumentType { get; set; }

		[DataMember]
		public String AssociationInfo { get; set; }
	}
}
