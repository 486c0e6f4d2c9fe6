namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    ///     Provides schedule type
    /// </summary>
    [DataContract]
    public enum ScheduleType
    {
        /// <summary>
        ///     Value representing job schedule
        /// </summary>
        [EnumMember]
        JobSchedule,

        /// <summary>
        ///     Value representing deployment schedule
        /// </summary>
        [EnumMember]
        DeploymentSchedule,
        [EnumMember]
        BusinessProcess = JobSchedule,
        [EnumMember]
        OnEvent = 6,
    }
}
