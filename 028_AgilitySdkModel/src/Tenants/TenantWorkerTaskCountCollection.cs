/*
 * Declares the serializable collection of TenantWorkerTaskCount entries that
 * TenantWorkerTaskOverview holds; all its behavior comes from BaseCollection, parameterized with
 * the contract and core count types.
 */
using System.Runtime.Serialization;
using CoreTenants = DalsaTix.Core.Model.Tenants;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;
namespace Agility.Sdk.Model.Tenants
{
    using Core = DalsaTix.Core.Model;
    [CollectionDataContract(Name = "TenantWorkerTaskCountCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantWorkerTaskCountCollection : BaseCollection<TenantWorkerTaskCount, CoreTenants.TenantWorkerTaskCount>
    {
    }
}
