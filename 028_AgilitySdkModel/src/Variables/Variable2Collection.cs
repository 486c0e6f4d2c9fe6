namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.VariableCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "Variable2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Variable2Collection : BaseCollection<Agility.Sdk.Model.Variables.Variable2, DalsaTix.Core.Model.Variables.Variable>
    {
    }
}
