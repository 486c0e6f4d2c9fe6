namespace DalsaTix.Core.Model.Monitor
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// Cost duration overrun class.
    /// </summary>
    [DataContract]
    public class CostAndDurationOverrun
    {
        /// <summary>
        /// Gets or sets the expected cost.
        /// </summary>
        [DataMember]
        public double ExpectedCost { get; set; }

        /// <summary>
        /// Gets or sets the actual cost.
        /// </summary>
        [DataMember]
        public double ActualCost { get; set; }

        /// <summary>
        /// Gets or sets the expected finished time.
        /// </summary>
        [DataMember]
        public DateTime ExpectedFinishedTime { get; set; }

        /// <summary>
        /// Gets or sets the actual finished time.
        /// </summary>
        [DataMember]
        public DateTime ActualFinishedTime { get; set; }

        /// <summary>
        /// Gets or sets the jobid.
        /// </summary>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets the processidentifier.
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }
    }
}
