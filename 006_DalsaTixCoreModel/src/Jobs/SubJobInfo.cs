using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Represents the SubJobInfo
    /// </summary>
    [DataContract]
    public class SubJobInfo
    {
        /// <summary>
        /// ProcessIdentity of the given sub process
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Number of processes embedded inside
        /// </summary>
        [DataMember]
        public Int16 EmbeddedProcessCount { get; set; }

        /// <summary>
        /// State of the Sub Job
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Is the process exist
        /// </summary>
        [DataMember]
        public bool IsFound { get; set; }
    }
}
