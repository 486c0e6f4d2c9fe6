using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.LinkedServers
{
    /// <summary>
    /// A collection of Linked Server Objects.
    /// </summary>
    [CollectionDataContractAttribute]
    public class LinkedServerCollection : BaseCollection<LinkedServer>
    {
    }
}
