using Core = DalsaTix.Core.Model;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents a BusinessRuleCalculation Collection
    /// </summary>
    [CollectionDataContract(Name = "BusinessRuleCalculationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleCalculationCollection : BaseCollection<BusinessRuleCalculation, DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculation>
    {
    }
}
