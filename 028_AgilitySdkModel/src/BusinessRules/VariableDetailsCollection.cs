using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Variable Details Collection.
    /// </summary>
    [CollectionDataContract(Name = "VariableDetailsCollection", Namespace = SdkNamespaces.ModelNamespace)]
    public class VariableDetailsCollection : BaseCollection<VariableDetails, Server.Core.Model.BusinessRules.VariableDetails>
    {
    }
}
