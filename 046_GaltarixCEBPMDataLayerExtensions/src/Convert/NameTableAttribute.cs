using System;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Name table attribute.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  internal sealed class NameTableAttribute : Attribute
  {
    /// <summary>
    /// Name table key.
    /// </summary>
    private readonly string _key;

    /// <summary>
    /// Initializes a new instance of the <see cref="NameTableAttribute"/> class.
    /// </summary>
    /// <param name="key">Name table key.</param>
    internal NameTableAttribute(string key)
    {
      // The key is the element name whose atomized string the marked property is meant to hold,
      // for reference comparison while parsing.
      this._key = key;
    }

    /// <summary>
    /// Gets the name table key.
    /// </summary>
    internal string Key
    {
      get
      {
        return this._key;
      }
    }
  }
}
