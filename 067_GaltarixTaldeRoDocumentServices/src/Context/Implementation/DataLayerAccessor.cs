namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation
{
    using System;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Exceptions;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
    using Galtarix.TaldeRo.DocumentServices.Reporting;
    using DocumentLoadOptions = Galtarix.TaldeRo.DocumentServices.Context.DocumentLoadOptions;
    using FolderLoadOptions = Galtarix.TaldeRo.DocumentServices.Context.FolderLoadOptions;

    /// <summary>
    /// DataLayerAccessor provides access to underlying datalayer repository that stores TaldeRo objects.
    /// </summary>
    internal class DataLayerAccessor : IDataAccessor, IDisposable
    {
        public DataLayerAccessor(CommonInfo info, ConfigurationManager configMgr)
        {
            this.Repository = ConstructRepository(info, configMgr);
            this.ContextInfo = info;
        }

        /// <summary>
        /// Initializes an instance, sets the Repository
        /// </summary>
        /// <param name="repository">The existing data repository </param>
        public DataLayerAccessor(IRepository repository)
        {
            // This constructor leaves ContextInfo unset, so it stays null unless the caller
            // assigns it.
            this.Repository = repository;
        }

        private IRepository Repository { get; set; }

        /// <summary>
        /// Gets or sets property ContextInfo.
        /// </summary>
        public CommonInfo ContextInfo { get; set; }

        /// <summary>
        /// Get document with a given document id
        /// </summary>
        /// <param name="id">The document Id</param>
        /// <param name="docLoadOptions">Options to be applied when loading the document.</param>
        /// <returns>returns the found document in the Datalayer or null if no document exists</returns>
        public IDocument GetDocument(string id, DocumentLoadOptions docLoadOptions)
        {
            // A lock request always takes a write lock on the document; there is no read-lock
            // option here.
            DocumentLockType lockType = docLoadOptions.RequiresLock
                                            ? DocumentLockType.LockedForWrite
                                            : DocumentLockType.NotLocked;

            IDocument retrievedDocument;

            try
            {
                // The lock is taken under this repository's own session id, so a later commit
                // through the same repository can keep or release it.
                retrievedDocument = Repository.GetDocumentById(id, lockType, Repository.SessionId);
            }
            catch (RepositoryAccessException ex)
            {
                // Only a not-found error is turned into a null result, and it is recognised by its
                // message text alone, so a change in the repository's wording would make missing
                // documents throw instead.
                if (!ex.Message.Contains("was not found in the repository"))
                {
                    throw;
                }

                retrievedDocument = null;
            }

            return retrievedDocument;
        }

        /// <summary>
        /// Gets IDocumentInfo for a given document id
        /// </summary>
        /// <param name="id">The document Id</param>
        /// <returns>IDocumentInfo instance</returns>
        public IDocumentInfo GetDocumentInformation(string id)
        {
            return Repository.GetDocumentInformation(id);
        }

        /// <summary>
        /// Save Document object
        /// </summary>
        /// <param name="document">The updated document object</param>
        /// <param name="options">The save options</param>
        /// <returns>returns a saved document</returns>
        public IDocument SaveDocument(IDocument document, SaveOptions options)
        {
            // PreserveLock keeps the write lock taken in GetDocument so the caller can go on
            // editing; otherwise the commit releases it.
            document.Commit(options.PreserveLock ? CommitBehavior.PreserveLocks : CommitBehavior.ReleaseLocks);
            return document;
        }

        /// <summary>
        /// Get folder with a given folder id
        /// </summary>
        /// <param name="id">The folder Id</param>
        /// <param name="folderLoadOptions">Options to be applied when loading the folder.</param>
        /// <returns>retrieved folder</returns>
        public IFolder GetFolder(string id, FolderLoadOptions folderLoadOptions)
        {
            // lock when there are documents and we want to lock them
            var folderLockType = FolderLockType.NotLocked;
            if (folderLoadOptions.RequiresLock)
            {
                // With documents loaded, the folder and its documents are all locked; without them
                // only the folder tree is locked under the owner lock.
                folderLockType = folderLoadOptions.LoadOptions.HasFlag(FolderLoadFlags.Documents)
                                     ? FolderLockType.LockFolderAndDocuments
                                     : FolderLockType.TreeWithOwnerLock;
            }

            IFolder retrievedFolder;

            try
            {
                retrievedFolder = Repository.GetFolderById(id, folderLockType, Repository.SessionId);
            }
            catch (RepositoryAccessException ex)
            {
                // As in GetDocument, a missing folder gives null, matched on the message text; any
                // other repository error propagates.
                if (!ex.Message.Contains("was not found in the repository"))
                {
                    throw;
                }

                retrievedFolder = null;
            }

            return retrievedFolder;
        }

        /// <summary>
        /// Gets IFolderInformation for a given folder id
        /// </summary>
        /// <param name="id">The folder Id</param>
        /// <returns>IFolderInfo instance </returns>
        public IFolderInfo GetFolderInformation(string id)
        {
            return Repository.GetFolderInformation(id);
        }

        /// <summary>
        /// Save the Folder object in the Repository
        /// </summary>
        /// <param name="folder">The folder object to be saved</param>
        /// <param name="options">The save options</param>
        /// <returns>The saved folder object</returns>
        public IFolder SaveFolder(IFolder folder, SaveOptions options)
        {
            // Same lock rule as SaveDocument: PreserveLock keeps the folder locks after the
            // commit.
            folder.Commit(options.PreserveLock ? CommitBehavior.PreserveLocks : CommitBehavior.ReleaseLocks);
            return folder;
        }

        /// <summary>
        /// Get reporting support.
        /// </summary>
        /// <returns>ReportingSupport object related to current repository.</returns>
        public ReportingSupport GetReportingSupport()
        {
            return new DataLayerContextReportingSupport();
        }

        /// <summary>
        /// Get underlaying data layer repository.
        /// </summary>
        /// <returns>underlaying data layer repository.</returns>
        public IRepository GetRepository()
        {
            return Repository;
        }

        #region Static Methods

        /// <summary>
        /// The info argument is not used; the repository name comes from configuration alone.
        /// </summary>
        internal static IRepository ConstructRepository(CommonInfo info, ConfigurationManager configMgr)
        {
            return RepositoryHelper.ContructRepository(configMgr, RepositoryHelper.GetRepositoryName(configMgr));
        }

        #endregion

        /// <summary>
        /// Nothing to release; the repository is not disposed here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
