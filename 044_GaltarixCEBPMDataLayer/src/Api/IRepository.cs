using System;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Represents persistence backend.
    /// </summary>
    public interface IRepository : IDisposable
    {
        /// <summary>
        /// Gets the session id in which the repository object is valid.
        /// </summary>
        /// <value>
        /// The session id in which the repository object is valid.
        /// </value>
        string SessionId { get; }

        /// <summary>
        /// Gets the binary storage that is used be this repository
        /// </summary>
        IBinaryStorage BinaryStorage { get; }

        /// <summary>
        /// Creates the new instance of RootFolder type.
        /// </summary>
        /// <returns>The new instance of RootFolder.</returns>
        IRootFolder CreateRootFolder();

        /// <summary>
        /// Creates locked new instance of RootFolder type.
        /// </summary>
        /// <param name="lockId">Id of locker</param>
        /// <returns>The new instance of RootFolder.</returns>
        IRootFolder CreateRootFolder(string lockId);

        /// <summary>
        /// Creates locked new instance of RootFolder type.
        /// </summary>
        /// <param name="lockId">Id of locker</param>
        /// <param name="createdBy">author</param>
        /// <returns>The new instance of RootFolder.</returns>
        IRootFolder CreateRootFolder(string lockId, string createdBy);

        /// <summary>
        /// Deletes Root Folder at given path. Deleting folder results in deleting documents and
        /// pages it contains as well as all subfolders.
	    /// Invalidates object at given persistance ID.
        /// </summary>
        /// <param name="folderId">Identifier of the root folder object</param>
        void DeleteRootFolder(string folderId);

        /// <summary>
        /// Search for root folders according to the search parameter criteria.
        /// </summary>
        /// <param name="searchCriteria">Search parameters.</param>
        /// <returns>Results of specified search.</returns>
        ISearchResult<IFolder> SearchFolder(FolderSearchParameter searchCriteria);

        /// <summary>
        /// Search for first level documents according to the search parameter criteria.
        /// </summary>
        /// <param name="searchCriteria">Search parameters.</param>
        /// <returns>Results of specified search.</returns>
        ISearchResult<IDocument> SearchDocument(DocumentSearchParameter searchCriteria);

        /// <summary>
        /// Sets locks for folder
        /// </summary>
        /// <returns>IFolder object that corresponds to given ID. </returns>
        /// <param name="folderId">Unique folder ID</param>
        /// <exception cref="ArgumentNullException">Thrown when the supplied folder ID is null.</exception>
        /// <exception cref="RepositoryObjectNotFoundException">Thrown when the supplied folder not exists.</exception>
        IFolder GetFolderById(string folderId);

        /// <summary>
        /// Sets locks for folder
        /// </summary>
        /// <returns>IFolder object that corresponds to given ID. </returns>
        /// <param name="folderId">Unique folder ID</param>
        /// <param name="lockType">Lock type</param>
        /// <param name="lockId">Id of locker</param>
        /// <exception cref="ArgumentNullException">Thrown when the supplied folder ID is null.</exception>
        /// <exception cref="RepositoryObjectNotFoundException">Thrown when the supplied folder not exists.</exception>
        IFolder GetFolderById(string folderId, FolderLockType lockType, string lockId);

        /// <summary>
        /// Searches folder in repository with Unique id
        /// </summary>
        /// <param name="documentId">Unique document ID</param>
        /// <returns>Document Object that corresponds to the Unique ID</returns>
        /// /// <exception cref="ArgumentNullException">Thrown when the supplied document ID is null.</exception>
        /// <exception cref="RepositoryObjectNotFoundException">Thrown when the supplied document not exists.</exception>
        IDocument GetDocumentById(string documentId);

        /// <summary>
        /// Searches document in repository with Unique id and sets the specified lock state
        /// </summary>
        /// <param name="documentId">Unique document ID</param>
        /// <param name="lockType">Lock type</param>
        /// <param name="lockId">Id of locker</param>
        /// <returns>Document Object that corresponds to the Unique ID</returns>
        /// <exception cref="ArgumentNullException">Thrown when the supplied document ID is null.</exception>
        /// <exception cref="RepositoryObjectNotFoundException">Thrown when the supplied document not exists.</exception>
        IDocument GetDocumentById(string documentId, DocumentLockType lockType, string lockId);

        /// <summary>
        /// Releases all locks on specified folder. If locked child objects are found, 
        /// this method will throw <see cref="LockViolationException"/>.
        /// </summary>
        /// <param name="folder">Folder to unlock</param>
        /// <exception cref="LockViolationException">There are locked child objects.</exception>
        void UnlockFolder(IFolder folder);

        /// <summary>
        /// Releases all locks for specified document (also the underlying pages).
        /// </summary>
        /// <param name="document">document to unlock</param>
        void UnlockDocument(IDocument document);

        /// <summary>
        /// Releases all locks on specified folder
        /// </summary>
        /// <param name="folderId">Folder to unlock</param>
        /// <exception cref="ArgumentNullException">Thrown when the supplied folder ID is null.</exception>
        void ForceUnlockFolder(string folderId);

        /// <summary>
        /// Releases all locks for specified document (also the underlying pages).
        /// </summary>
        /// <param name="documentId">document to unlock</param>
        /// <exception cref="ArgumentNullException">Thrown when the supplied document ID is null.</exception>
        void ForceUnlockDocument(string documentId);

        /// <summary>
        /// Moves given contained objects to target folder.
        /// </summary>
        /// <param name="objectIds">Identifiers of contained objects - documents and folders.</param>
        /// <param name="targetContainerId">Target object container identifier, or null when the object is preserved to plain storage mode.</param>
        void MoveObjects(IEnumerable<string> objectIds, string targetContainerId);

        /// <summary>
        /// Moves given contained objects to target folder at specified position.
        /// </summary>
        /// <param name="objectIds">Identifiers of contained objects - documents and folders.</param>
        /// <param name="targetFolderId">Target object container identifier.</param>
        /// <param name="insertIndex"></param>
        void MoveFolders(IEnumerable<string> objectIds, string targetFolderId, int insertIndex);

        /// <summary>
        /// Moves given documents to target folder at specified position.
        /// </summary>
        /// <param name="objectIds">Identifiers of documents.</param>
        /// <param name="targetFolderId">Target object container identifier.</param>
        /// <param name="insertIndex"></param>
        void MoveDocuments(IEnumerable<string> objectIds, string targetFolderId, int insertIndex);

        /// <summary>
        /// Moves given pages from source to target document at specified position.
        /// </summary>
        /// <param name="sourceDocumentId"></param>
        /// <param name="pageIndexes">Identifiers of pages</param>
        /// <param name="targetDocumentId">Target object container identifier.</param>
        /// <param name="targetIndex">Destination index</param>
        void MovePages(string sourceDocumentId, IEnumerable<int> pageIndexes, string targetDocumentId, int targetIndex);

        /// <summary>
        /// Merges given documents together, removed all documents except the first one
        /// </summary>
        /// <param name="hierarchyRootId">Id of the hierarchy root, can be null and then will be resolved automatically</param>
        /// <param name="documentIds">Identifiers of documents</param>
        /// <param name="lockId">lock Id to unlock. if null all resources will be unlocked</param>
        IFolder MergeDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string lockId);

        /// <summary>
        /// Deletes specified documents and unlocks their hierarchy
        /// </summary>
        /// <param name="hierarchyRootId">Id of the hierarchy root, can be null and then will be resolved automatically</param>
        /// <param name="documentIds">Identifiers of documents</param>
        /// <param name="lockId">lock Id to unlock. If null all locks will be removed.</param>
        void DeleteDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string lockId);

        /// <summary>
        /// Rejects the given documents and unlocks their hierarchy
        /// </summary>
        /// <param name="hierarchyRootId">Id of the hierarchy root, can be null and then will be resolved automatically</param>
        /// <param name="documentIds">Identifiers of documents</param>
        /// <param name="rejectionReason">Rejection reason</param>
        /// <param name="lockId">lock Id to unlock. If null all locks will be removed.</param>
        void RejectDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string rejectionReason, string lockId);

        /// <summary>
        /// Cancels the reject state of the given documents and unlocks their hierarchy
        /// </summary>
        /// <param name="hierarchyRootId">Id of the hierarchy root, can be null and then will be resolved automatically</param>
        /// <param name="documentIds">Identifiers of documents</param>
        /// <param name="lockId">lock Id to unlock. If null all locks will be removed.</param>
        void UnrejectDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string lockId);

        /// <summary>
        /// Loads folder information from the repository. Use this method to load small part of repository structure
        /// This method returns a light weight structure of folder. It does not contain subfolders nor
        /// documents, no matter if the folder contains either. If you need a complete folder structure use GetFolderById method.
        /// </summary>
        /// <param name="folderId">Id of the folder</param>
        /// <returns>Light weight folder structure</returns>
        IFolderInfo GetFolderInformation(string folderId);

        /// <summary>
        /// Loads document information from the repository. Use this method to load small part of repository structure
        /// This method returns a light weight structure of document. It does not contain pages, no matter
        /// if the document contains either. If you need a complete document structure use GetDocumentById method.
        /// </summary>
        /// <param name="documentId">Id of the document</param>
        /// <returns>Light weight document structure</returns>
        IDocumentInfo GetDocumentInformation(string documentId);

        /// <summary>
        /// Loads folder field from the repository that avoids loading the entire object.
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        IField GetFolderField(string folderId, string fieldId);

        /// <summary>
        /// Loads document field from the repository that avoids loading the entire object.
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        IField GetDocumentField(string documentId, string fieldId);

        /// <summary>
        /// Loads documents not modified since given date, with option to limit maximum 
        /// number of results.
        /// </summary>
        /// <param name="unchangedSince">will load documents not modified since this date</param>
        /// <param name="maximumResults">will load maximum given number of results</param>
        /// <returns></returns>
        IReadOnlyCollection<IDocumentInfo> SearchForOldDocuments(DateTime unchangedSince, int? maximumResults);

        /// <summary>
        /// Loads folder with structure (only subfolders) to cover all possible structures, for example does not load documents
        /// </summary>
        /// <param name="folderId">Folder Id</param>
        /// <param name="lockType">Lock type</param>
        /// <param name="lockId">Id of locker</param>
        /// <returns>Folder instance</returns>
        IFolder GetFolderStructureById(string folderId, FolderLockType lockType, string lockId);

        /// <summary>
        /// Checks if specified document types exists in the repository. Checks also release and variant documents.
        /// </summary>
        /// <param name="docTypes">doct types to check</param>
        /// <returns>True if any of the document types or it's release or variants was found.</returns>
        bool CheckDocumentTypeExistence(IEnumerable<IDocumentType> docTypes);
    }
}
