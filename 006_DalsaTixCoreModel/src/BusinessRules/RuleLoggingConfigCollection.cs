/*
 * Serializable collection of rule logging configurations with no members beyond its base class.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    [CollectionDataContract]
    public class RuleLoggingConfigCollection : BaseCollection<RuleLoggingConfig>
    {
    }
}
