namespace Agility.Sdk.Model.LinkedServers
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.LinkedServers.BinaryMappingCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "BinaryMappingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BinaryMappingCollection : BaseCollection<Agility.Sdk.Model.LinkedServers.BinaryMapping, DalsaTix.Core.Model.LinkedServers.BinaryMapping>
    {
    }
}
