/*
 * Gives a list of ParameterDetails the WCF collection contract ParameterDetailsCollection;
 * BusinessRuleData uses it for both its Inputs and Outputs.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    [CollectionDataContract(Name = "ParameterDetailsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ParameterDetailsCollection : BaseCollection<ParameterDetails, DalsaTix.Core.Model.BusinessRules.ParameterDetails>
    {
    }
}
