/*
 * Caches one folder together with a dictionary of its documents keyed by id. The folder is loaded
 * either from the constructor or lazily on the first GetFolderById, and the dictionary is rebuilt
 * from the folder's tree whenever the folder is set. Documents missing from the dictionary are
 * fetched from the repository on demand and kept, and callers can insert or replace documents
 * directly. A ReaderWriterLockSlim guards the dictionary and folder: readers copy or count under a
 * read lock, while loads and writes take the write lock. Once a folder is cached, a request for a
 * different folder id throws instead of switching folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.CPUServer.Core.Caching
{
    public class ActivityFolderCache : IDisposable
    {
        /// <summary>
        /// Shared by every member and disposed in Dispose; after that, members that take it throw
        /// ObjectDisposedException.
        /// </summary>
        private readonly ReaderWriterLockSlim _dictLock;
        private readonly Logger _logger = Logger.GetAssemblyLogger<ActivityFolderCache>();
        private readonly IRepository _repository;
        private readonly Dictionary<string, IDocument> _documentCache;

        private bool _disposed;
        /// <summary>
        /// Null until a folder is given or loaded; after that, only a folder with the same Id may
        /// replace it.
        /// </summary>
        private IFolder _cachedFolder;

        public ActivityFolderCache(IRepository repository)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            _dictLock = new ReaderWriterLockSlim();
            _repository = repository;
            _cachedFolder = null;
            _documentCache = new Dictionary<string, IDocument>();
        }

        public ActivityFolderCache(IRepository repository, IFolder folder)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            _dictLock = new ReaderWriterLockSlim();
            _repository = repository;
            _cachedFolder = folder;
            _documentCache = new Dictionary<string, IDocument>();
            // Fills the dictionary without the lock, since the object is not yet visible to other
            // threads.
            UpdateDocuments(_cachedFolder);
        }

        public ICollection<IDocument> Documents
        {
            get
            {
                using (var locker = new ReaderWriterLocker(_dictLock))
                {
                    locker.EnterReadLock();
                    // Returns an array copied under the read lock, so callers can enumerate it
                    // while other threads change the cache.
                    return _documentCache.Values.ToArray();
                }
            }
        }

        public bool IsEmpty
        {
            get
            {
                using (var locker = new ReaderWriterLocker(_dictLock))
                {
                    locker.EnterReadLock();
                    return _documentCache.Count == 0;
                }
            }
        }

        public IFolder GetFolderById(string folderId)
        {
            if (string.IsNullOrEmpty(folderId))
            {
                throw new ArgumentException("folderId is null or empty");
            }

            // This check, and the null check below it, read _cachedFolder without the lock; both
            // are made again under the write lock before the folder is loaded.
            if (_cachedFolder != null && folderId != _cachedFolder.Id)
            {
                throw new InvalidOperationException("IDs of the requested folder and underlying folder are different");
            }

            // Double-checked load: the unlocked check skips the write lock once a folder is
            // cached. The repeat under the lock keeps two callers that both saw null from both
            // loading from the repository.
            if (_cachedFolder == null)
            {
                using (var locker = new ReaderWriterLocker(_dictLock))
                {
                    locker.EnterWriteLock();
                    if (_cachedFolder != null && folderId != _cachedFolder.Id)
                    {
                        throw new InvalidOperationException("IDs of the requested folder and underlying folder are different");
                    }

                    if (_cachedFolder == null)
                    {
                        using (_logger.StartNewActivity("ActivityFolderCache: Get folder with Id='{0}' from db", folderId))
                        using (new PerformanceExecutor("Get folder from db"))
                        {
                            _cachedFolder = _repository.GetFolderById(folderId);
                            // Rebuilding here discards documents added earlier through AddOrUpdate
                            // or GetDocumentById.
                            UpdateDocuments(_cachedFolder);
                        }
                    }
                }
            }

            return _cachedFolder;
        }

        public IDocument GetDocumentById(string documentId)
        {
            if (string.IsNullOrEmpty(documentId))
            {
                throw new ArgumentException("documentId is null or empty");
            }

            // Only one thread can hold the upgradeable lock at a time. Two callers missing on the
            // same id therefore cannot both fetch it and both call Add, which would throw on the
            // duplicate key, and plain readers still proceed alongside.
            _dictLock.EnterUpgradeableReadLock();
            try
            {
                IDocument document;
                if (!_documentCache.TryGetValue(documentId, out document))
                {
                    using (
                        _logger.StartNewActivity("ActivityFolderCache: Get document with Id='{0}' from db",
                                                 documentId))
                    {
                        document = _repository.GetDocumentById(documentId);
                        // The write lock is taken only for the insert; the repository call above
                        // runs under the upgradeable lock alone, so readers are not blocked during
                        // the fetch.
                        using (var locker = new ReaderWriterLocker(_dictLock))
                        {
                            locker.EnterWriteLock();
                            _documentCache.Add(documentId, document);
                        }
                    }
                }

                return document;
            }
            finally
            {
                _dictLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Sets or replaces the cached folder and rebuilds the document dictionary from its tree. A
        /// folder with a different id from the cached one throws before anything changes.
        /// </summary>
        public void Update(IFolder folder)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            if (string.IsNullOrEmpty(folder.Id))
            {
                throw new InvalidOperationException("Folder does not have an ID and cannot be cached ");
            }

            if (_cachedFolder != null && folder.Id != _cachedFolder.Id)
            {
                throw new InvalidOperationException(
                    "IDs of the requested folder and underlying folder are different");
            }

            using (var locker = new ReaderWriterLocker(_dictLock))
            {
                locker.EnterWriteLock();
                _cachedFolder = folder;
                UpdateDocuments(_cachedFolder);
            }
        }

        /// <summary>
        /// Inserts or overwrites by id, so a second call with the same id keeps the later document;
        /// the cached folder is left as it is.
        /// </summary>
        public void AddOrUpdate(IDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (string.IsNullOrEmpty(document.Id))
            {
                throw new InvalidOperationException("Document does not have an ID and cannot be cached ");
            }

            using (var locker = new ReaderWriterLocker(_dictLock))
            {
                locker.EnterWriteLock();
                _documentCache[document.Id] = document;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _dictLock.Dispose();
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Clears first so documents no longer in the folder drop out; callers hold the write lock
        /// unless the object is still being built. The indexer assignment means a repeated id keeps
        /// the last document reported.
        /// </summary>
        private void UpdateDocuments(IFolder folder)
        {
            _documentCache.Clear();
            FolderExplorer.FindAllDocuments(folder, doc => _documentCache[doc.Id] = doc);
        }
    }
}
