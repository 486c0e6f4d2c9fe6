/*
 * Identifies a package for export by Id, Name and a double-typed version, along with a session id
 * and a deployment identity.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    [DataContract]
    public class SpaPackageExportInfo
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string SessionId { get; set; }

        [DataMember]
        public PackageDeploymentIdentity Deployment { get; set; }
    }
}
