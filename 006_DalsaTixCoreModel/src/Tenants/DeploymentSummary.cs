/*
 * Describes one deployment as a flat set of strings in a data contract: product version, host
 * name, deployment name, website base name and the ids of two service profiles.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using System.Data.SqlClient;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Management;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Security;



    [DataContract]
    public class DeploymentSummary
    {
        public DeploymentSummary()
        {
        }

        // summary
        [DataMember]
        public String ProductVersion { get; set; }

        [DataMember]
        public String HostName { get; set; }

        [DataMember]
        public String DeploymentName { get; set; }

        [DataMember]
        public String WebsiteBaseName { get; set; }

        /// <summary>
        /// Only the profile id travels here, as a string rather than the profile itself, and the
        /// same holds for TransServerServiceProfileId below.
        /// </summary>
        [DataMember]
        public String CoreWorkerServiceProfileId { get; set; }

        [DataMember]
        public String TransServerServiceProfileId { get; set; }
    }
}
