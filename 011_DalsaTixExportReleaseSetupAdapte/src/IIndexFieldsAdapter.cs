/*
 * COM contract for an ordered index field collection addressed by position or key, with the key
 * passed by reference as an object.
 */
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  Guid("00040003-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true)
  ]
  public interface IIndexFieldsAdapter
  {
    void Add(IIndexFieldAdapter Item, string Key);
    int Count { get; }
    IIndexFieldAdapter Item(ref object Key);
    void Remove(ref object Key);
  }
}
