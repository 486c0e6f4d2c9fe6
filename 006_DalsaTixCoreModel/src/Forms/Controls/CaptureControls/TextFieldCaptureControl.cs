/*
 * Defines a text-field capture control as a serializable data contract holding field binding,
 * auto-complete, mini-viewer, line-break and time-zone settings. It appends two field events to
 * those the base creates and reports the control's label as its only property. Defaults for
 * PreserveLineBreaks and AutoCompleteMatchType come from Initialize, which runs in the
 * parameterless constructor and again before deserialization fills the members.
 */
#region Using Directives

using System.Linq.Expressions;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Lookups;

#endregion

namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
  #region TextFieldCaptureControl

  /// <summary>
  /// Represents a text field control in a task document.
  /// </summary>
  [DataContract]
  public class TextFieldCaptureControl : TextBoxControl
  {
    #region Public Constructors

    public TextFieldCaptureControl()
    {
      // The FormIdentity overload below does not call Initialize, so an instance built through it
      // keeps the enum's zero value for AutoCompleteMatchType rather than ContainsMatch.
      Initialize();
      this.ControlType = FormControlType.CaptureTextField;
    }

    public TextFieldCaptureControl(FormIdentity formIdentity)
      : base(formIdentity)
    {
      this.ControlType = FormControlType.CaptureTextField;
    }

    #endregion Public Constructors

    #region Public Properties

    [DataMember]
    public string FieldName { get; set; }

    [DataMember]
    public object FieldDefinition { get; set; }

    [DataMember]
    public object RuntimeField { get; set; }

    [DataMember]
    public bool AutoComplete { get; set; }

    [DataMember]
    public bool IgnoreCase { get; set; }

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

    /// <summary>
    /// If the value is set to true, the new line characters inside the multiline field's text will be shown.
    /// </summary>
    [DataMember]
    public bool PreserveLineBreaks { get; set; }

    [DataMember]
    public CaptureComboBoxAutoCompleteMatchType AutoCompleteMatchType { get; set; }

    [DataMember(IsRequired = false)]
    public bool IgnoreServerTimeZoneConversion { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Creates the FormEvents collection. This method exposes the event that are exposed to the user.
    /// </summary>        
    public override void CreateEvents()
    {
      //Invoke the base method
      base.CreateEvents();

      // Each event gets its own empty action collection, and both are appended after whatever the
      // base CreateEvents put into FormControlEvents.
      FormEvent eventFieldConfirmed = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnFieldConfirmed };
      FormEvent eventFieldForcedValid = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnFieldForcedValid };

      FormControlEvents.Add(eventFieldConfirmed);
      FormControlEvents.Add(eventFieldForcedValid);
    }

    /// <summary>
    /// The result holds only the label entry, not any base properties. The entry is the control's
    /// Name, a dot, and the property name GetProperty reads from the Label expression. When Label
    /// is null the collection comes back empty.
    /// </summary>
    public override StringCollection GetProperties()
    {
      StringCollection properties = new StringCollection();

      if (this.Label != null)
      {
        string labelProperty = string.Empty;
        labelProperty = this.Name + "." + GetProperty(() => this.Label).Name;
        properties.Add(labelProperty);
      }

      return properties;
    }

    private void Initialize()
    {
      PreserveLineBreaks = false;
      AutoCompleteMatchType = CaptureComboBoxAutoCompleteMatchType.ContainsMatch;
    }
    #endregion Public Methods

    #region Private Methods
    /// <summary>
    /// DataContract deserialization does not run constructors, so this sets the defaults before
    /// member values are read. Members present in the stream overwrite them, and missing ones keep
    /// them.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }

    #endregion
  }

  #endregion
}
