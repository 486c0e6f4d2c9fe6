/*
 * CaptureTakenActivityData is a serializable data contract that pairs a batch id with a string of
 * JSON data. Both start null, set either by the constructor or, during deserialization, by the
 * OnDeserializing hook.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class CaptureTakenActivityData
    {
        [DataMember]
        public string BatchId { get; set; }

        [DataMember]
        public string JsonData { get; set; }

        public CaptureTakenActivityData() { Initialize(); }

        private void Initialize()
        {
            BatchId = null;
            JsonData = null;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
