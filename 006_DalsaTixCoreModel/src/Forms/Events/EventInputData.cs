/*
 * Carries an event name, its input collection, a debug flag and a synchronous-processing timeout
 * as a data contract, and makes sure EventInputs is an empty collection rather than null after
 * construction.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class EventInputData
    {
        // Constructors
        public EventInputData()
        {
            Initialize();
        }


        // Datamembers
        [DataMember]
        public string EventName { get; set; }
        [DataMember]
        public EventInputCollection EventInputs { get; set; }
        [DataMember]
        public bool IsDebugMode { get; set; }
        [DataMember]
        public DateTime SyncProcessingTimeoutTime { get; set; }


        // Initialize - Private Member Method
        private void Initialize()
        {
            this.EventInputs = new EventInputCollection();
        }


        // OnDeserializing - Serilization/Deserialization Callback
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Data-contract deserialization skips constructors, so this callback sets EventInputs
            // before members are read; if the payload omits EventInputs, the empty collection
            // remains.
            this.Initialize();
        }


    } // EventInputData class

} // DalsaTix.Core.Model.Forms.Events namespace
