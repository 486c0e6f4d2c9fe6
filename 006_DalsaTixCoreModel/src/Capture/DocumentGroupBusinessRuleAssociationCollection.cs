/*
 * Serializable list of business-rule associations that can skip adding entries already present.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	[CollectionDataContract]
	public class DocumentGroupBusinessRuleAssociationCollection : BaseCollection<DocumentGroupBusinessRuleAssociation>
	{
		/// <summary>
		/// Adds the association only when no existing entry matches on AssociationInfo, document
		/// type name and business rule name together, using case-sensitive string equality; ids are
		/// not compared.
		/// </summary>
		public void AddUniqueBusinessRuleAssociation(DocumentGroupBusinessRuleAssociation documentGroupBusinessRuleAssociation)
		{
			DocumentGroupBusinessRuleAssociation testResult = Find(delegate(DocumentGroupBusinessRuleAssociation x)
			{
				return
					x.AssociationInfo == documentGroupBusinessRuleAssociation.AssociationInfo &&
					x.DocumentType.Name == documentGroupBusinessRuleAssociation.DocumentType.Name &&
					x.BusinessRule.Name == documentGroupBusinessRuleAssociation.BusinessRule.Name;
			});
			if (testResult == null) { Add(documentGroupBusinessRuleAssociation); }
		}
	}
}
