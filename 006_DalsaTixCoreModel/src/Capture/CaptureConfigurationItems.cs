namespace DalsaTix.Core.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This class represents the Following in Context of Capture Configuration .
    /// </summary>
    [DataContract]
    public class CaptureConfigurationItems
    {
        /// <summary>
        /// Extraction groups are the document types associated with this capture configuration,
        /// carried as a serialized data member.
        /// </summary>
        [DataMember]
        public AssociatedDocumentTypeCollection ExtractionGroups
        {
            get;
            set;
        }

        /// <summary>
        /// Folder types associated with this capture configuration.
        /// </summary>
        [DataMember]
        public AssociatedFolderTypeCollection Folders
        {
            get;
            set;
        }
    }
}
