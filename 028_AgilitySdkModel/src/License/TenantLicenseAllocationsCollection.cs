/*
 * Serializable collection of per-tenant license allocation records. It has no members of its own
 * and gets storage and conversion from the generic base bound to the SDK and core types.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Licensing;

namespace Agility.Sdk.Model.License
{
    [CollectionDataContract(Name = "TenantLicenseAllocationsCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantLicenseAllocationsCollection : BaseCollection<TenantLicenseAllocations, DalsaTix.Core.Model.Licensing.TenantLicenseAllocations>
    {
        #region Constructor Declaration
        public TenantLicenseAllocationsCollection()
        { 
        }
        #endregion
    }
}
