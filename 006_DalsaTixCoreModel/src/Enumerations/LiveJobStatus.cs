namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Statuses of a live job (JOB.STATUS) that end its work, with the values of the
    /// corresponding <see cref="JobStatus"/> members.
    /// </summary>
    [DataContract]
    public enum LiveJobStatus
    {
        [EnumMember]
        JobCompleted = (int)JobStatus.Completed,

        [EnumMember]
        JobTerminated = (int)JobStatus.Terminated,

        [EnumMember]
        JobTerminating = (int)JobStatus.Terminating,
    }
}
