using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Represents a BusinessRuleCalculation Collection
    /// </summary>
    [CollectionDataContract(Name = "BusinessRuleCalculationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleCalculationCollection : BaseCollection<BusinessRuleCalculation, DalsaTix.Core.Model.BusinessRules.BusinessRuleCalculation>
    {
    }
}
