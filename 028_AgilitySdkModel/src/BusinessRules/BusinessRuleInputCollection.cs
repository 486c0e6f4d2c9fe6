using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents a collection of BusinessRuleInput.
    /// </summary>
    [CollectionDataContract(Name = "BusinessRuleInputCollection", Namespace = CommonConstants.DataContractNamespace)]
    public class BusinessRuleInputCollection : BaseCollection<BusinessRuleInput, Server.Core.Model.BusinessRules.BusinessRuleInput>
    {
    }
}
