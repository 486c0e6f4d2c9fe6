namespace Agility.Sdk.Model.Navigation
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Navigation.ParamMappingCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ParamMappingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ParamMappingCollection : BaseCollection<Agility.Sdk.Model.Navigation.ParamMapping, DalsaTix.Core.Model.Navigation.ParamMapping>
    {
    }
}
