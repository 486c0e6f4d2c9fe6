/*
 * Holds the serializable settings of a document review capture control and supplies its defaults,
 * its form events and its toolbar command filter. Both constructors and the deserialization hook
 * run the same Initialize routine, so a control built in code and one read back by the data
 * contract serializer start from the same defaults before any stored values are applied.
 * CreateEvents extends the base event list with one empty-action entry for each document, folder,
 * page and activity operation. GetSessionVariablesUsedInFormControl reports at most one session
 * variable, taken from ActivityVariant, and IsToolBarCommandApplicable removes seven commands from
 * the main toolbar.
 */
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Lookups;

namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
    /// <summary>
    /// Class to define Document Review Capture Control.
    /// </summary>
    [DataContract]
    public class DocumentReviewCaptureControl : CaptureFormControl
    {
        #region Constructors

        /// <summary>
        /// Constructor to initialize the object.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = @"its okay as long as the method is being called from derived class only")]
        public DocumentReviewCaptureControl()
        {
            // The parameterless constructor chains to the base parameterless constructor, so no
            // form identity or control type is supplied here. Initialize runs after the base
            // constructor body, so its assignments replace any values the base set for the same
            // properties.
            Initialize();
        }

        /// <summary>
        /// Constructor to initialize the object.
        /// </summary>
        /// <param name="formIdentity">Identity for the form.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = @"its okay as long as the method is being called from derived class only")]
        public DocumentReviewCaptureControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.CaptureDocumentReview)
        {
            // The control type is fixed to CaptureDocumentReview for every instance created
            // through this constructor, and Initialize then sets the same defaults as the
            // parameterless path.
            Initialize();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether to disable automatic field navigation.
        /// </summary>
        [DataMember]
        public bool DisableAutomaticFieldNavigation
        {
            // Initialize does not assign this, so it starts false for new and deserialized objects
            // until a value is set or read from the data.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether to enable document fields
        /// </summary>
        [DataMember]
        public bool EnableDocumentFields
        {
            // Initialize does not assign this either, so it starts false and document fields stay
            // disabled unless configured.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether to enable folder fields
        /// </summary>
        [DataMember]
        public bool EnableFolderFields
        {
            // Like EnableDocumentFields, this starts false because Initialize leaves it untouched.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the lookup identity for rejection reasons.
        /// </summary>
        [DataMember]
        public LookupIdentity RejectionReasons
        {
            // Initialize assigns a new LookupIdentity, so this is non-null after construction and
            // during deserialization unless a stored or assigned null replaces it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Variables View for the document review activity (captureOut).
        /// </summary>
        [DataMember]
        public CaptureVariablesView VariablesView
        {
            // Initialize leaves this unset, so it is null until it is assigned or read from the
            // data, and code that reads it must handle null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the display text for document fields.
        /// </summary>
        [DataMember]
        public string DocumentDisplayText
        {
            // The document, folder and activity display texts have no default and stay null until
            // set.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the display text for folder fields.
        /// </summary>
        [DataMember]
        public string FolderDisplayText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the display text for activity fields.
        /// </summary>
        [DataMember]
        public string ActivityDisplayText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether or not split documents should preserve the source documents type.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool PreserveDocumentTypeForSplitDocuments { get; set;}

        /// <summary>
        /// Gets or sets whether or not validation errors near the cursor are focused when tab key is pressed
        /// </summary>
        [DataMember]
        public bool NavigateToNextError { get; set; }

        /// <summary>
        /// Gets or sets the Thumbnail Panel Display Mode
        /// </summary>
        [DataMember(IsRequired = false)]
        public ThumbnailPanelDisplayMode ThumbnailPanelDisplayMode { get; set; }

        /// <summary>
        /// Gets or sets whether merge document prompt 
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool DisableMergeDocumentConfirmation { get; set; }

        /// <summary>
        /// Gets or sets whether split document prompt 
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool DisableSplitDocumentConfirmation { get; set; }

        /// <summary>
        /// Gets or sets whether to show document confidence.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ShowDocumentConfidence { get; set; }

        /// <summary>
        /// Gets or sets Auto Complete Match type for Combo Box fields
        /// </summary>
        [DataMember]
        public CaptureComboBoxAutoCompleteMatchType AutoCompleteMatchType
        {
            // Initialize defaults this to ContainsMatch, and a stored value replaces it on
            // deserialization.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether to hide empty tab fields tabs in capture form
        /// </summary>
        [DataMember]
        public bool HideEmptyFieldsTab
        {
            // Initialize sets this to false explicitly, which is the same value a bool has by
            // default.
            get;
            set;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Method to create events.
        /// </summary>
        public override void CreateEvents()
        {
            // The base events are registered first, so the base entries stay ahead of the entries
            // added below.
            base.CreateEvents();

            // Every event here gets its own empty FormActionSummaryCollection. No action is
            // attached until one is configured, and no two events share a collection.
            FormEvent onDeletePagesEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnDeletePages
            };

            FormEvent onMovePagesEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMovePages
            };

            FormEvent onRotatePagesEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnRotatePages
            };

            FormEvent onChangeDocumentTypeEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnChangeDocumentType
            };
            
            FormEvent onCreateDocumentEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnCreateDocument
            };

            FormEvent onSelectDocumentEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSelectDocument
            };

            FormEvent onSelectFolderEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSelectFolder
            };

            FormEvent onDeleteDocumentEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnDeleteDocument
            };
            
            FormEvent onDeleteDocumentsEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnDeleteDocuments
            };

            FormEvent onRejectDocumentsEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnRejectDocuments
            };

            FormEvent onUnrejectDocumentsEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnUnrejectDocuments
            };

            FormEvent OnMergeDocumentEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMergeDocument
            };

            FormEvent OnMergeDocumentsEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMergeDocuments
            };

            FormEvent onSplitDocumentEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSplitDocument
            };

            FormEvent onMoveDocumentEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMoveDocument
            };

            FormEvent onCreateFolderEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnCreateFolder
            };

            FormEvent onDeleteFolderEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnDeleteFolder
            };

            FormEvent onMergeFolderEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMergeFolder
            };

            FormEvent onSplitFolderEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSplitFolder
            };

            FormEvent onMoveFolderEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMoveFolder
            };

            FormEvent onCaptureCancelActivityEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnCaptureCancelActivity
            };

            FormEvent onCaptureCompleteActivityEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnCaptureCompleteActivity
            };

            FormEvent onCaptureOpenActivityEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnCaptureOpenActivity
            };

            FormEvent onCaptureCompleteAndTakeNextActivityEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnCaptureCompleteAndTakeNextActivity
            };

            FormEvent onCaptureSaveActivityEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnCaptureSaveActivity
            };

            // This entry carries the OnConfirmDocumentType event type even though the variable
            // name leaves out "Type".
            FormEvent onConfirmDocumentEvent = new FormEvent { 
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnConfirmDocumentType
            };

            FormEvent onOverrideDocumentProblemEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnOverrideDocumentProblem
            };

            FormEvent onRestoreDocumentProblemEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnRestoreDocumentProblem
            };

            FormEvent onOverrideFolderProblemEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnOverrideFolderProblem
            };

            FormEvent onRestoreFolderProblemEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnRestoreFolderProblem
            };

            FormEvent onSwapFrontAndBackSidesEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSwapFrontAndBackSides
            };

            FormEvent onSaveFieldChangesEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSaveFieldChanges
            };

            FormEvent onRejectPagesEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnRejectPages
            };

            FormEvent onUnrejectPagesEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnUnrejectPages
            };

            FormEvent onAfterSplitDocumentEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnAfterSplitDocument
            };

            // LassoDrawn is used as the enumeration names it, without the On prefix that the other
            // event types carry.
            FormEvent onLassoDrawnEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.LassoDrawn
            };

            // The events are appended in this fixed order after the base entries, 36 in all, and
            // that order is the order they take in FormControlEvents. An event that is constructed
            // above but has no Add here is never registered.
            FormControlEvents.Add(onDeletePagesEvent);
            FormControlEvents.Add(onMovePagesEvent);
            FormControlEvents.Add(onRotatePagesEvent);
            FormControlEvents.Add(onChangeDocumentTypeEvent);
            FormControlEvents.Add(onCreateDocumentEvent);
            FormControlEvents.Add(onSelectDocumentEvent);
            FormControlEvents.Add(onSelectFolderEvent);
            FormControlEvents.Add(onDeleteDocumentEvent);
            FormControlEvents.Add(onDeleteDocumentsEvent);
            FormControlEvents.Add(onRejectDocumentsEvent);
            FormControlEvents.Add(onUnrejectDocumentsEvent);
            FormControlEvents.Add(OnMergeDocumentEvent);
            FormControlEvents.Add(OnMergeDocumentsEvent);
            FormControlEvents.Add(onSplitDocumentEvent);
            FormControlEvents.Add(onMoveDocumentEvent);
            FormControlEvents.Add(onCreateFolderEvent);
            FormControlEvents.Add(onDeleteFolderEvent);
            FormControlEvents.Add(onMergeFolderEvent);
            FormControlEvents.Add(onSplitFolderEvent);
            FormControlEvents.Add(onMoveFolderEvent);
            FormControlEvents.Add(onCaptureCancelActivityEvent);
            FormControlEvents.Add(onCaptureCompleteActivityEvent);
            FormControlEvents.Add(onCaptureOpenActivityEvent);
            FormControlEvents.Add(onCaptureCompleteAndTakeNextActivityEvent);
            FormControlEvents.Add(onCaptureSaveActivityEvent);
            FormControlEvents.Add(onConfirmDocumentEvent);
            FormControlEvents.Add(onOverrideDocumentProblemEvent);
            FormControlEvents.Add(onRestoreDocumentProblemEvent);
            FormControlEvents.Add(onOverrideFolderProblemEvent);
            FormControlEvents.Add(onRestoreFolderProblemEvent);
            FormControlEvents.Add(onSwapFrontAndBackSidesEvent);
            FormControlEvents.Add(onSaveFieldChangesEvent);
            FormControlEvents.Add(onRejectPagesEvent);
            FormControlEvents.Add(onUnrejectPagesEvent);
            FormControlEvents.Add(onAfterSplitDocumentEvent);
            // This is the last entry appended. A new event for this control needs both a
            // construction above and an Add in this list.
            FormControlEvents.Add(onLassoDrawnEvent);
        }

        /// <summary>
        /// Method to get all the session variables for form field being used in form control.
        /// </summary>
        /// <param name="sessionVariables">Output parameter containing all the session variables used in form field.</param>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            // The argument is checked before the reference is replaced on the next line.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);
            // The ref parameter is pointed at a fresh collection, so anything already in the
            // collection the caller passed is not part of the result. The caller sees only the new
            // collection through the ref.
            sessionVariables = new StringCollection();

            // All three conditions must hold. A missing variant, a variant from any source other
            // than Session, or a null name leaves the collection empty.
            if(ActivityVariant != null && 
                ActivityVariant.Source == ParameterSource.Session &&
                ActivityVariant.Name != null)
            {
                // At most one name is added, so the result holds zero or one entries. For example,
                // a Session variant named X yields a collection containing only X.
                sessionVariables.Add(ActivityVariant.Name);
            }
        }

        /// <summary>
        ///  Method to return true if a given command is applicable, false otherwise.
        /// </summary>
        /// <param name="command">Capture ToolBar Command</param>
        /// <returns>true if a given command is applicable, false otherwise.</returns>
        protected override bool IsToolBarCommandApplicable(CaptureMainToolBarCommand command)
        {
            // Returns false for exactly seven commands and true for every other value. For
            // example, ReplacePage gives false because the first comparison fails. A command not
            // in the list passes all seven comparisons and gives true.
            return (command != CaptureMainToolBarCommand.ReplacePage) &&
                   (command != CaptureMainToolBarCommand.ForceFieldValid) &&
                   (command != CaptureMainToolBarCommand.NextInvalidField) &&
                   (command != CaptureMainToolBarCommand.NextUnverifiedField) &&
                   (command != CaptureMainToolBarCommand.SetFieldNotVerified) &&
                   (command != CaptureMainToolBarCommand.MarkForOnlineLearning) &&
                   (command != CaptureMainToolBarCommand.EditScanSettings);
        }

        /// <summary>
        /// Method to be used as an object constructor.
        /// </summary>
        private void Initialize()
        {
            // ShowCompleteActivity is turned on for this control, and the value set here replaces
            // any value the base constructor assigned.
            ShowCompleteActivity = true;
            // Document confidence is shown by default. Because this member is optional, data that
            // lacks it deserializes as true rather than false.
            ShowDocumentConfidence = true;
            // Both confirmation prompts stay enabled by default, because these flags turn the
            // prompts off only when true.
            DisableMergeDocumentConfirmation = false;
            DisableSplitDocumentConfirmation = false;
            // Setting this to false keeps empty field tabs visible for new objects and for data
            // that has no value for it.
            HideEmptyFieldsTab = false;
            // A fresh LookupIdentity is created on every call, including each deserialization, so
            // no two instances share one through this default.
            RejectionReasons = new LookupIdentity();
            // The toolbar settings are rebuilt from GetDefaultToolBarSettings each time Initialize
            // runs, including the run before deserialization reads any members.
            ToolBarSettings = GetDefaultToolBarSettings();
            // ContainsMatch is the default auto-complete match type for combo box fields, and it
            // also applies to data that has no value for this member.
            AutoCompleteMatchType = CaptureComboBoxAutoCompleteMatchType.ContainsMatch;
        }

        /// <summary>
        /// Method to be used as an object constructor during object deserialization.
        /// </summary>
        /// <param name="context">Context for streaming.</param>
        // ReSharper disable UnusedParameter.Local
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        #region NoCoverage
        // ReSharper restore UnusedParameter.Local
        {
            // The data contract serializer does not run constructors, so this hook is the only
            // place defaults are set for deserialized objects. It is called before any members are
            // read. Members found in the data then overwrite these values, and members absent from
            // it keep them.
            Initialize();
        }
        #endregion
        #endregion


    }
}
