/*
 * Serializable folder of an integration repository: its identity, path and parent folder id,
 * whether folders or documents may be added to it, and its child folders.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationRepositoryFolder
    {
        [DataMember]
        public IntegrationRepositoryFolderIdentity Identity { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public string ParentFolderId { get; set; }

        [DataMember]
        public bool CanCreateFolder { get; set; }

        /// <summary>
        /// The children are of this same folder type, so a folder tree can nest to any depth.
        /// </summary>
        [DataMember]
        public IntegrationRepositoryFolderCollection ChildFolders { get; set; }

        [DataMember]
        public bool CanAddDocument { get; set; }
    }
}
