/*
 * A collection contract of SDK EnvironmentIdentity items that adds no members. BaseCollection
 * supplies its behavior, with core EnvironmentIdentity as the paired item type.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    [CollectionDataContract(Name = "EnvironmentIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EnvironmentIdentityCollection : 
        BaseCollection<Sdk.Model.Tenants.EnvironmentIdentity, DalsaTix.Core.Model.Tenants.EnvironmentIdentity>
    {
    }
}
