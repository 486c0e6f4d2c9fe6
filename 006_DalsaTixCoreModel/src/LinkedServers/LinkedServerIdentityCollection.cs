using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.LinkedServers
{
    /// <summary>
    /// A collection object of limited connection string information.
    /// </summary>
    [CollectionDataContractAttribute]
    public class LinkedServerIdentityCollection : BaseCollection<LinkedServerIdentity>
    {
    }
}
