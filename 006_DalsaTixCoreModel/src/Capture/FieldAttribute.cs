using DalsaTix.Core.Model.Enumerations;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Class used to represent metadata about a field
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification="This is Ok")]
    [DataContract]
    [DebuggerDisplay("Name = {Name}, Inherited = {IsInherited}, Id = {Identity.Id}")]
    public class FieldAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FieldAttribute()
        {
            // The constructor and the deserialization callback share one reset, so both paths
            // start with empty text.
            Initialize();
        }

        /// <summary>
        /// The id
        /// </summary>
        [DataMember]
        public String Id { get; set; }

        /// <summary>
        /// The name of field attribute
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// The attribute type
        /// </summary>
        [DataMember]
        public CaptureFieldType AttributeType { get; set; }

        /// <summary>
        /// Initializes the object fields
        /// </summary>
        private void Initialize()
        {
            // AttributeType is not set here, so it keeps the zero value of CaptureFieldType.
            Id = string.Empty;
            Name = string.Empty;
        }

        /// <summary>
        /// Deserialization callback used to initialize the new version of the attribute
        /// </summary>
        /// <param name="context">Deserialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, so an Id or Name missing from the payload stays
            // empty, not null.
            Initialize();
        }
    }
}
