/*
 * COM contract for a link collection; Add builds a link from its three parts, and RemoveAll
 * empties the collection.
 */
using System;
using System.Runtime.InteropServices;
namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  Guid("0004000B-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true)
  ]
  public interface ILinksAdapter
  {
    
    void Add(string Source, Int16 SourceType, string Destination);
    int Count { get; }
    ILinkAdapter Item(ref object Key);
    void Remove(ref object Key);
    void RemoveAll();
  }
}
