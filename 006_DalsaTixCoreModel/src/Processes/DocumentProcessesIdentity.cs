/*
 * Carries the settings for building a document from a set of processes: left and right header and
 * footer images and text, title, author, logo, extra details, a path, the processes to include,
 * the output format and the process data to attach. It holds no logic. Every property is a
 * DataMember, so the whole object travels through DataContract serialization. Each property stays
 * null or at its default until a caller or the serialized data sets it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents the request for getting input parameters for the capture end user documents processes task.
    /// </summary>
    [DataContract]    
    public class DocumentProcessesIdentity
    {
        /// <summary>
        /// Nothing in the class assigns this, so it is false unless a caller or the incoming data
        /// sets it.
        /// </summary>
        [DataMember]
        public bool OutputProcessImages { get; set; }

        /// <summary>
        /// Image locations are plain strings. The class does no parsing or checking, so any text,
        /// including null or empty, is carried as given.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "URL", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Predefined Names or values")]
        public String LeftHeaderImageURL { get; set; }

        [DataMember]
        public String LeftHeaderText { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "URL", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Predefined Names or values")]
        public String RightHeaderImageURL { get; set; }

        [DataMember]
        public String RightHeaderText { get; set; }
        
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "URL", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Predefined Names or values")]
        public String LeftFooterImageURL { get; set; }

        [DataMember]
        public String LeftFooterText { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "URL", Justification = "Predefined Names or values")]
        public String RightFooterImageURL { get; set; }

        [DataMember]
        public String RightFooterText { get; set; }

        [DataMember]
        public String DocumentTitle { get; set; }

        [DataMember]
        public String AuthorDetails { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "URL", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Predefined Names or values")]
        public String LogoImageURL { get; set; }

        [DataMember]
        public String MoreDetails { get; set; }

        [DataMember]
        public String DocPath { get; set; }

        /// <summary>
        /// No constructor creates this collection, so it stays null until it is set. Code that
        /// reads it has to allow for null.
        /// </summary>
        [DataMember]
        public ProcessIdentityCollection Processes { get; set; }

        /// <summary>
        /// If this enum property is never set or is absent from the data, it holds the enum's zero
        /// value.
        /// </summary>
        [DataMember]
        public ProcessDocumentOutputFormat OutputFormat { get; set; }

        [DataMember] 
        public AssociatedProcessDataToDocument AssociatedDataToDocument { get; set; }

        /// <summary>
        /// Gets/sets the data expected to be generated as an artifact attached to the document generated from a process
        /// </summary>
        [DataMember]
        public ProcessDataToDocument DataToDocument {get; set;}
    }
}
