/*
 * Serializable details about a process involved in restarting a job: the process id and version,
 * three separate embedded process counts, whether a sub job is active, a case id and a primary
 * process id. All members are plain auto-properties with no checks or defaults.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class RestartJobProcessDetails
    {
        [DataMember]
        public string ProcessId
        {
            get;
            set;
        }

        /// <summary>
        /// Version is held as a double, not as a string.
        /// </summary>
        [DataMember]
        public double Version
        {
            get;
            set;
        }

        [DataMember]
        public short EmbeddedProcessCount
        {
            get;
            set;
        }

        [DataMember]
        public short CurrentEmbeddedProcessCount
        {
            get;
            set;
        }

        [DataMember]
        public short SubJobEmbeddedProcessCount
        {
            get;
            set;
        }

        [DataMember]
        public bool DoesSubJobActive
        {
            get;
            set;
        }

        [DataMember]
        public string CaseId
        {
            get;
            set;
        }
        [DataMember]
        public string PrimaryProcessId
        {
            get;
            set;
        }
    }
}
