using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Common.Caching
{
    /// <summary>
    /// Class for UnitTestCache which implements ICache
    /// </summary>
    public class UnitTestCache : ICache
    {
        [SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "OK")]
        private object cache;

        /// <summary>
        /// Initializes a new instance of UnitTestCache Class
        /// </summary>
        /// <param name="unitCache">System.Object </param>
        public UnitTestCache(object unitCache)
        {
            // The object is stored but no member reads it.
            cache = unitCache;
        }

        /// <summary>
        /// Add item in cache
        /// </summary>
        /// <param name="name">string name</param>
        /// <param name="value">object value</param>
        public void AddItem(string name, object value)
        {
        }

        /// <summary>
        /// Update item in cache
        /// </summary>
        /// <param name="name">string name</param>
        /// <param name="value">object value</param>
        public void UpdateItem(string name, object value)
        {
        }

        /// <summary>
        /// Get item from cache
        /// </summary>
        /// <param name="name">string name</param>
        /// <returns>T</returns>
        public T GetItem<T>(string name)
        {
            // Always a miss: null for reference types and zero for value types.
            return default(T);
        }

        /// <summary>
        /// Remove the cached item from the cache
        /// </summary>
        /// <param name="name">string name</param>
        public void RemoveItem(string name)
        {
        }

        /// <summary>
        /// Clears all the cachedItems from the cache
        /// </summary> 
        public void Clear()
        {
        }
    }
}
