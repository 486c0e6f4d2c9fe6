using System;
using System.Collections.Generic;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching {

    /// <summary>
    /// It is possible configure different cache provider (Memory|Database|Http Session).
    /// Statistic will be shown through connection of VS2010(Debug/Cache Statistic).
    /// By default MemoryCache is used. If you want to add a new cache provider, you have to do:
    /// 1) Define a new XxxCache class 
    /// 2) Modify function GetCache in CacheCreator.
    /// </summary>
    public interface ICache : IDisposable {

        /// <summary>
        /// Gets the associated value given a key.
        /// </summary>
        /// <param name="key">A unique identifier for the cache item.</param>
        /// <returns>The object retrieved from the cache.</returns>
        /// <exception cref="System.Exception">Returns null if the key does not exist.</exception>
        object Get(string key);

        /// <summary>
        /// Gets the associated values given a list of the keys.
        /// </summary>
        /// <param name="keys">List of unique identifier for the cache item.</param>
        /// <returns>A dictionary of tuples containing object retrieved from the cache for each specified key. 
        /// If any of the key don't exist then they are not included into the returned dictionary. </returns>
        IDictionary<string,object> Get(ICollection<string> keys);

        /// <summary>
        /// Inserts a value into the cache along with its key that identifies it.
        /// An existing value is overwritten if the key already exists.
        /// </summary>
        /// <param name="key">A unique cache key used for referencing the item.</param>
        /// <param name="item">Item to be cache.</param>
        /// <param name="errorIfExists">If true it throws exception in the case that the given key already exists.</param>
        void Put(string key, object item, bool errorIfExists = false);

        /// <summary>
        /// Removes the cached item for the given key.
        /// </summary>
        /// <param name="key">Key to remove.</param>
        void Remove(string key);

        /// <summary>
        /// Removes the item for given list of keys.
        /// </summary>
        /// <param name="keys">List of keys to be removed.</param>
        void Remove(ICollection<string> keys);

        /// <summary>
        /// Indicates if a cache entry exists for the given key.
        /// </summary>
        /// <param name="key">Key to verify.</param>
        bool Exists(string key);

        /// <summary>
        /// Clears all existing cached entries.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// Defines which strategy to use when you are going to save a object on Cache. 
    ///     : None - Do not save anything
    ///     : Memory - Object will be saved only on memory. It is the fastest way but
    ///                is the only one you cannot find it later on.
    ///                For applications that require maximum performance and exclusively memory solution
    ///                means memory doesnt limit, this strategy is the best.                   
    ///     : Database - Object will be saved on the database so you can find it 
    ///                    later on (from any server instance (TC/SDK/SourceConnector/Etc)). 
    ///                For applications that require maximum performance and don’t need a session,
    ///                this strategy is still the best solution. This option will allow you find the info 
    ///                later on from any other server. 
    ///     : HttpSession - Object will be saved on the Http Session. Note: It only makes sense run
    ///                to ASP NET. It is the best solution in the case of our typical web application, 
    ///                if memory is limited, this strategy is the best.
    /// 
    /// Else it is a session. Note: It only makes sense run to ASP NET. It is the best solution in the case of our typical web application, if memory is limited.
    /// 
    /// </summary>
    public enum CacheStoreOption {
        /// <summary>
        /// The values are explicit, so a stored or configured number keeps selecting the same
        /// store. Renumbering would change what saved settings mean. 0 is the enum default, so an
        /// unset field reads as None.
        /// </summary>
        None    = 0,
        Memory  = 1,
        Database  = 2,
        HttpSession = 3,
        /// <summary>
        /// LocalDatabase is appended as 4 after the values listed in the summary, leaving the
        /// earlier numbers unchanged.
        /// </summary>
        LocalDatabase = 4
    }

    /// <summary>
    /// It represents Data Serialization Options that might be configurables in the future (App.Config).
    /// This options only impact on the level of the number of the caches object. 
    /// By default, we are going to use 'Xml'. In order to work with 'Protobuf' it is working with 'Whole hierarchy' +(and TD)
    /// </summary>
    public enum TCDataSerializeOption {
        /// <summary>
        /// Xml is 0 and therefore the default value of the enum, which agrees with the summary's
        /// stated default.
        /// </summary>
        Xml       = 0,
        /// <summary>
        /// Protobuf is 1.
        /// </summary>
        Protobuf  = 1
    }

    /// <summary>
    /// Represents the number of object needed to serialize the 'Folder' hierarchy.
    /// 
    /// If 'WholeHierarchy' is used it only requires 2 object to be serialize (Root Folder + CommitTD)
    /// If 'NoHierarchy' is used it only requires 'N' object to be serialize where N is the current session size (Srcs like: Doc/Folder/Td).
    /// If 'SplitHierarchy' is used it requires 'N' object where N is the number of child elements for the specified folder.
    /// If 'SplitHierarchyAll' is used it requires 'N' object where N is the number of child elements for the specified folder plus 1 for each folder inside that last one, etc.
    /// If 'WholeHierarchyCommit' is used it only requires 2 object to be serialize (Root Folder + CommitTD). It is similar to 'WholeHierarchy' but the caching mode is committing
    /// 
    /// (*) 'WholeHierarchy' can be use for 'SplitHierarchy' or 'NoHierarchy' adding more code that groups the entire 'Folder' hierarchy.
    /// </summary>
    public enum SerializeOption {
        /// <summary>
        /// None is 0 and is the value an unset field holds.
        /// </summary>
        None              = 0,
        WholeHierarchy    = 1,
        SplitStructure   = 2,
        SplitStructureAll = 3,
        /// <summary>
        /// WholeHierarchyCommit is appended as 4, so values 1 to 3 keep their meaning.
        /// </summary>
        WholeHierarchyCommit = 4
    }    
}
