/*
 * A serializable view of form columns plus a list of actions, both starting as empty collections.
 * GetFormControl looks up a control by name across the columns.
 */
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
  [DataContract]
  public class CaptureVariablesView
  {
    public CaptureVariablesView()
    {
      Initialize();
    }

    [DataMember]
    public FormColumnCollection Columns { get; set; }

    [DataMember]
    public FormActionSummaryCollection Actions { get; set; }

    public FormControl GetFormControl(string controlName)
    {
      // The table, row and cell names returned through the out parameters are discarded, so only
      // the control itself comes back.
      return FormConstants.GetFormControlInColumns(
        controlName,
        Columns,
        false,
        out string tableName,
        out string tableRowName,
        out string tableCellName);
    }

    private void Initialize()
    {
      this.Columns = new FormColumnCollection();
      this.Actions = new FormActionSummaryCollection();
    }

    /// <summary>
    /// Stored data that omits Columns or Actions still leaves them as empty collections rather than
    /// null.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
