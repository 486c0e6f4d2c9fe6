namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// How much of a job a read returns: the job row alone or with its process.
    /// </summary>
    [DataContract]
    public enum JobDetailsLevel
    {
        [EnumMember]
        Job = 0,

        [EnumMember]
        Process = 1,
    }
}
