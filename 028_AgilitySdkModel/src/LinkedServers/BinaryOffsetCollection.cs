namespace Agility.Sdk.Model.LinkedServers
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.LinkedServers.BinaryOffsetCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "BinaryOffsetCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BinaryOffsetCollection : BaseCollection<Agility.Sdk.Model.LinkedServers.BinaryOffset, DalsaTix.Core.Model.LinkedServers.BinaryOffset>
    {
    }
}
