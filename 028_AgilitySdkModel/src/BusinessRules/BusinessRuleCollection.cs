using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{ 
    /// <summary>
    /// Describes a collection  BusinessRule objects.
    /// </summary>
    [CollectionDataContract(Name = "BusinessRuleCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleCollection : BaseCollection<BusinessRule, DalsaTix.Core.Model.BusinessRules.BusinessRule>
    { 
    }
}
