/*
 * COM contract for one link that pairs a source and its type code with a destination; all three
 * are readable and writable.
 */
using System;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  Guid("0004000D-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true)
  ]
  public interface ILinkAdapter
  {
    string Destination { get; set; }
    string Source { get; set; }
    short SourceType { get; set; }
  }
}
