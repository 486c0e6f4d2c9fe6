/*
 * Links one form to one document type with a free-text association string, all three set by the
 * constructor so none start null.
 */
using System.Runtime.Serialization;
using System;

namespace DalsaTix.Core.Model.Capture
{
	[DataContract]
	public class DocumentGroupFormAssociation
	{
		public DocumentGroupFormAssociation()
		{
			Form = new Forms.FormIdentity();
			DocumentType = new DocumentTypeIdentity();
			AssociationInfo = string.Empty;
		}

		[DataMember]
		public Forms.FormIdentity Form { get; set; }

		[DataMember]
		public DocumentTypeIdentity DocumentType { get; set; }

		[DataMember]
		public String AssociationInfo { get; set; }
	}
}
