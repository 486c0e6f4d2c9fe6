/*
 * Models a table-type capture field whose columns are themselves capture fields, with the
 * constructor and the deserialization hook sharing one initializer.
 */
namespace DalsaTix.Core.Model.Capture
{
  using System.Runtime.Serialization;
  using System.Diagnostics;
  using DalsaTix.Core.Model.Enumerations;

  /// <summary>
  /// This class represents the Table field type in the Release capture process
  /// </summary>
  [DataContract]
  [DebuggerDisplay("Name = {Name}, Inherited = {IsInherited}, Id = {Identity.Id}, #columns = {FieldColumns.Count}")]
  public class TableField : CaptureField
  {
    public TableField() : base()
    {
      Initialize();
    }

    [DataMember]
    public CaptureFieldCollection FieldColumns { get; set; }

    private void Initialize()
    {
      FieldColumns = new CaptureFieldCollection();
      FieldType = CaptureFieldType.Table;
    }

    /// <summary>
    /// DataContractSerializer does not run constructors, so this hook sets FieldColumns and the
    /// Table type before members are read.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
