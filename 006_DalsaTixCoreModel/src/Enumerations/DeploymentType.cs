namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the type of deployment for the Target of a Deployment Package
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DeploymentType
    {
        /// <summary>
        /// Denotes the deployment type as production
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Production,

        /// <summary>
        /// Denotes the deployment type as additional
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Additional,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        SaaS,
        [System.Runtime.Serialization.EnumMember]
        SingleDeployment,
        // Member 007's TenantService names: the deployment of a tenant's live environment.
        [System.Runtime.Serialization.EnumMember]
        Live,
    }
}
