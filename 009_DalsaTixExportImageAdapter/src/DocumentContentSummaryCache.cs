using DalsaTix.Core.Model.Capture;
using System.Collections.Generic;

namespace DalsaTix.Export.ImageAdapter
{
	/// <summary>
	/// This class provides a basic implementation of a cache for 
	/// DocumentContentSummary objects
	/// </summary>
    public static class DocumentContentSummaryCache
    {
		/// <summary>
		/// Created lazily on first access and never reset to null; Clear empties it instead. The
		/// dictionary itself is not synchronized, so concurrent Add, Get and Clear calls need
		/// outside locking.
		/// </summary>
		private static Dictionary<string, DocumentContentSummary> cache = null;
		private static object intializeCacheLock = new object();

		/// <summary>
		/// Initializes the cache if it is null and
		/// returns the DocumentContentSummaryCache
		/// </summary>
        private static Dictionary<string, DocumentContentSummary> DocumentContentSummariesCache
        {
            get
            {
				if (cache == null)
				{
					// Double-checked creation so two first callers cannot each create a dictionary
					// and lose the other's entries.
					lock (intializeCacheLock)
					{
						if (cache == null) 
						{
							cache = new Dictionary<string, DocumentContentSummary>();
						}
					}
				}
				return cache;
			}

        }

		/// <summary>
		/// Add a new DocumentContentSummary to the cache.
		/// </summary>
		/// <param name="id">The id to associate with the DocumentContentSummary</param>
		/// <param name="value">The DocumentContentSummary to be cached</param>
		public static void AddItem(string id, DocumentContentSummary value)
		{
			// Dictionary.Add throws on a duplicate id and on a null id, so each id can be cached
			// only once until Clear.
			DocumentContentSummariesCache.Add(id, value);
		}

		/// <summary>
		/// Retrieves a DocumentContentSummary from the cache
		/// </summary>
		/// <param name="id">The id associated with the DocumentContentSummary to return</param>
		/// <returns>DocumentContentSummary object matching the id</returns>
		public static DocumentContentSummary GetItem(string id)
		{
			// A missing id gives null instead of the KeyNotFoundException the indexer would throw.
			if (!DocumentContentSummariesCache.ContainsKey(id)) return null;
			return DocumentContentSummariesCache[id];
		}

		/// <summary>
		/// Clears the cache resetting it to an emtpy state
		/// </summary>
		public static void Clear()
		{
			DocumentContentSummariesCache.Clear();
		}
    }
}
