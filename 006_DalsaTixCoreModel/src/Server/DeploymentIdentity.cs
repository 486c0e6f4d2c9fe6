/*
 * Serializable pair of a numeric deployment type and a deployment name; with no constructor, they
 * start as zero and null.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;


namespace DalsaTix.Core.Model.Server
{   
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Server;

    [DataContract]
    public class DeploymentIdentity
    {
        [DataMember]
        public short DeploymentType { get; set; }
        
        [DataMember]
        public string DeploymentName { get; set; }
    }
}
