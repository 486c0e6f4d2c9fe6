using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Synchronous
{
    /// <summary>
    /// Class for mapping job ids to subjob ids.
    /// </summary>
    public class SubJobMapping
    {
        /// <summary>
        /// Gets or sets the started subJobId.
        /// </summary>
        [DataMember]
        public string StartedSubJobId { get; set; }

        /// <summary>
        /// Gets or sets the subJobId.
        /// </summary>
        [DataMember]
        public string SubJobId { get; set; }

        /// <summary>
        /// Gets or sets if the job has been processed by the aggregate node.
        /// </summary>
        [DataMember]
        public bool Processed { get; set; }
    }
}
