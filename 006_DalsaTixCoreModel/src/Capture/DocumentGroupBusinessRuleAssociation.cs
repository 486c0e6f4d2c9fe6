/*
 * Links one business rule to one document type with a free-text association string; the
 * constructor fills all three members so none start null.
 */
using System.Runtime.Serialization;
using System;

namespace DalsaTix.Core.Model.Capture
{
	[DataContract]
	public class DocumentGroupBusinessRuleAssociation
	{
		public DocumentGroupBusinessRuleAssociation()
		{
			BusinessRule = new BusinessRules.BusinessRuleIdentity();
			DocumentType = new DocumentTypeIdentity();
			AssociationInfo = string.Empty;
		}

		[DataMember]
		public BusinessRules.BusinessRuleIdentity BusinessRule { get; set; }

		[DataMember]
		public DocumentTypeIdentity DocumentType { get; set; }

		[DataMember]
		public String AssociationInfo { get; set; }
	}
}
