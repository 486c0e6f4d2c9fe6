using System;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Events
{
    // KnownTypeAttribute:
    // Support for serialization (XML) of the object[] array.

    [DataContract]
    [KnownType(typeof(Object[]))]
    public class EventInput
    {
        // Constructors
        public EventInput()
        {
            // Any default placed in Initialize must also hold after deserialization, which reaches
            // it through OnDeserializing.
            Initialize();
        }


        // Public Properties
        [DataMember]
        public object InputData { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public ParameterSource Source { get; set; }

        // multi-select attributes
        [DataMember]
        public SelectionMode SelectionMode { get; set; }

        // textbox attributes
        [DataMember]
        public bool IsNullable { get; set; }
        [DataMember]
        public FieldTypesTextBox TextBoxControlFieldType { get; set; }


        // Private Member Methods
        private void Initialize()
        {
        } // Initialize


        // Serilization/Deserialization Callbacks
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer skips constructors, so this is the only path that runs
            // Initialize for incoming objects.
            Initialize();
        } // OnDeserializing

    } // EventInput class

} // DalsaTix.Core.Model.Forms.Events namespace
