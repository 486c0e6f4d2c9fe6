/*
 * Holds the settings for documenting processes: which processes, output format and images, header
 * and footer texts and image URLs, title, author, logo, path and documentation mode. Initialize
 * sets only Processes, to an empty collection. Every other member keeps its default: null
 * references, false flags and the zero value of each enum. The constructor and the deserialization
 * callback both run Initialize, so Processes is present either way.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessDocumentSettings
    {
        public ProcessDocumentSettings()
        {
            Initialize();
        }

        [DataMember]
        public bool OutputProcessImages { get; set; }

        [DataMember]
        public MapDocumentFormat OutputFormat { get; set; }

        [DataMember]
        public AssociatedMapDocument AssociatedDataToDocument { get; set; }

        [DataMember]
        public ParentMapDocument DataToDocument { get; set; }

        /// <summary>
        /// Initialize sets this to an empty collection, so callers can add identities without a
        /// null check.
        /// </summary>
        [DataMember]
        public ProcessIdentityCollection Processes { get; set; }
        /// <summary>
        /// The image URL properties stay plain strings, as the CA1056 suppression records, so
        /// nothing here parses or checks them as URIs.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings"
           , Justification = "we need to port as it is, Hnece no changes are required.")]
        [DataMember]
        public string LeftHeaderImageUrl { get; set; }

        [DataMember]
        public string LeftHeaderText { get; set; }
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings"
           , Justification = "we need to port as it is, Hnece no changes are required.")]
        [DataMember]
        public string RightHeaderImageUrl { get; set; }

        [DataMember]
        public string RightHeaderText { get; set; }
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings"
           , Justification = "we need to port as it is, Hnece no changes are required.")]
        [DataMember]
        public string LeftFooterImageUrl { get; set; }

        [DataMember]
        public string LeftFooterText { get; set; }
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings"
           , Justification = "we need to port as it is, Hnece no changes are required.")]
        [DataMember]
        public string RightFooterImageUrl { get; set; }

        [DataMember]
        public string RightFooterText { get; set; }

        [DataMember]
        public string DocumentTitle { get; set; }

        [DataMember]
        public string AuthorDetails { get; set; }
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings"
           , Justification = "we need to port as it is, Hnece no changes are required.")]
        [DataMember]
        public string LogoImageUrl { get; set; }

        [DataMember]
        public string MoreDetails { get; set; }

        [DataMember]
        public string DocPath { get; set; }
        
        [DataMember]
        public DocumentationMode DocumentationMode { get; set; }

        /// <summary>
        /// Separate from the Processes collection and not set by Initialize, so it is null unless a
        /// caller assigns it.
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessToDocument { get; set; }

        private void Initialize()
        {
            Processes = new ProcessIdentityCollection();
        }

        /// <summary>
        /// Data-contract deserialization does not run the constructor, so this callback reruns
        /// Initialize before members are read. Processes is then an empty collection when the
        /// payload omits it.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
