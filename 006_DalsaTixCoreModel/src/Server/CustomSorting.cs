/*
 * Holds three on/off switches for custom sorting as a data contract; all start false because
 * Initialize sets nothing, and the deserializing hook runs it before members are read.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class CustomSorting
    {
        public CustomSorting()
        {
            Initialize();
        }

        [DataMember]
        public bool EnableWorkQueueCustomSorting { get; set; }

        [DataMember]
        public bool EnableWorkloadCustomSorting { get; set; }

        [DataMember]
        public bool EnableJobListCustomSorting { get; set; }

        private void Initialize()
        {
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
