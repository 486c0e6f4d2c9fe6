namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The calculation an activity summary makes over its aggregate field
    /// (JobActivitySummaryFilter.AggregateType).
    /// </summary>
    [DataContract]
    public enum AggregateFieldCalculationMode
    {
        [EnumMember]
        None = 0,
    }
}
