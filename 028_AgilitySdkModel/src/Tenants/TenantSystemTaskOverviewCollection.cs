/*
 * Declares the serializable collection of TenantSystemTaskOverview items; all its behavior comes
 * from BaseCollection, parameterized with this contract type and the matching core overview type.
 */
using System.Runtime.Serialization;
using CoreTenants = DalsaTix.Core.Model.Tenants;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;
namespace Agility.Sdk.Model.Tenants
{
    using Core = DalsaTix.Core.Model;
    [CollectionDataContract(Name = "TenantSystemTaskOverviewCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantSystemTaskOverviewCollection : BaseCollection<TenantSystemTaskOverview, CoreTenants.TenantSystemTaskOverview>
    {
    }
}
