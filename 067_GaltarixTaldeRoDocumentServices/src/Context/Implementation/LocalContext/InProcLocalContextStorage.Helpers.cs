/*
 * Holds the per-instance state of the storage: the key of its entry in the process-wide cache,
 * whether this instance owns that entry, and the configuration and in-memory flag used to build a
 * repository. CacheItem is the value stored under the key and pairs a repository with the document
 * or folder loaded from it.
 */
namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation.LocalContext
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Caching;
    using CEBPM.DataLayer.Api;
    using CEBPM.ThinClient.DocumentServices.Configuration;

    internal partial class InProcLocalContextStorage
    {
        /// <summary>
        /// Chooses the in-memory connection settings and repository name in ConstructRepository;
        /// only CreateNewStorage sets it.
        /// </summary>
        private bool _inMemoryRepository;
        private ConfigurationManager _configMgr;

        /// <summary>
        /// Key of this instance's CacheItem in Cache, and the base of the lock id from GetLockId.
        /// </summary>
        private string _cacheKey;
        // ReSharper disable once RedundantDefaultMemberInitializer
        private bool _ownTheStorage = false;

        /// <summary>
        /// Passed to the key generator so that the generated keys carry this storage type.
        /// </summary>
        private static readonly string StorageType = typeof(InProcLocalContextStorage).Name;
        /// <summary>
        /// Shared by every instance in the process, so instances holding the same key read and
        /// write the same entry; AttachToExistingStorage depends on this.
        /// </summary>
        private static readonly MemoryCache Cache = MemoryCache.Default;

        /// <summary>
        /// Either Document or Folder may be null, and the Save methods can leave both set.
        /// </summary>
        private class CacheItem
        {
            public IDocument Document { get; set; }
            public IFolder Folder { get; set; }
            public IRepository Repository { get; set; }

            public CacheItem(IRepository repository)
            {
                Repository = repository;
            }

            public CacheItem(IDocument document, IRepository repository)
            {
                Document = document;
                Repository = repository;
            }

            public CacheItem(IFolder folder, IRepository repository)
            {
                Folder = folder;
                Repository = repository;
            }
        }
    }
}
