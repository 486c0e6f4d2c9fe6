using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.TaldeRo.DocumentServices.Context;
using Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;

namespace Galtarix.CEBPM.CPUServer.Core.SmartMobileComponents
{
    /// <summary>
    /// Document store over one deserialized folder tree held in memory. Folder and document lookups
    /// search only that tree; root folders are created in the wrapped in-memory data store; most
    /// other operations throw NotImplementedException.
    /// </summary>
    public class InMemoryRepository : IRepository
    {
        /// <summary>
        /// DataLayer configuration with a single in-memory repository. The whole string is also the
        /// cache key in RepositoryCache, so any edit to it configures and opens a separate
        /// repository. The section type is named in the assembly that holds it.
        /// </summary>
        private static readonly string InMemoryRepoConfig = "<?xml version=\"1.0\"?>" +
                                                  "<configuration>" +
                                                  "<configSections>" +
                                                  "<section name=\"DataLayer\" type=\"Galtarix.CEBPM.DataLayer.Configuration.DataLayerConfiguration," + typeof(DataLayer.Configuration.DataLayerConfiguration).Assembly.GetName().Name + "\" />" +
                                                  "</configSections>" +
                                                  "<DataLayer>" +
                                                  "<Repositories>" +
                                                  "<Repository InMemory=\"true\" Id=\"InMemoryDbRepository\" Type=\"Galtarix.CEBPM.DataLayer.Implementation.Repository\">" +
                                                  "</Repository>" +
                                                  "</Repositories>" +
                                                  "</DataLayer>" +
                                                  "</configuration>";

        private static readonly Logger Logger = Logger.GetCurrentAssemblyLogger();
        private readonly InMemoryData _inMemoryData;

        public IRepository Repository { get; private set; }

        public InMemoryRepository(SerializedFolderData serializedFolderData)
        {
            // The repository must exist before deserializing, because the tree is rebuilt against
            // it.
            Repository = GetRepositoryFromCache(InMemoryRepoConfig);
            _inMemoryData = InMemoryData.Deserialize(Repository, serializedFolderData, null);
        }

        /// <summary>
        /// Null until Dispose runs; read it only after the repository is disposed.
        /// </summary>
        public SerializedFolderData SerializedFolderData { get; private set; }

        public void Dispose()
        {
            // Serialize before disposing the wrapped repository, since the tree is bound to it.
            SerializedFolderData = InMemoryData.Serialize(_inMemoryData);
            ((IDisposable)Repository).Dispose();
        }

        #region Not used by the scripts

        public IRootFolder CreateRootFolder()
        {
            return Repository.CreateRootFolder();
        }

        public IRootFolder CreateRootFolder(string lockId)
        {
            return Repository.CreateRootFolder(lockId);
        }

        public IRootFolder CreateRootFolder(string lockId, string createdBy)
        {
            return Repository.CreateRootFolder(lockId, createdBy);
        }

        public void DeleteRootFolder(string folderId)
        {
            throw new NotImplementedException();
        }

        public ISearchResult<IFolder> SearchFolder(FolderSearchParameter searchCriteria)
        {
            throw new NotImplementedException();
        }

        public ISearchResult<IDocument> SearchDocument(DocumentSearchParameter searchCriteria)
        {
            throw new NotImplementedException();
        }

        public IFolder GetFolderById(string folderId)
        {
            return GetFolder(folderId);
        }

        /// <summary>
        /// Lock type and lock id are ignored; nothing is locked in memory.
        /// </summary>
        public IFolder GetFolderById(string folderId, FolderLockType lockType, string lockId)
        {
            return GetFolder(folderId);
        }

        private IFolder GetFolder(string folderId)
        {
            // Null, empty and whitespace-only ids are all rejected here, before the Guid parse
            // below.
            if (string.IsNullOrWhiteSpace(folderId))
            {
                throw new ArgumentNullException(nameof(folderId));
            }

            // Compared as Guids so the root matches regardless of case or braces. A non-Guid id
            // throws FormatException here, not the not-found exception.
            if (new Guid(_inMemoryData.Folder.Id) == new Guid(folderId))
            {
                return _inMemoryData.Folder;
            }

            // Subfolders are compared by plain string equality, so unlike the root they must match
            // exactly, case included.
            var result = FindFolder(_inMemoryData.Folder, folderId);
            if (result == null)
            {
                throw new CPUServerException($"Folder {folderId} not found in current InMemoryRepository");
            }
            return result;
        }

        /// <summary>
        /// Depth-first search, checking a folder's direct children before descending into them.
        /// Returns null when nothing matches; the root itself is never compared here.
        /// </summary>
        private static IFolder FindFolder(IFolder folder, string folderId)
        {
            var result = folder.Subfolders.FirstOrDefault(sf => sf.Id == folderId);
            if (result != null)
            {
                return result;
            }

            // Select is lazy, so the search stops at the first subtree that yields a match.
            return folder.Subfolders.Select(child => FindFolder(child, folderId)).FirstOrDefault(result2 => result2 != null);
        }

        public IDocument GetDocumentById(string documentId)
        {
            return GetDocument(documentId);
        }

        public IDocument GetDocumentById(string documentId, DocumentLockType lockType, string lockId)
        {
            return GetDocument(documentId);
        }

        private IDocument GetDocument(string documentId)
        {
            if (string.IsNullOrWhiteSpace(documentId))
            {
                throw new ArgumentNullException(nameof(documentId));
            }

            // The standalone document may be null, so it is checked first. The same Guid rules as
            // for the root folder apply.
            if (_inMemoryData.Document != null && new Guid(_inMemoryData.Document.Id) == new Guid(documentId))
            {
                return _inMemoryData.Document;
            }

            // Documents in the tree are matched by exact string comparison, as with subfolders.
            var result = FindDocument(_inMemoryData.Folder, documentId);
            if (result == null)
            {
                throw new CPUServerException($"Document {documentId} not found in current InMemoryRepository");
            }

            return result;
        }

        /// <summary>
        /// Checks this folder's documents first, then each subfolder in order. Returns null when no
        /// document matches.
        /// </summary>
        private static IDocument FindDocument(IFolder folder, string documentId)
        {
            var result = folder.Documents.FirstOrDefault(doc => doc.Id == documentId);
            if (result != null)
            {
                return result;
            }

            return folder.Subfolders.Select(child => FindDocument(child, documentId)).FirstOrDefault(result2 => result2 != null);
        }

        /// <summary>
        /// Nothing is locked, so unlocking has nothing to do.
        /// </summary>
        public void UnlockFolder(IFolder folder)
        {
        }

        public void UnlockDocument(IDocument document)
        {
        }

        public void ForceUnlockFolder(string folderId)
        {
            throw new NotImplementedException();
        }

        public void ForceUnlockDocument(string documentId)
        {
            throw new NotImplementedException();
        }

        public void MoveObjects(IEnumerable<string> objectIds, string targetContainerId)
        {
            throw new NotImplementedException();
        }

        public void MoveFolders(IEnumerable<string> objectIds, string targetFolderId, int insertIndex)
        {
            throw new NotImplementedException();
        }

        public void MoveDocuments(IEnumerable<string> objectIds, string targetFolderId, int insertIndex)
        {
            throw new NotImplementedException();
        }

        public void MovePages(string sourceDocumentId, IEnumerable<int> pageIndexes, string targetDocumentId, int targetIndex)
        {
            throw new NotImplementedException();
        }

        public IFolder MergeDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string lockId)
        {
            throw new NotImplementedException();
        }

        public void DeleteDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string lockId)
        {
            throw new NotImplementedException();
        }

        public void RejectDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string rejectionReason, string lockId)
        {
            throw new NotImplementedException();
        }

        public void UnrejectDocuments(string hierarchyRootId, IEnumerable<string> documentIds, string lockId)
        {
            throw new NotImplementedException();
        }

        public IFolderInfo GetFolderInformation(string folderId)
        {
            throw new NotImplementedException();
        }

        public IDocumentInfo GetDocumentInformation(string documentId)
        {
            throw new NotImplementedException();
        }

        public IField GetFolderField(string folderId, string fieldId)
        {
            throw new NotImplementedException();
        }

        public IField GetDocumentField(string documentId, string fieldId)
        {
            throw new NotImplementedException();
        }

        public DataLayer.Api.IReadOnlyCollection<IDocumentInfo> SearchForOldDocuments(DateTime unchangedSince, int? maximumResults)
        {
            throw new NotImplementedException();
        }
        #endregion

        public string SessionId => Repository.SessionId;

        public IBinaryStorage BinaryStorage => Repository.BinaryStorage;

        public IFolder GetFolderStructureById(string folderId, FolderLockType lockType, string lockId)
        {
            throw new NotImplementedException();
        }

        public bool CheckDocumentTypeExistence(IEnumerable<IDocumentType> docTypes)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes the configuration to a temporary file only the first time this configuration
        /// string is seen, then opens a repository from the cache under the machine name.
        /// </summary>
        private static IRepository GetRepositoryFromCache(string config)
        {
            if (!RepositoryCache.IsRepositoryConfigured(config))
            {
                // The file exists only for ConfigureRepository to read and is removed right after.
                var configFile = Utilities.GetTempFileName(Singleton<TenantFileSystem>.Instance.TempFolder, "config");
                try
                {
                    Logger.LogVerbose("DataLayer configuration file: {0}", config);
                    File.WriteAllText(configFile, config);
                    RepositoryCache.ConfigureRepository(config, configFile, string.Empty);
                }
                finally
                {
                    // Deleted in finally, so the file is removed even if writing or configuring
                    // throws. The existence check covers a write that failed before the file was
                    // created.
                    if (File.Exists(configFile))
                    {
                        File.Delete(configFile);
                    }
                }
            }

            var repo = RepositoryCache.OpenConfiguredRepository(config, Environment.MachineName);
            return repo;
        }
    }
}
