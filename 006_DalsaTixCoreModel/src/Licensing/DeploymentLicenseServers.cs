/*
 * Links a deployment type string to the primary and backup license servers used for it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class DeploymentLicenseServers
    {
        [DataMember]
        public string DeploymentType { get; set; }

        [DataMember]
        public LicenseServers LicenseServers { get; set; }
    }
}
