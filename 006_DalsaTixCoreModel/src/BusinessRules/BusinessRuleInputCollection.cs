/*
 * Serializable collection of business rule inputs with no members beyond its base class.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    [CollectionDataContract]
    public class BusinessRuleInputCollection : BaseCollection<BusinessRuleInput>
    {
    }
}
