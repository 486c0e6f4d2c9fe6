using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Describes a collection  BusinessRuleCalculationElement objects.
    /// </summary>
    [CollectionDataContract(Name = "BusinessRuleCalculationElementCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleCalculationElementCollection : BaseCollection<BusinessRuleCalculationElement, DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculationElement>
    { 
    }
}
