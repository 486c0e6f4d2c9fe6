using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Represents the Collection of RuleLoggingConfig for a particular tenant
    /// </summary>
    [CollectionDataContract(Name = "RuleLoggingConfigCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuleLoggingConfigCollection : BaseCollection<RuleLoggingConfig, DalsaTix.Core.Model.BusinessRules.RuleLoggingConfig>
    {
    }
}
