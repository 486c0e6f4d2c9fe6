namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// How an activity summary groups its activities (JobActivitySummaryFilter.Grouping).
    /// </summary>
    [DataContract]
    public enum GroupingMode
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        ProcessWorkType = 1,
    }
}
