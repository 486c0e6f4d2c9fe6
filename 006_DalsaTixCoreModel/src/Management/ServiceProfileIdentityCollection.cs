using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Management
{
    /// <summary>
    /// A collection of Service Profile objects.
    /// </summary>
    [CollectionDataContractAttribute]
    public class ServiceProfileIdentityCollection : BaseCollection<ServiceProfileIdentity>
    {
    }
}
