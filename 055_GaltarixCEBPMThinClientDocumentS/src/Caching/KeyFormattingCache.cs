using System.Collections.Generic;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
  /// <summary>
  /// Wrapper for underlying cache that enforces formatting of keys.
  /// All method calls are forwarded to underlying cache. 
  /// Keys are piped through formatter.
  /// </summary>
  class KeyFormattingCache : ICache
  {
    /// <summary>
    /// Underlying cache to forward calls to.
    /// </summary>
    private ICache Cache { get; set; }

    /// <summary>
    /// IStringFormatter instance that is used to format keys.
    /// </summary>
    private IStringFormatter KeyFormatter { get; set; }

    /// <summary>
    /// Creates new KeyFormattingCache instance forwarding calls to specified cache and 
    /// formatting keys with the specified formatter.
    /// </summary>
    /// <param name="cache">Cache to forward calls to</param>
    /// <param name="keyFormatter">Formatter applied to keys</param>
    public KeyFormattingCache(ICache cache, IStringFormatter keyFormatter)
    {
      Cache = cache;
      KeyFormatter = keyFormatter;
    }

    public void Dispose()
    {
      Cache.Dispose();
    }

    public object Get(string key)
    {
      // Every key goes through the formatter, so different spellings of the same Guid reach a
      // single entry.
      return Cache.Get(KeyFormatter.Format(key));
    }

    public IDictionary<string, object> Get(ICollection<string> keys)
    {
      // The returned dictionary is keyed by the formatted keys, not by the caller's original
      // strings.
      return Cache.Get(KeyFormatter.Format(keys));
    }

    public void Put(string key, object item, bool errorIfExists = false)
    {
      Cache.Put(KeyFormatter.Format(key), item, errorIfExists);
    }

    public void Remove(string key)
    {
      Cache.Remove(KeyFormatter.Format(key));
    }

    public void Remove(ICollection<string> keys)
    {
      Cache.Remove(KeyFormatter.Format(keys));
    }

    public bool Exists(string key)
    {
      return Cache.Exists(KeyFormatter.Format(key));
    }

    public void Clear()
    {
      Cache.Clear();
    }
  }
}
