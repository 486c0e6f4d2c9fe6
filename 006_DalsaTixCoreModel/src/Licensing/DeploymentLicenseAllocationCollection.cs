/*
 * A serializable list of deployment license allocations, written out as a collection data
 * contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [CollectionDataContract]
    public class DeploymentLicenseAllocationCollection : List<DeploymentLicenseAllocation>
    { 
    }
}
