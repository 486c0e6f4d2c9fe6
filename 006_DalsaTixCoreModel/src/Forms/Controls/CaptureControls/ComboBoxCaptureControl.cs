/*
 * Adds field binding, editability, behaviour, auto-complete matching and mini viewer layout to the
 * drop-down list control. Each constructor runs its base constructor first and then sets
 * ControlType to CaptureComboBox, so the capture type replaces any type the base set.
 */
#region Using Directives

using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;

#endregion

namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
  /// <summary>
  /// A DropDownListControl bound to a capture field of the document or folder.
  /// </summary>
  [DataContract]
  public class ComboBoxCaptureControl : DropDownListControl
  {
    public ComboBoxCaptureControl()
    {
      // DataContractSerializer skips constructors, so a deserialized control takes ControlType
      // from the stream, not from this line.
      this.ControlType = FormControlType.CaptureComboBox;
    }

    public ComboBoxCaptureControl(FormIdentity formIdentity)
      : base(formIdentity)
    {
      this.ControlType = FormControlType.CaptureComboBox;
    }

    [DataMember]
    public string FieldName { get; set; }

    /// <summary>
    /// This member and RuntimeField are typed object, so their run-time types must be known to the
    /// serializer before they can be sent.
    /// </summary>
    [DataMember]
    public object FieldDefinition { get; set; }

    [DataMember]
    public object RuntimeField { get; set; }

    /// <summary>
    /// Editable is not set in either constructor, so it starts false.
    /// </summary>
    [DataMember]
    public bool Editable { get; set; }

    [DataMember]
    public Behaviour Behaviour { get; set; }

    [DataMember]
    public CaptureComboBoxAutoCompleteMatchType AutoCompleteMatchType { get; set; }

    [DataMember]
    public bool ShowMiniViewer { get; set; }

    [DataMember]
    public int MiniViewerHeight { get; set; }

    [DataMember]
    public int MiniViewerWidth { get; set; }

    [DataMember]
    public MiniViewerPosition MiniViewerPosition { get; set; }

    [DataMember]
    public GeneralFormType GeneralFormType { get; set; }
  }
}
