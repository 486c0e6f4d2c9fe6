/*
 * Groups the form, process, business-rule and classification-group links of a document group into
 * one serializable object whose four collections start empty.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	[DataContract]
	public class DocumentGroupAssociations
    {
		/// <summary>
		/// The data-contract serializer skips this constructor, so a deserialized instance holds
		/// only the collections present in the incoming data.
		/// </summary>
		public DocumentGroupAssociations()
		{
			AssociatedForms = new DocumentGroupFormAssociationCollection();
			AssociatedProcesses = new DocumentGroupProcessAssociationCollection();
			AssociatedRules = new DocumentGroupBusinessRuleAssociationCollection();
			AssociatedClassificationGroups = new ClassificationGroupIdentityCollection();
		}
		[DataMember]
		public DocumentGroupFormAssociationCollection AssociatedForms { get; set; }
		[DataMember]
		public DocumentGroupProcessAssociationCollection AssociatedProcesses { get; set; }
		[DataMember]
		public DocumentGroupBusinessRuleAssociationCollection AssociatedRules { get; set; }
		[DataMember]
		public ClassificationGroupIdentityCollection AssociatedClassificationGroups { get; set; }
    }
}
