/*
 * Marks a list of TenantEnvironmentIdentity items as a data contract collection, so it can be
 * serialized as one list.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.Logging
{
    [CollectionDataContract]
    public class TenantEnvironmentIdentityCollection : BaseCollection<TenantEnvironmentIdentity>
    {
        public TenantEnvironmentIdentityCollection() { }
    }
}
