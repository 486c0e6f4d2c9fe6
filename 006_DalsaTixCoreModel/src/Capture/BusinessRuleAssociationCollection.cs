using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class represents a collection of BusinessRuleAssociation objects.
    /// </summary>
    [CollectionDataContract]
    public class BusinessRuleAssociationCollection : BaseCollection<BusinessRuleAssociation>
    {
        /// <summary>
        /// Adds the unique business rule association.
        /// </summary>
        /// <param name="businessRuleAssociation">The business rule association.</param>
        public void AddUniqueBusinessRuleAssociation(BusinessRuleAssociation businessRuleAssociation)
        {
            // Duplicates are matched on AssociationInfo equality plus the rule's name, so the same
            // rule name under different association info is added again.
            if (Find(x => (x.AssociationInfo == businessRuleAssociation.AssociationInfo) && (x.RuleIdentity.Name == businessRuleAssociation.RuleIdentity.Name)) == null)
            {
                Add(businessRuleAssociation);
            }
        }
    }
}
