/*
 * COM contract for a batch field, exposing its name and type code as read-only values.
 */
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  Guid("00060003-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true)
  ]
  public interface IBatchFieldAdapter
  {
    string Name { get; }
    short Type { get; }
  }
}
