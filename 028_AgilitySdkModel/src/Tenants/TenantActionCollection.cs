/*
 * Serialized collection contract for TenantAction items; BaseCollection, typed with the SDK and
 * core action types, provides all behaviour.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    [CollectionDataContract(Name = "TenantActionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantActionCollection : BaseCollection<TenantAction, DalsaTix.Core.Model.Tenants.TenantAction>
    {
    }
}
