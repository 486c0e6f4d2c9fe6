/*
 * A COM-exposed named string value with an Encrypted flag that defaults to false. It can write its
 * three values to a Serializer and read them back from the Deserialize type.
 */
using System;
using System.Runtime.InteropServices;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Interfaces.Capture.Export;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  ClassInterface(ClassInterfaceType.None),
  Guid("0004000A-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true),
  Serializable()
  ]
  public class PropertyAdapter : IPropertyAdapter, ISerialize
  {
    const string Salt = "SALT_PLACEHOLDER";
    public PropertyAdapter()
    {
    }

    #region IPropertyAdapter Members

    public string Name { get; set; }
    public string Value { get; set; }
    public bool Encrypted { get; set; }

    #endregion

    #region ISerialize Members

    public int ClassVersion
    {
      get { return 1; }
    }

    public void Serialize(Serializer serializer)
    {
      serializer.Write("Name", this.Name);
      serializer.Write("Value", this.Value);
      serializer.Write("Encrypted", this.Encrypted);
    }

    public void Deserialize(Deserialize deserializer, int classVersion)
    {
      // Each value is requested under the same name that Serialize wrote it with, and the version
      // argument is not read.
      this.Name = deserializer.Read<string>("Name");
      this.Encrypted = deserializer.Read<bool>("Encrypted");
      this.Value = deserializer.Read<string>("Value");
    }

    #endregion
  }
}
