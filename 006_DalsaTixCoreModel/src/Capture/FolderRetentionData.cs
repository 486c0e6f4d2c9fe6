using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Holds Folder retention data object and the document list in the folder used in the retention reaper to analyze and damge the documents.
    /// </summary>
    [DataContract]
    public class FolderRetentionData
    {
        /// <summary>
        /// Gets or sets Folder root document id.
        /// </summary>
        [DataMember]
        public string RootFolderId
        {
            // Identifier of the root folder whose documents are listed in DocumentIds.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets document id list in the folder.
        /// </summary>
        [DataMember]
        public StringCollection DocumentIds
        {
            // Identifiers of the documents held in the folder, used together with RootFolderId by
            // the retention process.
            get;
            set;
        }
    }
}
