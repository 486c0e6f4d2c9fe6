using System;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Provides custom exchange data element for what aren't directly derived from the XML structure
  /// of DataLayer. 
  /// </summary>
  internal abstract class ExtendedDataProvider : Element, IExtendedDataProvider
  {
    private const string ExtensionName = "Galtarix.CEBPM.DataLayer.Extensions.Convert";
    private readonly IExtendedData _extendedData;
    private ExtendedDataDictionary _dictionary;

    /// <summary>
    /// Creates a instance.
    /// </summary>
    /// <param name="extendedData">Provides the custom exchange data.</param>
    protected ExtendedDataProvider(IExtendedData extendedData)
    {
      if (extendedData == null)
      {
        throw new ArgumentNullException("extendedData");
      }

      _extendedData = extendedData;
      _dictionary = new ExtendedDataDictionary();
    }

    #region IExtendedDataProvider Members

    /// <summary>
    /// Loads the <see cref="ExtendedDataProvider"/>.
    /// </summary>
    public void Load()
    {
      // A missing or empty extension keeps the empty dictionary made in the constructor.
      var binaryExtension = _extendedData.GetBinaryExtension(ExtensionName);
      if (binaryExtension == null)
      {
        return;
      }

      using (var memoryStream = binaryExtension)
      {
        if (memoryStream.Length > 0)
        {
          _dictionary = ExtendedDataDictionary.Load(memoryStream);
        }
      }
    }

    /// <summary>
    /// Saves the exchange data.
    /// </summary>
    public void Save()
    {
      // An empty dictionary removes any stored extension instead of saving an empty one.
      if (_dictionary != null && _dictionary.Count > 0)
      {
        using (var memoryStream = _dictionary.Save())
        {
          memoryStream.Position = 0;
          this._extendedData.SetBinaryExtension("Galtarix.CEBPM.DataLayer.Extensions.Convert", memoryStream);
        }
      }
      else if (_extendedData.ExtensionNames.Any(name => name == ExtensionName))
      {
        this._extendedData.DeleteExtension(ExtensionName);
      }
    }

    /// <summary>
    /// gets the stored value object from the instance of <see cref="ExtendedDataProvider"/> for the given key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns>The stored value.</returns>
    public object GetValue(string key)
    {
      object value = null;
      _dictionary.TryGetValue(key, out value);
      return value;
    }

    /// <summary>
    /// Sets the given value for the given key in the instance of <see cref="ExtendedDataProvider"/>.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    public void SetValue(string key, object value)
    {
      _dictionary[key] = value;
    }
    #endregion

  }
}
