/*
 * COM contract for one named string value with a writable Encrypted flag.
 */
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  Guid("00040009-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true)
  ]
  public interface IPropertyAdapter
  {
    string Name { get; set; }
    string Value { get; set; }
    bool Encrypted { get; set; }

  }

}
