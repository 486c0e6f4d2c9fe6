using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Lookups
{
    [CollectionDataContract]
    public class LookupIdentityCollection : BaseCollection<LookupIdentity>
    {
    }
}
