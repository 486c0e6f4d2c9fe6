using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Identity of the job.
    /// </summary>
    [DataContract]
    public class JobIdentity
    {
        /// <summary>
        /// Sub node id that identifies no sub node.
        /// </summary>
        public const short INVALID_SUBNODE_ID = -1;

        /// <summary>
        /// Fields start empty rather than null. The parameterized constructor can still store null.
        /// </summary>
        private string id = string.Empty;
        private string subJobId = string.Empty;
        private short embeddedProcessCount;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public JobIdentity()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor for creating JobIdentity of a job that is not an embedded process (process count 0).
        /// </summary>
        /// <param name="jobId">Id of the Job</param>
        /// <param name="subJobId">Sub job id</param>
        public JobIdentity(string jobId, string subJobId)
            : this(jobId, subJobId, 0)
        {
        }

        /// <summary>
        /// Constructor for creating JobIdentity
        /// </summary>
        /// <param name="jobId">Id of the Job</param>
        /// <param name="subJobId">Sub job id</param>
        /// <param name="embeddedProcessCount">Process count</param>
        public JobIdentity(string jobId, string subJobId, short embeddedProcessCount)
        {
            // Values are stored as given, with no validation, so nulls pass through.
            this.id = jobId;
            this.subJobId = subJobId;
            this.embeddedProcessCount = embeddedProcessCount;
        }

        /// <summary>
        /// Id of the job
        /// </summary>
        [DataMember]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Sub job id
        /// </summary>
        [DataMember]
        public string SubJobId
        {
            get
            {
                return subJobId;
            }
            set
            {
                subJobId = value;
            }
        }

        /// <summary>
        /// Process count
        /// </summary>
        [DataMember]
        public short EmbeddedProcessCount
        {
            get
            {
                return embeddedProcessCount;
            }
            set
            {
                embeddedProcessCount = value;
            }
        }
        
        /// <summary>
        /// Invariant culture keeps the text the same on every machine. Example: Id:7,
        /// EmbeddedProcessCount:2, SubJobId:3.
        /// </summary>
        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "Id:{0}, EmbeddedProcessCount:{1}, SubJobId:{2}", this.Id, this.EmbeddedProcessCount, this.SubJobId);
        }

        /// <summary>
        /// Does not reset embeddedProcessCount; that is left at the field default.
        /// </summary>
        private void Initialize()
        {
            this.id = string.Empty;
            this.subJobId = string.Empty;
        }

        /// <summary>
        /// Without this hook, Id and SubJobId absent from a payload would deserialize as null
        /// instead of empty.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
