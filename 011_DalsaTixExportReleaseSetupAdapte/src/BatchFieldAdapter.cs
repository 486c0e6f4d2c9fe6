/*
 * A COM-exposed batch field holding a name and a short type code; Name starts as an empty string
 * rather than null, while Type starts at 0.
 */
using System;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  ClassInterface(ClassInterfaceType.None),
  Guid("00060004-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true),
  Serializable()
  ]
  public class BatchFieldAdapter : IBatchFieldAdapter
  {
    public BatchFieldAdapter()
    {
      Name = string.Empty;
    }

    #region IBatchFieldAdapter Members

    public String Name { get; set; }
    public Int16 Type { get; set; }

    #endregion   
  }

}
