namespace DalsaTix.Core.Model.Monitor
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Activity Overrun Summary Class
    /// </summary>
    [DataContract]
    public class ActivityOverrunSummary
    {
        /// <summary>
        /// Gets or sets the job Identifier.
        /// </summary>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets the embedded process count.
        /// </summary>
        [DataMember]
        public short EmbeddedProcessCount { get; set; }

        /// <summary>
        /// Gets or sets the node id.
        /// </summary>
        [DataMember]
        public short NodeId { get; set; }

        /// <summary>
        /// Gets or sets the node name.
        /// </summary>
        [DataMember]
        public string NodeName { get; set; }

        /// <summary>
        /// Gets or sets the subnode id.
        /// </summary>
        [DataMember]
        public short SubNodeId { get; set; }

        /// <summary>
        /// Gets or sets the processid.
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }
      
        /// <summary>
        /// Gets or sets the process Version.
        /// </summary>
        [DataMember]
        public double ProcessVersion { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        [DataMember]
        public int Priority { get; set; }

        /// <summary>
        /// Gets or sets the processowner id.
        /// </summary>
        [DataMember]
        public string ProcessOwnerId { get; set; }

        /// <summary>
        /// Gets or sets the alert data.
        /// </summary>
        [DataMember]
        public string AlertData { get; set; }

        /// <summary>
        /// Gets or sets the resource id.
        /// </summary>
        [DataMember]
        public string ResourceId { get; set; }

        /// <summary>
        /// Gets or sets the subjob id.
        /// </summary>
        [DataMember]
        public string SubJobId { get; set; }
    }
}
