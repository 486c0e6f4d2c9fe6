using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    [CollectionDataContract]
    public class BusinessRuleIdentityCollection : BaseCollection<BusinessRuleIdentity>
    {
        /// <summary>
        /// Adds a business rule identity unless one with the same Id is already present.
        /// </summary>
        /// <param name="businessRuleIdentity">The business rule identity to be added.</param>
        public void AddUnique(BusinessRuleIdentity businessRuleIdentity)
        {
            if (businessRuleIdentity != null && Find(x => x.Id == businessRuleIdentity.Id) == null)
            {
                this.Add(businessRuleIdentity);
            }
        }

        /// <summary>
        /// Adds the business rule identities that are not present yet.
        /// </summary>
        /// <param name="businessRuleIdentities">The business rule identities to be added.</param>
        public void AddUniqueRange(BusinessRuleIdentityCollection businessRuleIdentities)
        {
            if (businessRuleIdentities != null)
            {
                foreach (BusinessRuleIdentity businessRuleIdentity in businessRuleIdentities)
                {
                    AddUnique(businessRuleIdentity);
                }
            }
        }
    }
}
