namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represent the Job type of the Live Job
    /// </summary>
    [DataContract]
    public enum JobType
    {
        /// <summary>
        /// NormalJob is 0, so an unset JobType reads as NormalJob.
        /// </summary>
        [EnumMember]
        [Description("Normal Job")]
        NormalJob = 0,
        [EnumMember]
        [Description("Case Instance")]
        CaseInstance = 1,
        [EnumMember]
        [Description("Associated Job")]
        AssociatedJob = 2,
        [EnumMember]
        [Description("Sub Job")]
        SubJob = 3,
        [EnumMember]
        [Description("Business Rule")]
        BusinessRule = 4
    }
}
