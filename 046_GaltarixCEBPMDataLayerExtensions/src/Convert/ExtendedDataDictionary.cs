using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// A dictionary for storing the extension element values. Needed because not all user data elements are directly derived from the XML structure
  /// of DataLayer, in this concrete case for instance the GCIDs. For this case, we need a side data channel to store this information. This is the purpose
  /// of this class, provide a storage for this type of information.
  /// </summary>
  [Serializable]
  internal class ExtendedDataDictionary : Dictionary<string, object>
  {
    /// <summary>
    /// Creates a instance.
    /// </summary>
    public ExtendedDataDictionary()
    {
    }

    protected ExtendedDataDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Loads the dictionary from the provided stream.
    /// </summary>
    /// <param name="stream">The Stream.</param>
    /// <returns>The restored <see cref="ExtendedDataDictionary"/>.</returns>
    public static ExtendedDataDictionary Load(Stream stream)
    {
      if (stream == null)
      {
        throw new ArgumentNullException("stream");
      }

      var binaryFormatter = new BinaryFormatter();
      // The binder limits which types can be deserialized; a dictionary holding any type outside
      // its list fails to load.
      binaryFormatter.Binder = new AllowedTypesBinder();
      return (ExtendedDataDictionary)binaryFormatter.Deserialize(stream);
    }

    /// <summary>
    /// Saves the dictionary to a memory stream.
    /// </summary>
    /// <returns>The <see cref="MemoryStream"/>.</returns>
    public MemoryStream Save()
    {
      var memoryStream = new MemoryStream();

      var binaryFormatter = new BinaryFormatter();
      binaryFormatter.Serialize(memoryStream, this);

      // The stream is left at its end after writing; callers must rewind it before reading.
      return memoryStream;
    }

    /// <summary>
    /// Restricts deserialization to the types the dictionary is expected to hold.
    /// </summary>
    private sealed class AllowedTypesBinder : SerializationBinder
    {
      private static readonly HashSet<Type> AllowedTypes = new HashSet<Type>
      {
        typeof(ExtendedDataDictionary),
        typeof(string),
        typeof(string[]),
        typeof(List<string>),
        typeof(KeyValuePair<string, object>),
        typeof(KeyValuePair<string, object>[]),
        typeof(Dictionary<string, string>),
        typeof(KeyValuePair<string, string>),
        typeof(KeyValuePair<string, string>[]),
        typeof(bool),
        typeof(int),
        typeof(long),
        typeof(double),
        typeof(decimal),
        typeof(DateTime),
        EqualityComparer<string>.Default.GetType()
      };

      public override Type BindToType(string assemblyName, string typeName)
      {
        // Types are resolved by full name together with assembly name, so a type the binder cannot
        // find is rejected as well.
        var type = Type.GetType(typeName + ", " + assemblyName, false);
        if (type == null || !AllowedTypes.Contains(type))
        {
          throw new SerializationException("Unexpected type in extended data: " + typeName);
        }

        return type;
      }
    }
  }
}
