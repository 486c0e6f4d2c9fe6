/*
 * Holds two sample counts for one process, assessed and selected, and keeps the identity non-null
 * whether the object is built by its constructor or by deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessSampling
    {
        public ProcessSampling()
        {
            Initialize();
            
            NumberAssessed = 0;
            NumberSelected = 0;
            ProcessIdentity = new ProcessIdentity();
        }

        [DataMember]
        public long NumberAssessed { get; set; }

        [DataMember]
        public long NumberSelected { get; set; }

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        private void Initialize()
        {
            NumberAssessed = 0;
            NumberSelected = 0;
            ProcessIdentity = new ProcessIdentity();
        }

        /// <summary>
        /// The serializer skips the constructor, so this zeroes both counters and creates an empty
        /// ProcessIdentity before the message's values are applied.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
