/*
 * Base for cache items that own a folder on disk, tracking how many users hold each item and when
 * it was last released. A nested handle increments the usage count when it is built and decrements
 * it once when it is disposed, so a handle in a using block keeps IsLocked true for its lifetime.
 * IsLocked and LastAccessed give callers what they need to decide when to call Remove, which
 * deletes the folder and its contents.
 */
using System;
using System.IO;
using System.Threading;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.Properties;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.FolderCache
{
    public abstract class FolderCacheItem<TFolderIdentity>
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<FolderCacheItem<TFolderIdentity>>();

        private int _usageCount;
        private DateTime _lastAccessed;

        protected FolderCacheItem(string folderPath, TFolderIdentity handle)
        {
            FolderPath = folderPath;
            // Starts one minute ahead of creation time, so a new item compares as more recently
            // used than one released at the same moment.
            _lastAccessed = DateTime.Now.AddMinutes(1);
            Identity = handle;
            _usageCount = 0;
        }

        public string FolderPath
        {
            get;
            private set;
        }

        /// <summary>
        /// A plain read of the counter, so the answer can be out of date as soon as it returns.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return _usageCount > 0;
            }
        }

        public DateTime LastAccessed
        {
            get
            {
                lock (this)
                {
                    return _lastAccessed;
                }
            }
            set
            {
                lock (this)
                {
                    _lastAccessed = value;
                }
            }
        }

        public TFolderIdentity Identity
        {
            get;
            private set;
        }

        /// <summary>
        /// Only IOException is logged and swallowed. For example, a folder that is already gone
        /// raises DirectoryNotFoundException, an IOException, and becomes a warning; an
        /// UnauthorizedAccessException propagates.
        /// </summary>
        public virtual void Remove()
        {
            try
            {
                Logger.LogVerbose("FolderCacheItem.Remove Deleting directory {0} for item {1}", FolderPath,
                    Identity);
                Directory.Delete(FolderPath, true);
            }
            catch (IOException exception)
            {
                Logger.LogWarning(Resources.CacheDirDeleteError, exception.Message);
            }
        }

        public void MarkAsLocked()
        {
            int usageCount = Interlocked.Increment(ref _usageCount);
            Logger.LogVerbose("FolderCacheItem {0} usage count incremented to {1}", Identity, usageCount);
        }

        /// <summary>
        /// The release time is stamped before the decrement. An unbalanced call that takes the
        /// count to -1 resets it to 0, so a later MarkAsLocked still gives 1 and IsLocked is true.
        /// </summary>
        public void MarkAsFree()
        {
            LastAccessed = DateTime.Now;
            int usageCount = Interlocked.Decrement(ref _usageCount);
            Logger.LogVerbose("FolderCacheItem {0} usage count decremented to {1}", Identity, usageCount);
            if (usageCount < 0)
            {
                Interlocked.Exchange(ref _usageCount, 0);
                Logger.LogVerbose("Usage count for this item dropped below zero!");
            }
        }

        /// <summary>
        /// Constrained to items keyed by TransformationObjectIdentity, whatever the outer type
        /// argument is.
        /// </summary>
        public abstract class FolderCacheItemHandle<TFolderCacheItem> : IDisposable
            where TFolderCacheItem : FolderCacheItem<TransformationObjectIdentity>
        {
            private readonly TFolderCacheItem _item;
            private bool _disposed;

            protected FolderCacheItemHandle(TFolderCacheItem item)
            {
                _item = item;
                _item.MarkAsLocked();
            }

            public TFolderCacheItem Item
            {
                get
                {
                    return _item;
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                // The _disposed flag makes repeat Dispose calls do nothing, so the count drops
                // only once per handle.
                if (!_disposed)
                {
                    if (disposing)
                    {
                        _item.MarkAsFree();
                    }

                    _disposed = true;
                }
            }
        }
    }
}
