namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.VariableAssociationCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "VariableAssociationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableAssociationCollection : BaseCollection<Agility.Sdk.Model.Variables.VariableAssociation, DalsaTix.Core.Model.Variables.VariableAssociation>
    {
    }
}
