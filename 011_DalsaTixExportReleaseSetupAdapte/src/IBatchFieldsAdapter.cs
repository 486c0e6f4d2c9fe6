/*
 * COM contract for an ordered, keyed batch field collection; Item and Remove take the key by
 * reference as an object.
 */
using System.Runtime.InteropServices;
namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  Guid("00060001-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true)
  ]
  public interface IBatchFieldsAdapter
  {
    void Add(IBatchFieldAdapter Item, string Key);
    int Count { get; }
    IBatchFieldAdapter Item(ref object Key);
    void Remove(ref object Key);
  }
}
