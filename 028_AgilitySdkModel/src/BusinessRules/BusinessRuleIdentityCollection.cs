using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents a collection of BusinessRule.
    /// </summary>
    [CollectionDataContract(Name = "BusinessRuleIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleIdentityCollection : BaseCollection<BusinessRuleIdentity, DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity>
    {
    }
}
