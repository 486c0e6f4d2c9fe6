using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// object model for DecisionTableCondition collection.
    /// </summary>
    [CollectionDataContract(Name = "DecisionTableConditionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DecisionTableConditionCollection : BaseCollection<DecisionTableCondition, DalsaTix.Core.Model.BusinessRules.DecisionTableCondition>
    {
        /// <summary>
        /// Initializes a new instance of DecisionTableConditionCollection class.
        /// </summary>
        public DecisionTableConditionCollection()
        {
        }
    }
}
