using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// RuleConditionCollection.
    /// </summary>
    [CollectionDataContract(Name = "RuleConditionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuleConditionCollection : BaseCollection<RuleCondition, DalsaTix.Core.Model.BusinessRules.RuleCondition>
    {
    }
}
