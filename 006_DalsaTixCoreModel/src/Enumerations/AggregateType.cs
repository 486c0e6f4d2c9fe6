namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration of <see cref="AggregateType"/> types
    /// </summary>
    [DataContract]
    public enum AggregateType
    {
        /// <summary>
        /// Count aggregate of <see cref="AggregateType"/>
        /// </summary>
        [EnumMember]
        CountAggregate,

        /// <summary>
        /// Sum aggregates of <see cref="AggregateType"/>
        /// </summary>
        [EnumMember]
        SumAggregate,

        /// <summary>
        /// Average aggregates of <see cref="AggregateType"/>
        /// </summary>
        [EnumMember]
        AverageAggregate,

        /// <summary>
        /// Minimum aggregates of <see cref="AggregateType"/>
        /// </summary>
        [EnumMember]
        MinAggregate,

        /// <summary>
        /// Maximum aggregates of <see cref="AggregateType"/>
        /// </summary>
        [EnumMember]
        MaxAggregate,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Activity,
        [EnumMember]
        CommonApplicationServerNotUsed,
        [EnumMember]
        SummaryOfSummaries,
        [EnumMember]
        Worklist,
        [EnumMember]
        AggregateByCapability = CountAggregate,
        [EnumMember]
        AggregateByDepartment = SumAggregate,
        [EnumMember]
        AggregateByResource = AverageAggregate,
        [EnumMember]
        AggregateByRole = MinAggregate,
        [EnumMember]
        AggregateBySystem = MaxAggregate,
        // Member 007's JobService names: no aggregate.
        [EnumMember]
        None = 14,
    }
}
