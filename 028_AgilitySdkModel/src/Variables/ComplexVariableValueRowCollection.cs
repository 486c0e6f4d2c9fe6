namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.ComplexVariableValueRowCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ComplexVariableValueRowCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ComplexVariableValueRowCollection : BaseCollection<Agility.Sdk.Model.Variables.ComplexVariableValueRow, DalsaTix.Core.Model.Variables.ComplexVariableValueRow>
    {
    }
}
