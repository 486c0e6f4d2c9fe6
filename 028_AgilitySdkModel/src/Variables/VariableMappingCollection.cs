namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.VariableMappingCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "VariableMappingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableMappingCollection : BaseCollection<Agility.Sdk.Model.Variables.VariableMapping, DalsaTix.Core.Model.Variables.VariableMapping>
    {
    }
}
