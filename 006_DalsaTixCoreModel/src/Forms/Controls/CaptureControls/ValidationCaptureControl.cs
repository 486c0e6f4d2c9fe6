/*
 * Defines the validation capture control as a serializable data contract holding document, folder
 * and activity display texts, confirmation switches, rejection reasons, thumbnail and
 * auto-complete options. Initialize supplies the defaults, including a fresh LookupIdentity and
 * the default toolbar settings, from both constructors and again before deserialization fills the
 * members. CreateEvents appends thirty-one page, document, folder and activity events after the
 * base ones. IsToolBarCommandApplicable reports ten main-toolbar commands as not applicable.
 * GetSessionVariablesUsedInFormControl reports the activity variant's name when that variant comes
 * from the session.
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
  /// Represents a validation control in an capture form.
  /// </summary>
  [DataContract]
  public class ValidationCaptureControl : CaptureFormControl
  {
    #region Public Constructors

    /// <summary>
    /// Create a validation control 
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
      Justification = "its okay as long as the method is being called from derived class only")]
    public ValidationCaptureControl()
    {
      // The defaults set here are the same ones applied before deserialization. A constructed
      // instance and one read from a stream that omits these members therefore start alike.
      Initialize();
    }

    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
      Justification = "its okay as long as the method is being called from derived class only")]
    public ValidationCaptureControl(FormIdentity formIdentity)
      : base(formIdentity, FormControlType.CaptureValidation)
    {
      // Initialize runs after the base constructor, so its values replace any the base assigned to
      // ShowCompleteActivity or ToolBarSettings. The base receives CaptureValidation as the
      // control type.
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
    /// Gets or sets PreserveDocumentTypeForSplitDocuments
    /// </summary>
    [DataMember(IsRequired = false)]
    public bool PreserveDocumentTypeForSplitDocuments { get; set; }

    /// <summary>
    /// Gets or sets ThumbnailPanelDisplayMode
    /// </summary>
    [DataMember(IsRequired = false)]
    public ThumbnailPanelDisplayMode ThumbnailPanelDisplayMode { get; set; }

    /// <summary>
    /// Gets or sets DisableMergeDocumentConfirmation
    /// </summary>
    [DataMember(IsRequired = false)]
    public bool DisableMergeDocumentConfirmation { get; set; }

    /// <summary>
    /// Gets or sets DisableSplitDocumentConfirmation
    /// </summary>
    [DataMember(IsRequired = false)]
    public bool DisableSplitDocumentConfirmation { get; set; }

    /// <summary>
    /// Gets or sets EnableInPlaceEditor
    /// </summary>
    [DataMember]
    public bool EnableInPlaceEditor { get; set; }

    [DataMember]
    public bool DisableChangeDocumentTypeConfirmation { get; set; }
    
    /// <summary>
    /// Initialize resets this to ContainsMatch, so data that lacks this member reads back with
    /// ContainsMatch rather than the enum's zero value.
    /// </summary>
    [DataMember]
    public CaptureComboBoxAutoCompleteMatchType AutoCompleteMatchType { get; set; }
    
    [DataMember]
    public bool HideEmptyFieldsTab { get; set; }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Creates the FormEvents collection. This method exposes the event that are exposed to the user.
    /// </summary>        
    public override void CreateEvents()
    {
      //Invoke the base method
      base.CreateEvents();

      // Each event starts with its own empty action collection, so actions attached to one event
      // are not shared with another. The thirty-one events cover page, document and folder edits,
      // selection, field saving, activity lifecycle steps, side swapping, page rejection and lasso
      // drawing.
      FormEvent eventOnDeletePages = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnDeletePages };
      FormEvent eventOnMovePages = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMovePages };
      FormEvent eventOnRotatePages = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnRotatePages };
      FormEvent eventOnChangeDocumentType = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnChangeDocumentType };
      FormEvent eventOnCreateDocument = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCreateDocument };
      FormEvent eventOnSelectDocument = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSelectDocument };
      FormEvent eventOnSelectFolder = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSelectFolder };
      FormEvent eventOnDeleteDocument = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnDeleteDocument };
      FormEvent eventOnDeleteDocuments = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnDeleteDocuments };
      FormEvent eventOnRejectDocuments = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnRejectDocuments };
      FormEvent eventOnUnrejectDocuments = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnUnrejectDocuments };
      FormEvent eventOnMergeDocument = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMergeDocument };
      FormEvent eventOnMergeDocuments = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMergeDocuments };
      FormEvent eventOnSplitDocument = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSplitDocument };
      FormEvent eventOnMoveDocument = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMoveDocument };
      FormEvent eventOnCreateFolder = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCreateFolder };
      FormEvent eventOnDeleteFolder = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnDeleteFolder };
      FormEvent eventOnMergeFolder = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMergeFolder };
      FormEvent eventOnSplitFolder = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSplitFolder };
      FormEvent eventOnMoveFolder = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMoveFolder };
      FormEvent eventOnSaveFieldChanges = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSaveFieldChanges };
      FormEvent eventOnCaptureCancelActivity = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureCancelActivity };
      FormEvent eventOnCaptureCompleteActivity = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureCompleteActivity };
      FormEvent eventOnCaptureOpenActivity = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureOpenActivity };
      FormEvent eventOnCaptureCompleteAndTakeNextActivity = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureCompleteAndTakeNextActivity };
      FormEvent eventOnCaptureSaveActivity = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureSaveActivity };
      FormEvent eventOnSwapFrontAndBackSides = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSwapFrontAndBackSides };
      FormEvent eventOnRejectPages = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnRejectPages };
      FormEvent eventOnUnrejectPages = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnUnrejectPages };
      FormEvent eventOnAfterSplitDocument = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnAfterSplitDocument };
      FormEvent eventLassoDrawn = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.LassoDrawn };


      // Added after the base events in the sequence shown, which is the order they appear in
      // FormControlEvents. All twelve events of the verification control are among these.
      FormControlEvents.Add(eventOnDeletePages);
      FormControlEvents.Add(eventOnMovePages);
      FormControlEvents.Add(eventOnRotatePages);
      FormControlEvents.Add(eventOnChangeDocumentType);
      FormControlEvents.Add(eventOnCreateDocument);
      FormControlEvents.Add(eventOnSelectDocument);
      FormControlEvents.Add(eventOnSelectFolder);
      FormControlEvents.Add(eventOnDeleteDocument);
      FormControlEvents.Add(eventOnDeleteDocuments);
      FormControlEvents.Add(eventOnRejectDocuments);
      FormControlEvents.Add(eventOnUnrejectDocuments);
      FormControlEvents.Add(eventOnMergeDocument);
      FormControlEvents.Add(eventOnMergeDocuments);
      FormControlEvents.Add(eventOnSplitDocument);
      FormControlEvents.Add(eventOnMoveDocument);
      FormControlEvents.Add(eventOnCreateFolder);
      FormControlEvents.Add(eventOnDeleteFolder);
      FormControlEvents.Add(eventOnMergeFolder);
      FormControlEvents.Add(eventOnSplitFolder);
      FormControlEvents.Add(eventOnMoveFolder);
      FormControlEvents.Add(eventOnSaveFieldChanges);
      FormControlEvents.Add(eventOnCaptureCancelActivity);
      FormControlEvents.Add(eventOnCaptureCompleteActivity);
      FormControlEvents.Add(eventOnCaptureOpenActivity);
      FormControlEvents.Add(eventOnCaptureCompleteAndTakeNextActivity);
      FormControlEvents.Add(eventOnCaptureSaveActivity);
      FormControlEvents.Add(eventOnSwapFrontAndBackSides);
      FormControlEvents.Add(eventOnRejectPages);
      FormControlEvents.Add(eventOnUnrejectPages);
      FormControlEvents.Add(eventOnAfterSplitDocument);
      FormControlEvents.Add(eventLassoDrawn);
    }

    /// <summary>
    /// The collection the caller passes is checked and then replaced, not extended. Afterwards the
    /// ref variable points at a new collection holding at most one name, and the caller's original
    /// entries are not in it.
    /// </summary>
    public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
    {
      ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);

      sessionVariables = new StringCollection();

      // Only a session-sourced variant with a non-null name counts. For example, a variant with
      // Source Session and Name "Batch" yields the single entry "Batch". Any other source, a null
      // variant or a null name yields an empty collection.
      if (this.ActivityVariant != null && this.ActivityVariant.Source == ParameterSource.Session && this.ActivityVariant.Name != null)
      {
        sessionVariables.Add(this.ActivityVariant.Name);
      }
    }

    /// <summary>
    /// Returns true for every main-toolbar command except the ten listed. Problem navigation and
    /// overriding, unverified-field commands, document-type change and confirmation, page
    /// replacement and scan-setting edits are reported as not applicable here. The image-viewer
    /// overloads are left to the base.
    /// </summary>
    protected override bool IsToolBarCommandApplicable(CaptureMainToolBarCommand command)
    {
      return command != CaptureMainToolBarCommand.NextUnverifiedField
        && command != CaptureMainToolBarCommand.SetFieldNotVerified
        && command != CaptureMainToolBarCommand.MoveToPreviousProblem
        && command != CaptureMainToolBarCommand.MoveToNextProblem
        && command != CaptureMainToolBarCommand.OverrideProblem
        && command != CaptureMainToolBarCommand.RestoreProblem
        && command != CaptureMainToolBarCommand.ChangeDocumentType
        && command != CaptureMainToolBarCommand.ConfirmDocumentType
        && command != CaptureMainToolBarCommand.ReplacePage
        && command != CaptureMainToolBarCommand.EditScanSettings;
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// The false assignments match the bool default. The values that differ from type defaults are
    /// ShowCompleteActivity set to true, a non-null empty LookupIdentity for RejectionReasons, the
    /// toolbar settings from GetDefaultToolBarSettings, and ContainsMatch matching.
    /// </summary>
    private void Initialize()
    {
      DisableMergeDocumentConfirmation = false;
      DisableSplitDocumentConfirmation = false;
      ShowCompleteActivity = true;
      DisableChangeDocumentTypeConfirmation = false;
      RejectionReasons = new LookupIdentity();
      // Because this also runs before deserialization, an instance read from a stream starts from
      // the default toolbar settings before any stored members are applied.
      ToolBarSettings = GetDefaultToolBarSettings();
      AutoCompleteMatchType = CaptureComboBoxAutoCompleteMatchType.ContainsMatch;
      HideEmptyFieldsTab = false;
    }

    /// <summary>
    /// Constructors are skipped when DataContract deserialization creates the object. This hook is
    /// what gives RejectionReasons, ToolBarSettings and AutoCompleteMatchType their defaults for
    /// data that lacks them.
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
