/*
 * Keeps one document or folder, together with its repository, in the process-wide MemoryCache
 * under a string key, so that code holding only the key can reach the same context.
 * CreateNewStorage makes an owning instance with a generated key and caches a repository-only
 * entry. PopulateStorage loads and locks an object and replaces that entry. The Get and Save
 * methods read or swap the cached object, and FlushStorageToDatabase commits it. ClearStorage, or
 * Dispose on the owner, removes the entry. AttachToExistingStorage returns a view of an existing
 * key that does not own it.
 */
namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation.LocalContext
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Caching;
    using CEBPM.DataLayer.Api;
    using CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
    using CEBPM.ThinClient.DocumentServices.Configuration;

    [ExcludeFromCodeCoverage]
    internal partial class InProcLocalContextStorage : ILocalContextStorage, IDisposable
    {
        [DebuggerNonUserCode]
        public static InProcLocalContextStorage AttachToExistingStorage(string localContextKey)
        {
            // Only the key is set: no configuration, in-memory flag or ownership.
            return new InProcLocalContextStorage { _cacheKey = localContextKey };
        }

        [DebuggerNonUserCode]
        public static InProcLocalContextStorage CreateNewStorage(
            ConfigurationManager cm,
            bool inMemoryRepository
            )
        {
            // The key comes from the storage type, tenant id and deployment type.
            var newStore = new InProcLocalContextStorage
            {
                _ownTheStorage = true,
                _inMemoryRepository = inMemoryRepository,
                _cacheKey = StorageKeyGenerator.GenerateStorageKey(StorageType, cm.GetTenantId(), cm.GetDeploymentType()),
                _configMgr = cm
            };
            // Caches the repository before returning, so that GetRepository finds it without
            // building another.
            newStore.SetupRepository();

            return newStore;
        }
        
        [DebuggerNonUserCode]
        public static bool IsInMemoryContextSet(string key)
        {
            // A null or empty key returns false without a lookup; any CacheItem counts, including
            // a repository-only one.
            return string.IsNullOrEmpty(key) == false
                   && (Cache.Get(key) as CacheItem) != null;
        }

        [DebuggerNonUserCode]
        public void PopulateStorage(string objectId, bool objectIsFolder)
        {
            Check.Parameter(objectId, "objectId").IsValidId();
            // Builds or opens a repository through ConstructRepository instead of reusing the
            // cached one, and the new entry keeps this one.
            var repo = ConstructRepository();

            if (objectIsFolder)
            {
                // Folders are locked for update and documents for snapshot checkpoint, both under
                // the id from GetLockId.
                PopulateStorage(repo, repo.GetFolderById(objectId, FolderLockType.LockForUpdate, GetLockId()));
            }
            else
            {
                PopulateStorage(
                    repo,
                    repo.GetDocumentById(objectId, DocumentLockType.LockForSnapshotCheckpoint, GetLockId()));
            }
        }

        [DebuggerNonUserCode]
        public void PopulateStorage(IRepository repository, IDocument document)
        {
            Check.Parameter(document, "document").IsNotNull();

            // Replaces the whole entry, dropping the earlier repository and any cached folder.
            Cache.Set(GetCacheKey(), new CacheItem(document, repository), DateTimeOffset.MaxValue);
        }

        [DebuggerNonUserCode]
        public void PopulateStorage(IRepository repository, IFolder folder)
        {
            Check.Parameter(folder, "folder").IsNotNull();

            // Replaces the whole entry, dropping the earlier repository and any cached document.
            Cache.Set(GetCacheKey(), new CacheItem(folder, repository), DateTimeOffset.MaxValue);
        }
        
        [DebuggerNonUserCode]
        public void FlushStorageToDatabase()
        {
            // Throws InvalidOperationException if there is no entry or it holds neither a document
            // nor a folder.
            CacheItem item = GetCachedItem();

            // Commit repository object...
            if (item.Document != null)
            {
                // The document takes precedence, so when both are set only the document is
                // committed.
                item.Document.Commit();
            }
            else if (item.Folder != null)
            {
                item.Folder.Commit();
            }
        }

        [DebuggerNonUserCode]
        public IRepository GetRepository()
        {
            // Unlike GetCachedItem, this accepts a repository-only entry; on a miss it builds a
            // repository and caches it.
            var item = Cache.Get(GetCacheKey()) as CacheItem;
            if (item != null)
            {
                return item.Repository;
            }

            return SetupRepository();
        }

        [DebuggerNonUserCode]
        public IDocument GetDocumentFromStorage()
        {
            return GetDocumentFromStorage(null);
        }

        [DebuggerNonUserCode]
        public IDocument GetDocumentFromStorage(string id)
        {
            var item = GetCachedItem();
            var document = item != null ? item.Document : null;

            if (document != null)
            {
                // A null or empty id matches whatever document is held; any other id must equal
                // document.Id by ordinal comparison, or null is returned.
                if (string.IsNullOrEmpty(id) || id.Equals(document.Id))
                {
                    return document;
                }
            }

            return null;
        }

        [DebuggerNonUserCode]
        public void SaveDocumentToStorage(IDocument document)
        {
            CacheItem item = GetCachedItem();
            if (item != null)
            {
                // The cached folder and repository stay as they are, and only the document is
                // swapped.
                item.Document = document;
                // Stores the changed item again under the same key with no time-based expiry.
                Cache.Set(GetCacheKey(), item, DateTimeOffset.MaxValue);
            }
        }

        [DebuggerNonUserCode]
        public IFolder GetFolderFromStorage()
        {
            return GetFolderFromStorage(null);
        }

        [DebuggerNonUserCode]
        public IFolder GetFolderFromStorage(string id)
        {
            var item = GetCachedItem();
            if (item != null && item.Folder != null)
            {
                // A null or empty id matches whatever folder is held; any other id must equal
                // Folder.Id, or null is returned.
                if (string.IsNullOrEmpty(id) || id.Equals(item.Folder.Id))
                {
                    return item.Folder;
                }
            }

            return null;
        }

        [DebuggerNonUserCode]
        public void SaveFolderToStorage(IFolder folder)
        {
            CacheItem item = GetCachedItem();
            if (item != null)
            {
                item.Folder = folder;
                Cache.Set(GetCacheKey(), item, DateTimeOffset.MaxValue);
            }
        }

        [DebuggerNonUserCode]
        public string GetStorageKey()
        {
            // This key can be handed to AttachToExistingStorage or IsInMemoryContextSet elsewhere
            // in the process.
            return _cacheKey;
        }

        [DebuggerNonUserCode]
        public void ClearStorage()
        {
            // Removes the entry whether or not this instance owns it.
            Cache.Remove(GetCacheKey());
        }
    }
}
