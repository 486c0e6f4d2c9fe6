/*
 * Defines the verification capture control as a serializable data contract with display-text,
 * rejection-reason, variables-view and thumbnail settings. Initialize turns on
 * ShowCompleteActivity, creates an empty LookupIdentity and loads the default toolbar settings,
 * running from both constructors and before deserialization. CreateEvents adds twelve selection,
 * save, activity and rejection events after the base ones. Three IsToolBarCommandApplicable
 * overloads exclude commands for the main toolbar, the image viewer and the undocked image viewer.
 * The session-variable method reports a session-sourced activity variant name.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Lookups;

#endregion

namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
  #region Public Classes

  /// <summary>
  /// Represents a verification control in an capture form.
  /// </summary>
  [DataContract]
  public class VerificationCaptureControl : CaptureFormControl
  {
    #region Public Constructors

    /// <summary>
    /// Creates a verification control 
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
      Justification = "its okay as long as the method is being called from derived class only")]
    public VerificationCaptureControl()
    {
      Initialize();
    }

    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
      Justification = "its okay as long as the method is being called from derived class only")]
    public VerificationCaptureControl(FormIdentity formIdentity)
      : base(formIdentity, FormControlType.CaptureVerification)
    {
      // The base receives CaptureVerification as the control type. Initialize runs afterwards, so
      // its ShowCompleteActivity and ToolBarSettings values replace whatever the base assigned.
      Initialize();
    }

    #endregion Public Constructors

    #region Public Properties

    [DataMember]
    public bool DisableAutomaticFieldNavigation { get; set; }
    
    /// <summary>
    ///  Gets or sets CompleteActivityWithInvalidFields
    /// </summary>
    [DataMember]
    public bool CompleteActivityWithInvalidFields { get; set; }
    
    /// <summary>
    ///  Gets or sets RejectionReasons
    /// </summary>
    [DataMember]
    public LookupIdentity RejectionReasons { get; set; }

    
    /// <summary>
    /// Gets or sets VariablesView
    /// </summary>
    [DataMember]
    public CaptureVariablesView VariablesView { get; set; }

    /// <summary>
    /// Gets or sets display text for document.
    /// </summary>
    [DataMember]
    public string DocumentDisplayText { get; set; }

    /// <summary>
    /// Gets or sets display text for folder.
    /// </summary>
    [DataMember]
    public string FolderDisplayText { get; set; }

    /// <summary>
    /// Gets or sets display text for activity.
    /// </summary>
    [DataMember]
    public string ActivityDisplayText { get; set; }

    /// <summary>
    /// Gets or sets ThumbnailPanelDisplayMode
    /// </summary>
    [DataMember(IsRequired = false)]
    public ThumbnailPanelDisplayMode ThumbnailPanelDisplayMode { get; set; }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Creates the FormEvents collection. This method exposes the event that are exposed to the user.
    /// </summary>        
    public override void CreateEvents()
    {
      //Invoke the base method
      base.CreateEvents();
      
      // These twelve events leave out the page, document and folder editing events the validation
      // control offers. Each event gets its own empty action collection, and they are appended
      // after the base events in the order added below.
      FormEvent eventOnSelectDocument = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSelectDocument };
      FormEvent eventOnSelectFolder = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSelectFolder };
      FormEvent eventOnSaveFieldChanges = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSaveFieldChanges };
      FormEvent eventOnCaptureCancelActivity = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureCancelActivity };
      FormEvent eventOnCaptureCompleteActivity = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureCompleteActivity };
      FormEvent eventOnCaptureCompleteAndTakeNextActivity = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureCompleteAndTakeNextActivity };
      FormEvent eventOnCaptureOpenActivity = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureOpenActivity };
      FormEvent eventOnCaptureSaveActivity = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureSaveActivity };
      FormEvent eventOnRejectDocuments = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnRejectDocuments };
      FormEvent eventOnUnrejectDocuments = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnUnrejectDocuments };
      FormEvent eventOnRejectPages = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnRejectPages };
      FormEvent eventOnUnrejectPages = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnUnrejectPages };


      FormControlEvents.Add(eventOnSelectDocument);
      FormControlEvents.Add(eventOnSelectFolder);
      FormControlEvents.Add(eventOnSaveFieldChanges);
      FormControlEvents.Add(eventOnCaptureCancelActivity);
      FormControlEvents.Add(eventOnCaptureCompleteActivity);
      FormControlEvents.Add(eventOnCaptureCompleteAndTakeNextActivity);
      FormControlEvents.Add(eventOnCaptureOpenActivity);
      FormControlEvents.Add(eventOnCaptureSaveActivity);
      FormControlEvents.Add(eventOnRejectDocuments);
      FormControlEvents.Add(eventOnUnrejectDocuments);
      FormControlEvents.Add(eventOnRejectPages);
      FormControlEvents.Add(eventOnUnrejectPages);
    }

    /// <summary>
    /// Works the same way as the validation control's version. The passed collection is discarded
    /// and replaced with one that holds the activity variant's name only when its Source is Session
    /// and the name is non-null; otherwise the new collection stays empty.
    /// </summary>
    public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
    {
      ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);

      sessionVariables = new StringCollection();

      if (this.ActivityVariant != null && this.ActivityVariant.Source == ParameterSource.Session && this.ActivityVariant.Name != null)
      {
        sessionVariables.Add(this.ActivityVariant.Name);
      }
    }

    /// <summary>
    /// Returns true for everything except sixteen main-toolbar commands. These cover page and
    /// document deletion, page replacement, splitting, merging, side swapping, forcing a field
    /// valid, jumping to invalid fields, online-learning marking, problem navigation, document-type
    /// commands and scan settings.
    /// </summary>
    protected override bool IsToolBarCommandApplicable(CaptureMainToolBarCommand command)
    {
      return command != CaptureMainToolBarCommand.ReplacePage
        && command != CaptureMainToolBarCommand.ForceFieldValid
        && command != CaptureMainToolBarCommand.NextInvalidField
        && command != CaptureMainToolBarCommand.DeletePage
        && command != CaptureMainToolBarCommand.DeleteDocument
        && command != CaptureMainToolBarCommand.MarkForOnlineLearning
        && command != CaptureMainToolBarCommand.MoveToPreviousProblem
        && command != CaptureMainToolBarCommand.MoveToNextProblem
        && command != CaptureMainToolBarCommand.OverrideProblem
        && command != CaptureMainToolBarCommand.RestoreProblem
        && command != CaptureMainToolBarCommand.ChangeDocumentType
        && command != CaptureMainToolBarCommand.ConfirmDocumentType
        && command != CaptureMainToolBarCommand.EditScanSettings
        && command != CaptureMainToolBarCommand.SplitDocument
        && command != CaptureMainToolBarCommand.MergeDocuments
        && command != CaptureMainToolBarCommand.SwapFrontAndBackSides;
    }

    /// <summary>
    /// Rotation in any of the three directions and the lasso snipping tool are the only
    /// image-viewer commands reported as not applicable; every other command returns true.
    /// </summary>
    protected override bool IsToolBarCommandApplicable(CaptureImageViewerToolBarCommand command)
    {
      return command != CaptureImageViewerToolBarCommand.RotateDisplayedPage180
        && command != CaptureImageViewerToolBarCommand.RotateDisplayedPageLeft
        && command != CaptureImageViewerToolBarCommand.RotateDisplayedPageRight
        && command != CaptureImageViewerToolBarCommand.LassoSnippingTool;
    }

    /// <summary>
    /// DeletePage is the single undocked-viewer command excluded, in line with the DeletePage
    /// exclusion on the main toolbar.
    /// </summary>
    protected override bool IsToolBarCommandApplicable(CaptureUndockedImageViewerToolBarCommand command)
    {
      return command != CaptureUndockedImageViewerToolBarCommand.DeletePage;
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Sets fewer defaults than the validation control: no confirmation flags and no
    /// AutoCompleteMatchType. RejectionReasons starts as an empty LookupIdentity, so it is non-null
    /// after construction or after reading data that omits it, unless it is later set to null.
    /// </summary>
    private void Initialize()
    {
      ShowCompleteActivity = true;
      RejectionReasons = new LookupIdentity();
      ToolBarSettings = GetDefaultToolBarSettings();
    }

    /// <summary>
    /// Deserialization bypasses the constructors, so this gives streamed instances the same
    /// starting defaults as constructed ones.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }

    #endregion Private Methods
  }

  #endregion
}
