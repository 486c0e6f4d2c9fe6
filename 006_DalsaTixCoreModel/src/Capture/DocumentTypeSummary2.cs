using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// The summary of a document type used when searching in a batch's staging area.
    /// </summary>
    [DataContract]
    public class DocumentTypeSummary2
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DocumentTypeSummary2()
        {
            // Initialize sets nothing. Id, Name and FieldGroups stay null until assigned, so
            // callers must handle a null FieldGroups.
            Initialize();
        }

        /// <summary>
        /// The Id of the document type
        /// </summary>
        [DataMember]
        public String Id { get; set; }

        /// <summary>
        /// The name of the document type
        /// </summary>
        [DataMember]
        public String Name { get; set; }


        /// <summary>
        /// The field groups associated to this document.
        /// </summary>        
        [DataMember]
        public FieldGroupCollection FieldGroups { get; set; }

        /// <summary>
        /// Initializes the object fields
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Deserialization callback used to initialize the new version of the document type summary
        /// </summary>
        /// <param name="context">Deserialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips the constructor, and this hook currently leaves every member at
            // null.
            Initialize();
        }
    }
}
