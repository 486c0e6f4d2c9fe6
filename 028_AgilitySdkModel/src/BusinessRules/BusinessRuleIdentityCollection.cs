using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents a collection of BusinessRule.
    /// </summary>
    [CollectionDataContract(Name = "BusinessRuleIdentityCollection", Namespace = CommonConstants.DataContractNamespace)]
    public class BusinessRuleIdentityCollection : BaseCollection<BusinessRuleIdentity, Server.Core.Model.BusinessRules.BusinessRuleIdentity>
    {
    }
}
