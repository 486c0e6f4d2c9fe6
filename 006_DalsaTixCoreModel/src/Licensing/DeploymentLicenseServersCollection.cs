/*
 * A serializable list of DeploymentLicenseServers entries, written out as a collection data
 * contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [CollectionDataContract]
    public class DeploymentLicenseServersCollection : List<DeploymentLicenseServers>
    {
    }
}
