using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Holds service standards for a Job.
    /// </summary>
    [DataContract]
    public class JobServiceStandards
    {
        #region Properties

        /// <summary>
        /// Holds the value of finish time for a job.
        /// </summary>
        [DataMember]
        public DateTime FinishTime { get; set; }

        /// <summary>
        /// Holds the value of expected finish time for a job.
        /// </summary>
        [DataMember]
        public DateTime ExpectedFinishTime { get; set; }

        /// <summary>
        /// Hold the value of duration overrun for a job.
        /// </summary>
        [DataMember]
        public short DurationOverrun { get; set; }

        /// <summary>
        /// Holds the value of actual budget for a job.
        /// </summary>
        [DataMember]
        public double ActualBudget { get; set; }
        #endregion
    }
}
