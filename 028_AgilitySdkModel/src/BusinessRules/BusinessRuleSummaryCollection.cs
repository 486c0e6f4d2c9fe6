using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Represents a Collection of BusinessRuleSummary
    /// </summary>
    [CollectionDataContract(Name = "BusinessRuleSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleSummaryCollection : BaseCollection<BusinessRuleSummary, DalsaTix.Core.Model.BusinessRules.BusinessRuleSummary>
    {
    }
}
