using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Variable Details Collection.
    /// </summary>
    [CollectionDataContract(Name = "VariableDetailsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableDetailsCollection : BaseCollection<VariableDetails, DalsaTix.Core.Model.BusinessRules.VariableDetails>
    {
    }
}
