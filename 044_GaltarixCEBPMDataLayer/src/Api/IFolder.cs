namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Folder contains documents or subfolders.
    /// </summary>
    public interface IFolder : IFolderInfo, IRepositoryObjectInfo, IExtendedDataInfo, IExtendedData
    {
        /// <summary>
        /// Gets ParentFolder
        /// </summary>
        IFolder ParentFolder { get; }
        /// <summary>
        /// Gets RootFolder
        /// </summary>
        IRootFolder RootFolder { get; }
        /// <summary>
        /// True, when parent folder is in read-only mode (repository object cannot be modified)
        /// </summary>
        bool IsReadOnly { get; }
        /// <summary>
        /// Gets Documents. Encapsulates a collection of documents.
        /// </summary>
        IDocumentCollection Documents { get; }
        /// <summary>
        /// Gets Subfolders. Encapsulates a collection of subfolders.
        /// </summary>
        IFolderCollection Subfolders { get; }
        /// <summary>
        /// Gets Fields. Encapsulates a collection of fields.
        /// </summary>
        IFieldCollection Fields { get; }
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        new string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets Description. Default field value
        /// </summary>
        string Description { get; set; }
        /// <summary>
        /// Gets or sets Valid. Default field value
        /// </summary>
        bool Valid { get; set; }
        /// <summary>
        /// Gets or sets ValidateAllPerformed. Default field value
        /// </summary>
        bool ValidateAllPerformed { get; set; }
        /// <summary>
        /// Gets or sets Verified. Default field value
        /// </summary>
        bool Verified { get; set; }
        /// <summary>
        /// Gets or sets ErrorDescription. Default field value
        /// </summary>
        string ErrorDescription { get; set; }
        /// <summary>
        /// Gets or sets ReviewValid. Default field value
        /// </summary>
        bool ReviewValid { get; set; }
        /// <summary>
        /// Gets or sets ReviewForceValid. Default field value
        /// </summary>
        bool ReviewForceValid { get; set; }
        /// <summary>
        /// Gets or sets Tag. Default field value
        /// </summary>
        int Tag { get; set; }
        /// <summary>
        /// Gets or sets a custom text of the folder that can be used for naming purposes.
        /// </summary>
        string NamingCustomText { get; set; }
        /// <summary>
        /// Adds a new folder to the subfolders collection of the current folder.
        /// </summary>
        /// <returns>The folder which got inserted into the currnet folder.</returns>
        IFolder CreateSubfolder();

        /// <summary>
        /// Adds a new folder to the subfolders collection of the current folder.
        /// </summary>
        /// <param name="createdBy">author</param>
        /// <returns>The inserted folder.</returns>
        IFolder CreateSubfolder(string createdBy);
        
        /// <summary>
        /// Adds a new folder to the subfolders collection of the current folder. Inserts it at the given position.
        /// </summary>
        /// <param name="insertIndex">The zero-based index on which the new subfolder should be inserted.</param>
        /// <returns>The inserted folder.</returns>
        IFolder CreateSubfolder(int insertIndex);

        /// <summary>
        /// Adds a new folder to the subfolders collection of the current folder. Inserts it at the given position.
        /// </summary>
        /// <param name="insertIndex">The zero-based index on which the new subfolder should be inserted.</param>
        /// <param name="createdBy">author</param>
        /// <returns>The inserted folder.</returns>
        IFolder CreateSubfolder(int insertIndex, string createdBy);

        /// <summary>
        /// Creates a new document and adds it to the current folder.
        /// </summary>
        /// <returns>The inserted document.</returns>
        IDocument CreateDocument();
        /// <summary>
        /// Creates a new document and adds it to the current folder. Inserts it at the given position.
        /// </summary>
        /// <param name="insertIndex">The zero-based index on which the new subfolder should be inserted.</param>
        /// <returns>The inserted document.</returns>
        IDocument CreateDocument(int insertIndex);
        /// <summary>
        /// Saves any outstanding changes to the folder and its child objects.
        /// </summary>
        void Commit();
        /// <summary>
        /// Saves any outstanding changes to the folder and its child objects with given commit behavior.
        /// </summary>
        /// <param name="commitBehavior">Commit behavior <see cref="CommitBehavior"/></param>
        void Commit(CommitBehavior commitBehavior);
        /// <summary>
        /// Merges content of given folder to the folder. The passed folder can be partial.
        /// </summary>
        /// <param name="folder">folder to merge</param>
        void Merge(IFolder folder);
        /// <summary>
        /// Splits the folder to another one(s)
        /// </summary>
        /// <param name="documentIndex">The document index at which to split.</param>
        /// <returns>The folder instance.</returns>
        IFolder Split(int documentIndex);

        /// <summary>
        /// Gets subfolder with givens id
        /// </summary>
        /// <param name="id">The folder id</param>
        /// <returns>A folder</returns>
        IFolder FindSubfolder(string id);

        /// <summary>
        /// Gets document with givens id
        /// </summary>
        /// <param name="id">The document id</param>
        /// <returns>A document</returns>
        IDocument FindDocument(string id);

        /// <summary>
        /// Sets the extracted value template.
        /// </summary>
        /// <param name="nameTemplate">Naming template.</param>
        void SetNamingTemplate(string nameTemplate);
    }
}
