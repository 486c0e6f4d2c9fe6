/*
 * A serializable list of tenant license data, built on the shared BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [CollectionDataContract]
    public class TenantLicenseDataCollection : BaseCollection<TenantLicenseData>
    {
    }
}
