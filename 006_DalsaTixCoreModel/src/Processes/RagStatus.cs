namespace DalsaTix.Core.Model.Processes
{
    using Targets;
    using System.Runtime.Serialization;

    /// <summary>
    /// The rag status class to specifiy colors for sla status changes in a process.
    /// </summary>
    [DataContract]
    public class RagStatus
    {
        /// <summary>
        /// Gets or sets the SLA status2 threshold.
        /// </summary>
        /// <value>
        /// The SLA status2 threshold.
        /// </value>
        [DataMember]
        public Duration SlaStatus2Threshold { get; set; }

        /// <summary>
        /// Gets or sets the sla status3 threshold.
        /// </summary>
        /// <value>
        /// The sla status3 threshold.
        /// </value>
        [DataMember]
        public Duration SlaStatus3Threshold { get; set; }

        /// <summary>
        /// Gets or sets the sla status4 threshold.
        /// </summary>
        /// <value>
        /// The sla status4 threshold.
        /// </value>
        [DataMember]
        public Duration SlaStatus4Threshold { get; set; }

        /// <summary>
        /// Gets or sets the sla status5 threshold.
        /// </summary>
        /// <value>
        /// The sla status5 threshold.
        /// </value>
        [DataMember]
        public Duration SlaStatus5Threshold { get; set; }
    }
}
