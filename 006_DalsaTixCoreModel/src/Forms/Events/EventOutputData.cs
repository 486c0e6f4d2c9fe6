using System;

using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    [KnownType(typeof(DBNull))]  //Support for serialization (XML) of the DBNull type.
    public class EventOutputData
    {
        // Constructors
        public EventOutputData()
        {
            Initialize();
        }

        // Datamembers
        [DataMember]
        public EventOutputCollection EventOutputs { get; set; }

        // Initialize - Private Member Method
        private void Initialize()
        {
            this.EventOutputs = new EventOutputCollection();
        }


        // OnDeserializing - Serilization/Deserialization Callback
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, because the constructor is skipped, so
            // EventOutputs is empty rather than null when the payload carries no outputs.
            this.Initialize();
        }


    } // EventOutputData class

} // DalsaTix.Core.Model.Forms.Events namespace
