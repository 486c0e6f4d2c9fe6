using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Monitor
{
    /// <summary>
    /// Class to to hold the job overrun summary view
    /// </summary>
    [DataContract]
    public class JobOverrunSummary
    {
        /// <summary>
        /// Get or set the job Id.
        /// </summary>
        [DataMember]
        public string JobId
        {
            // Identifies the job whose milestone overran; kept as a string like the other ids
            // here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Process Id.
        /// </summary>
        [DataMember]
        public string ProcessId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Milestone name.
        /// </summary>
        [DataMember]
        public string MilestoneName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the milestone target date.
        /// </summary>
        [DataMember]
        public DateTime MilestoneTargetDate
        {
            // Compared against FinishTime to show the overrun; both are plain DateTime values with
            // no time zone conversion here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the alerttask data.
        /// </summary>
        [DataMember]
        public string AlertTaskData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the process owner id.
        /// </summary>
        [DataMember]
        public string ProcessOwnerId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the process verison.
        /// </summary>
        [DataMember]
        public double ProcessVersion
        {
            // Held as a double, so versions travel as numbers such as 1.5 rather than as text.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Cost.
        /// </summary>
        [DataMember]
        public double Cost
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Escalation id.
        /// </summary>
        [DataMember]
        public short EscalationId
        {
            // A short, so only values from -32768 to 32767 fit.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the FinishTime.
        /// </summary>
        [DataMember]
        public DateTime FinishTime
        {
            // A DateTime is a value type, so an unset finish time serializes as DateTime.MinValue
            // rather than null.
            get;
            set;
        }

    }
}
