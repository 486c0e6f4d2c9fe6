using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// RuleConditionCollection.
    /// </summary>
    [CollectionDataContract(Name = "RuleConditionCollection", Namespace = SdkNamespaces.ModelNamespace)]
    public class RuleConditionCollection : BaseCollection<RuleCondition, Server.Core.Model.BusinessRules.RuleCondition>
    {
    }
}
