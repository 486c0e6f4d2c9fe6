using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    [CollectionDataContract]
    public class BusinessRuleIdentityCollection : BaseCollection<BusinessRuleIdentity>
    {
        /// <summary>
        /// Adds a business rule identity unless one with the same id and version is already in the collection.
        /// </summary>
        public void AddUnique(BusinessRuleIdentity businessRuleIdentity)
        {
            if (Find(x => x.Id == businessRuleIdentity.Id && x.Version == businessRuleIdentity.Version) == null)
            {
                this.Add(businessRuleIdentity);
            }
        }
    }
}
