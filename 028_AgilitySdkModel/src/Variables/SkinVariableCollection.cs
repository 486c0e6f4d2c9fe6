namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.SkinVariableCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "SkinVariableCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkinVariableCollection : BaseCollection<Agility.Sdk.Model.Variables.SkinVariable, DalsaTix.Core.Model.Variables.SkinVariable>
    {
    }
}
