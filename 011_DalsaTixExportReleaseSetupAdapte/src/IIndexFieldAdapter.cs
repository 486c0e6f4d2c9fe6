/*
 * Read-only COM contract describing an index field: its identity, its type details with size
 * limits, and the table and folder names it relates to. Every member is a getter.
 */
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  Guid("00040005-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true)
  ]
  public interface IIndexFieldAdapter
  {
    string Name { get; }
    short Type { get; }
    int FieldID { get; }
    string FieldTypeName { get; }
    string FieldTypeDescription { get; }
    short FieldTypeLength { get; }
    short FieldTypePrecision { get; }
    short FieldTypeScale { get; }
    string TableName { get; }
    string FolderClassName { get; }
    string FolderIndexFieldName { get; }
  }

}
