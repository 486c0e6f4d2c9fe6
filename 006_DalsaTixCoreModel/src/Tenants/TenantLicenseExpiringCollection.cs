/*
 * Declares the serializable collection contract for TenantLicenseExpiring entries.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [CollectionDataContract]
    public class TenantLicenseExpiringCollection : BaseCollection<TenantLicenseExpiring>
    {

    }
}
