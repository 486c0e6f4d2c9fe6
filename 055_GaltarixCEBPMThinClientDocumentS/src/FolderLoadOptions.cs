using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Determines the amount of data that are loaded when loading a folder.
    /// </summary>
    [Flags]
    public enum FolderLoadOptions
    {
        /// <summary>
        /// Loads folder with no documents.
        /// </summary>
        NoDocs = 0x01,
        /// <summary>
        /// Loads folder with all child documents.
        /// </summary>
        ChildDocs = 0x02,
        /// <summary>
        /// Loads folder with all child and grandchild documents
        /// </summary>
        AllDocs = 0x04,
        /// <summary>
        /// Load no subfolders.
        /// </summary>
        NoSubfolders = 0x08,
        /// <summary>
        /// Load all subfolders.
        /// </summary>
        AllSubfolders = 0x10,
        /// <summary>
        /// Load the words with documents.
        /// </summary>
        Words = 0x20,
        /// <summary>
        /// Load the workflow details with the folder.
        /// </summary>
        Workflow = 0x40,
        Fields = 0x80,
        /// <summary>
        /// Load the documents (files): the same as AllDocs.
        /// </summary>
        Files = AllDocs,
        /// <summary>
        /// Load the subfolders: the same as AllSubfolders.
        /// </summary>
        Subfolders = AllSubfolders,
        SubFolderSummary = Subfolders,
        FolderSummary = Fields,
        LoadDocuments = AllDocs,
    }
}
