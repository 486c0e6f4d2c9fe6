using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// FieldGroupSummary class
    /// </summary>
    [DataContract]
    [DebuggerDisplay("Name = {Name}, Inherited = {IsInherited}, Id = {Identity.Id}, #field = {Fields.Count}")]
    public class FieldGroupSummary
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FieldGroupSummary()
        {
            // A new group summary starts with an empty Id and Name, not null.
            Initialize();
        }

        /// <summary>
        /// The Id of the group
        /// </summary>
        [DataMember]
        public String Id { get; set; }

        /// <summary>
        /// Group name 
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Initializes the object fields
        /// </summary>
        private void Initialize()
        {
            // Both strings start empty, so consumers can compare them without a null check.
            Id = String.Empty;
            Name = String.Empty;
        }

        /// <summary>
        /// Deserialization callback used to initialize the new version of the field group summary
        /// </summary>
        /// <param name="context">Deserialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer does not call the constructor, so this reset keeps a missing Id or
            // Name empty after deserialization.
            Initialize();
        }
    }
}
