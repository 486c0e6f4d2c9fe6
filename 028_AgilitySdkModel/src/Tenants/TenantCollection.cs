using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// This data contract represents a collection of <see cref="DalsaTix.Core.Model.Tenants.Tenant"/>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Tenant", Justification = "valid term for us")]
    [CollectionDataContract(Name = "TenantCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantCollection : BaseCollection<Tenant, DalsaTix.Core.Model.Tenants.Tenant>
    {
    }
}
