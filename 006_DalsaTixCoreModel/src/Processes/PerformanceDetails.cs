using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// The Performancedetails object.
    /// </summary>
    [DataContract]
    public class PerformanceDetails
    {
        /// <summary>
        /// Gets or sets the process id.
        /// </summary>
        [DataMember]
        public string ProcessId
        {
            // Every member is a data member with no XML attributes, so only the data contract
            // serializer shapes this type.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Process version.
        /// </summary>
        [DataMember]
        public decimal Version
        {
            // Decimal here, while ProcessVersion and PredictiveModelEntity hold versions as
            // double, so moving a value between them needs a conversion.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Node ID.
        /// </summary>
        [DataMember]
        public short NodeId
        {
            // Short, so node ids range from -32768 to 32767.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the From Date for search range.
        /// </summary>
        [DataMember]
        public DateTime FromDate
        {
            // DateTime is a value type, so an unset range bound is DateTime.MinValue, not null.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the To Date for search range.
        /// </summary>
        [DataMember]
        public DateTime ToDate
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the last number of jobs.
        /// </summary>
        [DataMember]
        public int LastNumberJobs
        {
            // The integer counts, percentages and averages below default to zero when absent from
            // a message, so zero cannot be told apart from not supplied.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the occurrences percentage value.
        /// </summary>
        [DataMember]
        public int PercentOccurrences
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the number of jobs in duration.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InDuration", Justification = "Porting as is")]
        public int NumberOfJobsInDuration
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the number of jobs in cost.
        /// </summary>
        [DataMember]
        public int NumberOfJobsInCost
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the percentage in duration.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InDuration", Justification = "Porting as is")]
        public int PercentageInDuration
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the percentage in cost.
        /// </summary>
        [DataMember]
        public int PercentageInCost
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the jobs in range.
        /// </summary>
        [DataMember]
        public int JobsInRange
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the average duration.
        /// </summary>
        [DataMember]
        public int AverageDuration
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the average cost.
        /// </summary>
        [DataMember]
        public int AverageCost
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the average pending time.
        /// </summary>
        [DataMember]
        public int AveragePendingTime
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is use timeframe.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is use timeframe; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsUseTimeframe
        {
            // IsUseTimeframe and IsUseLastNumberOfJobs are independent flags; nothing here stops
            // both or neither being set.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is use last number of jobs.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is use last number of jobs; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsUseLastNumberOfJobs
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is archive finished jobs.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is archive finished jobs; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsArchiveFinishedJobs
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Node Statistics for each node.
        /// </summary>
        [DataMember]
        public PerformanceDetailsCollection NodeStatistics
        {
            // Holds more PerformanceDetails of the same type, so statistics can nest one level per
            // node; it is null unless a caller assigns it.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the number of node occurrences.
        /// </summary>
        [DataMember]
        public int NumberOfNodeOccurrences
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the number of nodes in duration.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InDuration", Justification = "Porting as is")]
        public int NumberOfNodesInDuration
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is show percentages.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is show percentages; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ShowPercentages
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is current version.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is current version; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsCurrentVersion
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the min version.
        /// </summary>
        /// <value>The min version.</value>
        [DataMember]
        public decimal MinVersion
        {
            // Nothing here keeps MinVersion at or below MaxVersion.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the max version.
        /// </summary>
        /// <value>The max version.</value>
        [DataMember]
        public decimal MaxVersion
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Performance details collection
    /// </summary>
    [CollectionDataContract]
    public class PerformanceDetailsCollection : BaseCollection<PerformanceDetails>
    { }
}
