/*
 * A serializable list of tenant environments, built on the shared BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [CollectionDataContract]
    public class TenantEnvironmentCollection : BaseCollection<TenantEnvironment>
    {
    }
}
