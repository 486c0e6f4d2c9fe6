using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    /// <summary>
    /// Wrapper around the .NET MemoryCache implementation allowing it to be used in any 
    /// component relying on the generic ICache class.
    /// </summary>
    class DotNetMemoryCache : ICache
    {
        /// <summary>
        /// Reference to the .NET MemoryCache instance that is being wrapped.
        /// </summary>
        private readonly System.Runtime.Caching.MemoryCache _cache = System.Runtime.Caching.MemoryCache.Default;

        #region Implementation of ICache

        /*
       * Implements ICache.Get(string)
       * See ICache interface for details. 
       */
        public object Get(string key)
        {
            var notDisposable = _cache[key] as NotDisposable;
            return notDisposable == null ? null : notDisposable.Value;
        }

        /*
         * Implements ICache.Get(ICollection<string>)
         * See ICache interface for details. 
         */
        public IDictionary<string, object> Get(ICollection<string> keys)
        {
            return keys.Where(Exists).ToDictionary(key => key, Get);
        }

        /*
         * Implements ICache.Put(string, object, bool)
         * See ICache interface for details. 
         */
        public void Put(string key, object item, bool errorIfExists = false)
        {
            if (errorIfExists && Exists(key))
            {
                throw new Exception("An item with the same key has already been added");
            }

            // Wrapping keeps MemoryCache from disposing the stored object when the entry is
            // evicted or removed.
            _cache[key] = new NotDisposable(item);
        }

        /*
         * Implements ICache.Remove(string)
         * See ICache interface for details. 
         */
        public void Remove(string key)
        {
            if (Exists(key))
            {
                _cache.Remove(key);
            }
        }

        /*
         * Implements ICache.Remove(ICollection<string>)
         * See ICache interface for details. 
         */
        public void Remove(ICollection<string> keys)
        {
            foreach (var key in keys)
            {
                Remove(key);
            }
        }

        /*
         * Implements ICache.Exists(string)
         * See ICache interface for details. 
         */
        public bool Exists(string key)
        {
            return _cache.Contains(key);
        }

        /*
       * Implements ICache.Clear()
       * See ICache interface for details. 
       */
        public void Clear()
        {
            // Dispose is empty, so Clear leaves all entries in the cache.
            Dispose();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {

        }

        #endregion
    }

    /// <summary>
    /// Wrapper used to prevent data being cached from being 
    /// incorrectly disposed of. 
    /// </summary>
    class NotDisposable : IDisposable
    {
        /// <summary>
        /// Creates new instance wrapping specified value.
        /// </summary>
        /// <param name="value">Value to wrap</param>
        public NotDisposable(object value) { Value = value; }

        /// <summary>
        /// Wrapped value.
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// Dummy Dispose method replacing default of wrapped value.
        /// </summary>
        public void Dispose()
        {
            // Only logs the call; the wrapped value is never disposed here.
            Console.WriteLine(@"NotDisposable.Dispose called: " + Environment.StackTrace);
        }
    }
}
