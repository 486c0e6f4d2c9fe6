using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    /// <summary>
    /// Hashtable based cache performing all operations in memory.
    /// </summary>
    class MemoryCache : ICache
    {
        /// <summary>
        /// The underlying hash table actually storing the items stored in this memory cache.
        /// </summary>
        private IDictionary<string, object> _cache = new Dictionary<string, object>();
        /// <summary>
        /// Tracks which keys were stored from streams; their entries hold byte arrays.
        /// </summary>
        private readonly IDictionary<string, bool> _streams = new Dictionary<string, bool>();

        #region Implementation of ICache

        /*
           * Implements ICache.Get(string)
           * See ICache interface for details. 
           */
        public object Get(string key)
        {
            var item = Exists(key) ? _cache[key] : null;
            // Each read of a stream entry builds a new MemoryStream from the stored bytes, so
            // callers can seek or dispose it without affecting the cache.
            if (_streams.ContainsKey(key))
            {
                var bytes = item as byte[];
                var stream = new MemoryStream();
                stream.Write(bytes, 0, bytes.Length);
                stream.Seek(0, SeekOrigin.Begin);
                return stream;
            }

            return item;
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

            if (item is Stream)
            {
                // The stream is copied to bytes at write time, so later changes to the caller's
                // stream are not reflected in the cache.
                var bytes = Utils.ToBytes((Stream)item);
                _cache[key] = bytes;
                _streams[key] = true;
            }
            else
            {
                _cache[key] = item;
                // Clears the stream flag left by an earlier stream put under this key, so a plain
                // value is returned as is.
                _streams.Remove(key);
            }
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
            _streams.Remove(key);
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
            return _cache.ContainsKey(key);
        }

        /*
       * Implements ICache.Clear()
       * See ICache interface for details. 
       */
        public void Clear()
        {
            // Disposes the stored disposable values before dropping the old dictionary; the stored
            // byte arrays are not disposable.
            Dispose();
            _cache = new Dictionary<string, object>();
            _streams.Clear();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            foreach (var item in _cache.Values)
            {
                var disposable = item as IDisposable;

                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        #endregion
    }
}
