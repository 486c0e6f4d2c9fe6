/*
 * A COM-exposed link between a source, its type code and a destination. It writes itself to the
 * Serializer and reads itself back from the Deserialize type, using fixed value names.
 */
using System;
using System.Runtime.InteropServices;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Interfaces.Capture.Export;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  ClassInterface(ClassInterfaceType.None),
  Guid("0004000E-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true),
  Serializable()
  ]
  public class LinkAdapter : ILinkAdapter, ISerialize
  {
    public LinkAdapter()
    {
    }

    #region ILinkAdapter Members

    public string Destination { get; set; }
    public string Source { get; set; }
    public short SourceType { get; set; }

    #endregion

    #region ISerialize Members

    public int ClassVersion
    {
      get { return 1; }
    }

    public void Serialize(Serializer serializer)
    {
      serializer.Write("Source", this.Source);
      // SourceType is widened to int for writing, and Deserialize narrows it back to short, so
      // both sides work with the int form.
      serializer.Write("SourceType", (int)this.SourceType);
      serializer.Write("Destination", this.Destination);
    }

    public void Deserialize(Deserialize deserializer, int classVersion)
    {
      this.Source = deserializer.Read<string>("Source");
      this.SourceType = (short)deserializer.Read<int>("SourceType");
      this.Destination = deserializer.Read<string>("Destination");
    }

    #endregion
  }
}
