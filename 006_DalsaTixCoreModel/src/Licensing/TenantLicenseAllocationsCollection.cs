using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// A collection of tenants
    /// </summary>
    [CollectionDataContract]
    public class TenantLicenseAllocationsCollection : List<TenantLicenseAllocations> { }
}
