/*
 * Declares the serializable collection of TenantLicenseExpiring items; all its behavior comes from
 * BaseCollection, parameterized with this contract type and the matching core type.
 */
using System.Runtime.Serialization;
using CoreTenants = DalsaTix.Core.Model.Tenants;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;
namespace Agility.Sdk.Model.Tenants
{
    using Core = DalsaTix.Core.Model;
    [CollectionDataContract(Name = "TenantLicenseExpiringCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantLicenseExpiringCollection : BaseCollection<TenantLicenseExpiring, CoreTenants.TenantLicenseExpiring>
    {
    }
}
