/*
 * A serializable list of tenant database servers, built on the shared BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [CollectionDataContract]
    public class TenantDBServerCollection : BaseCollection<TenantDBServer>
    {
    }
}
