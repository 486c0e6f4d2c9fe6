/*
 * COM contract for a name/value property collection; Add takes the two strings, and the collection
 * creates the property object itself.
 */
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  Guid("00040007-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true)
  ]
  public interface IPropertiesAdapter
  {
    void Add(string Name, string Value);
    int Count { get; }
    IPropertyAdapter Item(ref object Key);
    void Remove(ref object Key);
    void RemoveAll();
  }
}
