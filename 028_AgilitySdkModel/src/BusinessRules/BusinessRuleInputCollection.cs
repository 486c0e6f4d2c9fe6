using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents a collection of BusinessRuleInput.
    /// </summary>
    [CollectionDataContract(Name = "BusinessRuleInputCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleInputCollection : BaseCollection<BusinessRuleInput, DalsaTix.Core.Model.BusinessRules.BusinessRuleInput>
    {
    }
}
