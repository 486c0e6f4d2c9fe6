using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class is used for storing the output  of PopulateFieldsOperation
    /// </summary>
    [DataContract]
    public class PopulateFieldsOutput
    {
        /// <summary>
        /// Default constuctor
        /// </summary>
        public PopulateFieldsOutput()
        {

        }

        /// <summary>
        /// Document object containing the fields
        /// </summary>
        [DataMember]
        public Document Document { get; set; }

        /// <summary>
        /// Folder containing the fields
        /// </summary>
        [DataMember]
        public Folder Folder { get; set; }

        /// <summary>
        /// Document type of the item with fields
        /// </summary>
        [DataMember]
        public DocumentType DocumentType { get; set; }

        /// <summary>
        /// Folder type of the item with fields
        /// </summary>
        [DataMember]
        public FolderType FolderType { get; set; }

        /// <summary>
        /// Indicates whether the item with fields is a Folder or a Document
        /// </summary>
        [DataMember]
        public bool IsFolder { get; set; }
    }
}
