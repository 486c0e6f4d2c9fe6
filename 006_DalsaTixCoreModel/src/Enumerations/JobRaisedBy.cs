/*
 * Records what caused a job to be raised, numbered by position from None at 0 to Process at 8, so
 * reordering members changes the stored numbers.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the reason for raising of job.
    /// </summary>
    public enum JobRaisedBy
    {
        [EnumMember]
        None,
        [EnumMember]
        ServerException,
        [EnumMember]
        ProcessException,
        [EnumMember]
        Trigger,
        [EnumMember]
        Alert,
        [EnumMember]
        DocumentSet,
        [EnumMember]
        Document,
        [EnumMember]
        Monitor,
        [EnumMember]
        Process,
    }
}
