namespace Agility.Sdk.Model.LinkedServers
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.LinkedServers.LinkedServerIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "LinkedServerIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LinkedServerIdentityCollection : BaseCollection<Agility.Sdk.Model.LinkedServers.LinkedServerIdentity, DalsaTix.Core.Model.LinkedServers.LinkedServerIdentity>
    {
    }
}
