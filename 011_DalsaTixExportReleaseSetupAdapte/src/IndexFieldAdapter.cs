/*
 * A COM-exposed index field whose string details start empty, except Name, which stays null until
 * it is set. FieldTypeName mirrors Name, and the three size values report -1 in place of a stored
 * zero.
 */
using System;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  ClassInterface(ClassInterfaceType.None),
  Guid("00040006-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true),
  Serializable()
  ]
  public class IndexFieldAdapter : IIndexFieldAdapter
  {
    public IndexFieldAdapter()
    {
      FieldTypeDescription = string.Empty;
      TableName = string.Empty;
      FolderClassName = string.Empty;
      FolderIndexFieldName = string.Empty;

    }
    /// <summary>
    /// Backing fields for the size properties; their getters map a stored 0 to -1, so setting 0
    /// reads back -1 while setting 12 reads back 12.
    /// </summary>
    private Int16 _length;
    private Int16 _precision;
    private Int16 _scale;

    #region IIndexFieldAdapter Members

    public string Name { get; set; }
    public Int16 Type { get; set; }
    public Int32 FieldID { get; set; }
    public string FieldTypeName { get { return this.Name; } }
    public string FieldTypeDescription { get; set; }
    public Int16 FieldTypeLength { get { return _length == 0 ? (Int16)(-1) : _length; } set { _length = value; } }
    public Int16 FieldTypePrecision { get { return _precision == 0 ? (Int16)(-1) : _precision; } set { _precision = value; } }
    public Int16 FieldTypeScale { get { return _scale == 0 ? (Int16)(-1) : _scale; } set { _scale = value; } }
    public string TableName { get; set; }
    public string FolderClassName { get; set; }
    public string FolderIndexFieldName { get; set; }

    #endregion
  }
}
