using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Represents the summary of Jobs. This is used to hold the results returned by Job Analytics APIs.
    /// </summary>
    [DataContract]
    public class JobsSummary
    {
        #region Properties

        /// <summary>
        /// Holds the value of the first column by which the jobs results are grouped.
        /// </summary>
        [DataMember]
        public object GroupByValue { get; set; }

        /// <summary>
        /// Holds the value of the second column by which the jobs results are grouped.
        /// </summary>
        [DataMember]
        public object GroupByValue2 { get; set; }

        /// <summary>
        /// Holds the result of the number of jobs calulated for the groups
        /// </summary>
        [DataMember]
        public object AggregateValue { get; set; }

        /// <summary>
        /// Holds the value of the hidden column by which the jobs results are grouped.
        /// </summary>
        [DataMember]
        public object GroupByHiddenValue { get; set; }

        /// <summary>
        /// Holds the value of the Id of the Process the job belongs to.
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }

        /// <summary>
        /// Holds the value of the Version of the Process the job belongs to.
        /// </summary>
        [DataMember]
        public double Version { get; set; }
        #endregion
    }
}
