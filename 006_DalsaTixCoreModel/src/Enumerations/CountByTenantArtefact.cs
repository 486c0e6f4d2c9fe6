using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Count tenant artifact
    /// </summary>
    [DataContract]
    public enum CountByTenantArtefact
    {
        /// <summary>
        /// Tenant code
        /// </summary>
        [EnumMember]
        TenantCode,
        /// <summary>
        /// DeploymentName
        /// </summary>
        [EnumMember]
        DeploymentName,
        /// <summary>
        /// Environment name
        /// </summary>
        [EnumMember]
        EnvironmentName,
        /// <summary>
        /// Status
        /// </summary>
        [EnumMember]
        Status,
        /// <summary>
        /// Machine name
        /// </summary>
        [EnumMember]
        MachineName,
        /// <summary>
        /// Design type
        /// </summary>
        [EnumMember]
        DesignTimeType,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Deployment,
        [EnumMember]
        Environment,
        [EnumMember]
        Machine,
        [EnumMember]
        ModelingElement,
        [EnumMember]
        Tenant,
    }
}
