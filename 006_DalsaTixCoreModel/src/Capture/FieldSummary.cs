using DalsaTix.Core.Model.Enumerations;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// The summary of a Variable - used to drop in Find operations
    /// </summary>
    [DataContract]
    [DebuggerDisplay("Name = {Name}, Type = {FieldType}, Id = {Id}")]
    public class FieldSummary: ICloneable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FieldSummary()
        {
            // Id, Name and DisplayName start empty, and FieldType keeps the zero value of
            // VariableType.
            Initialize();
        }

        /// <summary>
        /// The Id of the variable
        /// </summary>
        [DataMember]
        public String Id { get; set; }

        /// <summary>
        /// Variable name 
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Variable display name
        /// </summary>
        [DataMember]
        public String DisplayName { get; set; }

        /// <summary>
        /// The type of the data e.g. string, document, int, etc.
        /// </summary>
        [DataMember]
        public VariableType FieldType { get; set; }

        /// <summary>
        /// The cloned data
        /// </summary>
        /// <returns>A cloned summary of field</returns>
        public object Clone()
        {
            // The copy goes through the constructor, then takes over all four members. Strings are
            // immutable and FieldType is an enum, so changing the copy never changes the source.
            return new FieldSummary()
            {
                Id = Id,
                Name = Name,
                DisplayName = DisplayName,
                FieldType = FieldType,
            };
        }

        /// <summary>
        /// Initializes the object fields
        /// </summary>
        private void Initialize()
        {
            // FieldType is left out, so it keeps its zero value.
            Id = String.Empty;
            Name = String.Empty;
            DisplayName = String.Empty;
        }

        /// <summary>
        /// Deserialization callback used to initialize the new version of the field summary
        /// </summary>
        /// <param name="context">Deserialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, because the serializer skips the constructor.
            // Strings missing from the payload stay empty.
            Initialize();
        }
    }
}
