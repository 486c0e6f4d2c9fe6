/*
 * Lists the fields a job count can be filtered by, serialized by member name through the data
 * contract. The values are plain numbers, not bits. Values 1–4 and 6–8 equal the numbers
 * JobStandardField gives its status, creation time, creator, finish time, process name, version
 * and priority fields. No member here uses 5.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the JobFilteringData to fetch total number of jobs
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "This is not a bitwise flag enum")]
    public enum JobFilterData
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Status = 1,
        [EnumMember]
        CreationTimeRange = 2,
        [EnumMember]
        Creator = 3,
        [EnumMember]
        FinishTimeRange = 4,
        [EnumMember]
        Process = 6,
        [EnumMember]
        Version = 7,
        [EnumMember]
        Priority = 8,
        [EnumMember]
        DueDateRange = 9,
        [EnumMember]
        JobOwner = 10,
        [EnumMember]
        State = 11,
        [EnumMember]
        CaseRef = 12,
        /// <summary>
        /// Alias of CreationTimeRange: both are 2, so code reading the value cannot tell which name
        /// was used.
        /// </summary>
        [EnumMember]
        StartDateTime = CreationTimeRange,
    }
}
