namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the different statuses of the deployments.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DeploymentScheduleStatusType
    {
        /// <summary>
        /// Deployment is in progress
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        InProgress,

        /// <summary>
        /// Deployment successfully completed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Completed,

        /// <summary>
        /// Deployment failed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Failed,
    }
}
