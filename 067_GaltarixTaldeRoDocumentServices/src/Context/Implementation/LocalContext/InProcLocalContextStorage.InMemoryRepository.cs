/*
 * Supplies the private plumbing: building and caching the repository, reading the cached entry
 * with checks, deriving the cache key and lock id, and raising InvalidOperationException tagged
 * with the managed thread id. SetupRepository puts a repository-only entry under the key, so
 * GetCachedItem keeps failing until a PopulateStorage call stores a document or folder. Dispose
 * removes the entry only for the instance that created it.
 */
namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation.LocalContext
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Caching;
    using System.Threading;
    using CEBPM.DataLayer.Api;
    using CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
    using CEBPM.ThinClient.DocumentServices.Configuration;

    internal partial class InProcLocalContextStorage
    {
        [DebuggerNonUserCode]
        private IRepository SetupRepository()
        {
            IRepository repository = ConstructRepository();
            // Set replaces any existing entry under the key, and DateTimeOffset.MaxValue gives it
            // no time-based expiry.
            Cache.Set(GetCacheKey(), new CacheItem(repository), DateTimeOffset.MaxValue);
            return repository;
        }

        [DebuggerNonUserCode]
        private CacheItem GetCachedItem()
        {
            var item = Cache.Get(GetCacheKey()) as CacheItem;

            if (item == null)
            {
                throw CreateException("No item cached in thread.");
            }

            // This rejects the repository-only entry that SetupRepository stores.
            if (item.Document == null && item.Folder == null)
            {
                throw CreateException("Item must have a document or base folder.");
            }

            return item;
        }

        [DebuggerNonUserCode]
        private string GetCacheKey()
        {
            return _cacheKey;
        }

        [DebuggerNonUserCode]
        private string GetLockId()
        {
            // For example, key "abc" gives "abc_Lock"; PopulateStorage passes it as the lock id
            // when it loads an object.
            return GetCacheKey() + "_Lock"; 
        }

        [DebuggerNonUserCode]
        private IRepository ConstructRepository()
        {
            if (_inMemoryRepository)
            {
                // The name is the tenant and deployment name with "-inmemory" appended, so it is
                // registered apart from the regular repository.
                return RepositoryHelper.ContructInMemoryRepository(_configMgr, RepositoryHelper.GetInMemoryRepositoryName(_configMgr)); 
            }

            return RepositoryHelper.ContructRepository(_configMgr, RepositoryHelper.GetRepositoryName(_configMgr));
        }
        
        [DebuggerNonUserCode]
        private static Exception CreateException(string message)
        {
            // The message is joined into the format string, so "No item cached in thread." on
            // thread 7 becomes "[Thread '7'] No item cached in thread.".
            string newMessage = string.Format("[Thread '{0}'] " + message, Thread.CurrentThread.ManagedThreadId);
            return new InvalidOperationException(newMessage);
        }

        [DebuggerNonUserCode]
        public void Dispose()
        {
            // Attached instances leave the entry in place for the owner.
            if (_ownTheStorage)
            {
                ClearStorage();
            }
        }

    }
}
