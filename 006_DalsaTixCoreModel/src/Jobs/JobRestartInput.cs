/*
 * Serializable input for restarting a job: a node id, the embedded process activities involved,
 * the restart type, a job status and an activity embedded process count.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobRestartInput
    {
        [DataMember]
        public short NodeId
        {
            get;
            set;
        }

        [DataMember]
        public ProcessActivityIdentityCollection EmbeddedProcessIdentityCollection
        {
            get;
            set;
        }
        
        [DataMember]
        public RestartType RestartType
        {
            get;
            set;
        }

        [DataMember]
        public JobStatus JobStatus
        {
            get;
            set;
        }

        [DataMember]
        public short ActivityEmbeddedProcessCount
        {
            get;
            set;
        }  

        /// <summary>
        /// The hook sets nothing, so members missing from the stream keep their type defaults:
        /// zero, null or the enum's zero value.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            //do nothing
        }
    }
}
