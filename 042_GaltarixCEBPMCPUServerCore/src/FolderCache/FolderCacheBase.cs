/*
 * Caches folder items by identity. Each item is built on first request through the subclass's
 * RetrieveFolderContent, and every request stamps the item's LastAccessed. Each entry holds a
 * Lazy, so concurrent first requests for one identity share a single retrieval. When a retrieval
 * fails with an IOException for which NotEnoughSpace is true, the least recently accessed unlocked
 * item is evicted and the retrieval is retried, up to five attempts. TryToClearCache evicts built
 * items that CanBeCleared accepts and that stay unlocked, ClearCache evicts every built item, and
 * each eviction calls Remove on the item.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Core.FolderCache
{
	internal abstract class FolderCacheBase<TFolderIdentity, TFolderData, TFolderLookupData> where TFolderData : FolderCacheItem<TFolderIdentity>
	{
		#region Fields

		private static readonly Logger Logger = Logger.GetAssemblyLogger<FolderCacheBase<TFolderIdentity, TFolderData, TFolderLookupData>>();

		/// <summary>
		/// GetOrAdd may build spare Lazy wrappers during a race, but only the stored one is ever
		/// evaluated. So RetrieveFolderContent runs once for each cached identity.
		/// </summary>
		private readonly ConcurrentDictionary<TFolderIdentity, Lazy<TFolderData>> _foldersCache = new ConcurrentDictionary<TFolderIdentity, Lazy<TFolderData>>();

		private const int MaxRetriesCount = 5;

		#endregion Fields

		#region Constructors

		protected FolderCacheBase()
		{ }

		#endregion Constructors

		#region Methods

		public TFolderData GetFolderData(TFolderIdentity identity)
		{
			// RetrieveFolderContent receives default(TFolderLookupData) here, which is null for
			// reference types.
			return GetFolderData(identity, default(TFolderLookupData));
		}

		public TFolderData GetFolderData(TFolderIdentity identity, TFolderLookupData userData)
		{
			using (Logger.StartNewActivity("Getting '{0}' folder", identity))
			{
				var folder = GetFolderDataCore(identity, userData);

				// Regardless the processor has been taken from the cache or just created, reset time of last used
				folder.LastAccessed = DateTime.Now;

				return folder;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Fine here")]
		public void TryToClearCache()
		{
			// The query is evaluated lazily while the foreach walks the live dictionary, which
			// ConcurrentDictionary permits during removals. Only built entries are tested, so
			// CanBeCleared never starts a retrieval.
			var items = this._foldersCache.Where(cacheItem => cacheItem.Value.IsValueCreated && this.CanBeCleared(cacheItem.Value.Value));

			foreach (var item in items)
			{
				var folderCacheItem = item.Value.Value;

				// The lock state is checked again because it can change between the query and this
				// point.
				if (folderCacheItem.IsLocked)
				{
					Logger.LogVerbose("FolderCacheBase.TryToClearCache: Item got re-locked between query and remove.");
					continue;
				}

				try
				{
					Lazy<TFolderData> data;
					if (this._foldersCache.TryRemove(item.Key, out data))
					{
						TFolderData removedFolderCacheItem = data.Value;
						// An item that got locked just after its removal is put back. AddOrUpdate
						// overwrites any entry another caller added for this key in the meantime.
						if (removedFolderCacheItem.IsLocked)
						{
							Logger.LogVerbose("FolderCacheBase.TryToClearCache: Item got re-locked during try-remove.");
							this._foldersCache.AddOrUpdate(item.Key, data, (k, v) => data);
							continue;
						}

						removedFolderCacheItem.Remove();
					}
				}
				catch (Exception e)
				{
					Logger.LogWarning("Failed to delete a cached folder item (skipped):\n" + e);
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Nowhere to report except for log")]
		public void ClearCache()
		{
			Lazy<TFolderData> data;

			// Unlike TryToClearCache, this only logs locked items and still removes them. Entries
			// whose Lazy has not yet produced a value are left in place.
			foreach (var item in this._foldersCache)
			{
				if(item.Value.IsValueCreated)
				{
					var folder = item.Value.Value;

					if (folder.IsLocked)
					{
						Logger.LogWarning("Attempt to delete a cached folder item which is still locked for some reason");
					}

					try
					{
						if (this._foldersCache.TryRemove(item.Key, out data))
						{
							var removedFolder = data.Value;

							removedFolder.Remove();
						}
					}
					catch (Exception e)
					{
						Logger.LogWarning("Failed to delete a cached folder item (skipped):\n" + e);
					}
				}
			}
		}

		protected abstract TFolderData RetrieveFolderContent(TFolderIdentity identity, TFolderLookupData userData);

		protected abstract bool CanBeCleared(TFolderData projectData);

		private TFolderData GetFolderDataCore(TFolderIdentity identity, TFolderLookupData userData)
		{
			TFolderData folderData = default(TFolderData);

			// Only the not-enough-space path loops again: success breaks out and every other
			// failure rethrows. Example: if all five attempts end in a space failure after a
			// successful eviction, folderData stays null and the check below throws.
			for (int i = 0; i < MaxRetriesCount; i++)
			{
				try
				{
					// If another caller already stored an entry for this identity, that entry's
					// Lazy is used, together with the userData it captured, and this call's
					// userData is ignored.
					var data = this._foldersCache.GetOrAdd(identity, result => new Lazy<TFolderData>(() => this.RetrieveFolderContent(result, userData)));
					folderData = data.Value;
				}
				catch (IOException ioException)
				{
					Lazy<TFolderData> data;
					// Drops the failed Lazy so that a retry or a later call runs a new retrieval.
					this._foldersCache.TryRemove(identity, out data);

					if (ioException.NotEnoughSpace())
					{
						if (!this.ForcedRemoveOldestItem())
							throw;
					}
					else
						throw;

					// continue to next processor retrieval iteration
					continue;
				}
				catch (Exception ex)
				{
					Logger.LogError("Exception while trying to retrieve a folder: {0}", ex.Message);

					Lazy<TFolderData> data;
					this._foldersCache.TryRemove(identity, out data);

					throw;
				}
				break;
			}

			// This is also reached when RetrieveFolderContent itself returns null.
			if (folderData == null)
			{
				throw new CPUServerException("Could not successfully retrieve the folder necessary for processing.");
			}

			return folderData;
		}

		/// <summary>
		/// Example: if A was last accessed five minutes ago and is locked, and B two minutes ago
		/// and is unlocked, A is skipped and B is evicted. Returns false when every built item is
		/// locked or when another caller removed the chosen entry first.
		/// </summary>
		private bool ForcedRemoveOldestItem()
		{
			bool removed = false;

			// Only entries whose Lazy has already produced a value are considered, so reading
			// Value here never starts, waits on or rethrows a retrieval.
			var itemToRemove = this._foldersCache.Values.Where(data => data.IsValueCreated).OrderBy(data =>
				{
					if (!data.IsValueCreated)
						return DateTime.MinValue;

					var value = data.Value;
					return value.LastAccessed;
				}).FirstOrDefault(data =>{
					var value = data.Value;
					return !value.IsLocked;
				});

			if (itemToRemove != null)
			{
				Lazy<TFolderData> valueToRemove;
				var value = itemToRemove.Value;
				// The removal uses the item's own Identity as the dictionary key.
				if (this._foldersCache.TryRemove(value.Identity, out valueToRemove))
				{
					TFolderData folderData = valueToRemove.Value;
					folderData.Remove();
					removed = true;
				}
			}

			return removed;
		}

		#endregion Methods
	}
}
