/*
 * Declares a DigitalAssistantRuleDataConfiguration collection that adds no members to
 * BaseCollection.
 */
#region Using Directives

using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// CollectionDataContract makes data contract serialization treat this type as a collection of
    /// its items.
    /// </summary>
    [CollectionDataContract]
    public class DigitalAssistantRuleDataConfigurationCollection : BaseCollection<DigitalAssistantRuleDataConfiguration>
    {
    }
}
