/*
 * Describes a capture form control that works on scanned pages, documents, folders and the
 * activity they belong to, as a data-contract object. Both constructors and the deserializing
 * callback go through Initialize, so a newly built control and one read from a stream start from
 * the same defaults before any stored values apply. CreateEvents registers one empty event slot
 * per operation the control can raise, and RemoveDeprecatedEvents prunes an outdated slot by type.
 * The remaining overrides report which session variables the control reads and which toolbar
 * commands apply to it.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Lookups;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
    /// <summary>
    /// Only properties marked DataMember take part in serialization; the data contract serializer
    /// builds the object without running either constructor, which is why OnDeserializing below
    /// re-runs Initialize.
    /// </summary>
    [DataContract]
    public class CreateNewActivityScanCaptureControl : CaptureFormControl
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "its okay as long as the method is being called from derived class only")]
        public CreateNewActivityScanCaptureControl()
        {
            // Runs after the base constructor has finished, so Initialize works against a fully
            // constructed base.
            Initialize();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "its okay as long as the method is being called from derived class only")]
        public CreateNewActivityScanCaptureControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.CaptureCreateNewActivityScan)
        {
            Initialize();
        }

        [DataMember]
        public bool DisableAutomaticFieldNavigation { get; set; }

        [DataMember]
        public bool CompleteAndTakeNext { get; set; }

        [DataMember]
        public bool EnableDocumentFields { get; set; }

        [DataMember]
        public bool EnableFolderFields { get; set; }

        [DataMember]
        public CaptureVariablesView VariablesView { get; set; }

        [DataMember]
        public string DocumentDisplayText { get; set; }

        [DataMember]
        public string FolderDisplayText { get; set; }

        [DataMember]
        public string ActivityDisplayText { get; set; }

        /// <summary>
        /// Initialize assigns a new empty LookupIdentity, so this is not null on a new control or
        /// when the stream omits it.
        /// </summary>
        [DataMember]
        public LookupIdentity RejectionReasons { get; set; }

        /// <summary>
        /// Initialize does not assign this, so when the stream lacks this member it stays false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool PreserveDocumentTypeForSplitDocuments { get; set; }

        /// <summary>
        /// Also left at its type's default when absent from the stream, since Initialize does not
        /// assign it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ThumbnailPanelDisplayMode ThumbnailPanelDisplayMode { get; set; }

        /// <summary>
        /// Both confirmation flags are reset to false by Initialize, so data that omits them leaves
        /// them false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool DisableMergeDocumentConfirmation { get; set; }

        [DataMember(IsRequired = false)]
        public bool DisableSplitDocumentConfirmation { get; set; }

        /// <summary>
        /// Falls back to ContainsMatch from Initialize when the stream has no value for it.
        /// </summary>
        [DataMember]
        public CaptureComboBoxAutoCompleteMatchType AutoCompleteMatchType { get; set; }

        /// <summary>
        /// Appends thirty-three event slots after whatever the base registers. Each FormEvent gets
        /// its own empty action collection, so actions attached to one event never land in another,
        /// and the order of the Add calls sets their order in FormControlEvents.
        /// </summary>
        public override void CreateEvents()
        {
            // The base events go in first, ahead of the page, document, folder and activity events
            // below.
            base.CreateEvents();

            var deletePagesEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnDeletePages };
            var movePagesEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMovePages };
            var rotatePagesEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnRotatePages };
            var onChangeDocumentTypeEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnChangeDocumentType };
            var onCreateDocumentEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCreateDocument };
            var onSelectDocumentEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSelectDocument };
            var onSelectFolderEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSelectFolder };
            var onDeleteDocumentEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnDeleteDocument };
            var onDeleteDocumentsEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnDeleteDocuments };
            var onRejectDocumentsEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnRejectDocuments };
            var onUnrejectDocumentsEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnUnrejectDocuments };
            var onMergeDocumentEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMergeDocument };
            var onMergeDocumentsEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMergeDocuments };
            var onSplitDocumentEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSplitDocument };
            var onMoveDocumentEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMoveDocument };
            var onCreateFolderEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCreateFolder };
            var onDeleteFolderEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnDeleteFolder };
            var onMergeFolderEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMergeFolder };
            var onSplitFolderEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSplitFolder };
            var onMoveFolderEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnMoveFolder };
            var onSaveFliedChangesEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSaveFieldChanges };
            // The cancel, complete, open, complete-and-take-next and save slots use the
            // capture-specific activity event types rather than generic ones.
            var onCancelEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureCancelActivity };
            var onCompleteEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureCompleteActivity };
            var onOpenEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureOpenActivity };
            var onCompleteAndTakeNextEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureCompleteAndTakeNextActivity };
            var onSaveEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnCaptureSaveActivity };
            var onSwapFrontAndBackSidesEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnSwapFrontAndBackSides };
            var onRejectPagesEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnRejectPages };
            var onUnrejectPagesEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnUnrejectPages };
            var onScanCompleteEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnScanComplete };
            var onAfterSplitDocumentEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnAfterSplitDocument };
            var onCaptureUploadCompleteEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.CaptureUploadComplete };
            var onLassoDrawnEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.LassoDrawn };

            // A FormEvent built above exists on the control only once it is added here; one
            // created but not added would be discarded when the method returns.
            FormControlEvents.Add(deletePagesEvent);
            FormControlEvents.Add(movePagesEvent);
            FormControlEvents.Add(rotatePagesEvent);
            FormControlEvents.Add(onChangeDocumentTypeEvent);
            FormControlEvents.Add(onCreateDocumentEvent);
            FormControlEvents.Add(onSelectDocumentEvent);
            FormControlEvents.Add(onSelectFolderEvent);
            FormControlEvents.Add(onDeleteDocumentEvent);
            FormControlEvents.Add(onDeleteDocumentsEvent);
            FormControlEvents.Add(onRejectDocumentsEvent);
            FormControlEvents.Add(onUnrejectDocumentsEvent);
            FormControlEvents.Add(onMergeDocumentEvent);
            FormControlEvents.Add(onMergeDocumentsEvent);
            FormControlEvents.Add(onSplitDocumentEvent);
            FormControlEvents.Add(onMoveDocumentEvent);
            FormControlEvents.Add(onCreateFolderEvent);
            FormControlEvents.Add(onDeleteFolderEvent);
            FormControlEvents.Add(onMergeFolderEvent);
            FormControlEvents.Add(onSplitFolderEvent);
            FormControlEvents.Add(onMoveFolderEvent);
            FormControlEvents.Add(onSaveFliedChangesEvent);
            FormControlEvents.Add(onCancelEvent);
            FormControlEvents.Add(onCompleteEvent);
            FormControlEvents.Add(onOpenEvent);
            FormControlEvents.Add(onCompleteAndTakeNextEvent);
            FormControlEvents.Add(onSaveEvent);
            FormControlEvents.Add(onSwapFrontAndBackSidesEvent);
            FormControlEvents.Add(onRejectPagesEvent);
            FormControlEvents.Add(onUnrejectPagesEvent);
            FormControlEvents.Add(onScanCompleteEvent);
            FormControlEvents.Add(onAfterSplitDocumentEvent);
            FormControlEvents.Add(onCaptureUploadCompleteEvent);
            FormControlEvents.Add(onLassoDrawnEvent);
        }

        /// <summary>
        /// Removes by event type rather than by instance. This class's CreateEvents never adds
        /// OnAddPages, so the call only changes controls whose event list already held that type,
        /// for example one loaded from stored data.
        /// </summary>
        public void RemoveDeprecatedEvents()
        {
            this.FormControlEvents.Remove(FormEventType.OnAddPages);
        }

        /// <summary>
        /// Gets its result by checking the two variants inherited from the base and adding the name
        /// of each one bound to a session variable. Example: a DocumentVariant from Session named
        /// DocId plus an ActivityVariant from another source yields a collection holding only
        /// DocId; two session variants with the same name add it twice, since StringCollection
        /// keeps duplicates.
        /// </summary>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            // The check runs on the incoming reference, so a null argument is rejected even though
            // the value is replaced on the next line.
            ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);

            //Reset the output - it shoud be empty anyway - so that it behaves the same no matter if it is an input/output or just an output
            sessionVariables = new StringCollection();

            //Verify the document variant
            if (DocumentVariant != null && DocumentVariant.Source == ParameterSource.Session && DocumentVariant.Name != null)
            {
                // A variant with a null Name is skipped even when its source is Session.
                sessionVariables.Add(DocumentVariant.Name);
            }

            // This check is independent of the document check, so the result can hold zero, one or
            // two names.
            if (ActivityVariant != null && ActivityVariant.Source == ParameterSource.Session && ActivityVariant.Name != null)
            {
                sessionVariables.Add(ActivityVariant.Name);
            }
        }

        /// <summary>
        /// Returns false for exactly nine commands (the unverified-field, online-learning,
        /// problem-navigation and document-type ones) and true for every other command value,
        /// including any not listed here.
        /// </summary>
        protected override bool IsToolBarCommandApplicable(CaptureMainToolBarCommand command)
        {
            return command != CaptureMainToolBarCommand.NextUnverifiedField && command != CaptureMainToolBarCommand.SetFieldNotVerified
                && command != CaptureMainToolBarCommand.MarkForOnlineLearning && command != CaptureMainToolBarCommand.MoveToPreviousProblem
                && command != CaptureMainToolBarCommand.MoveToNextProblem && command != CaptureMainToolBarCommand.OverrideProblem
                && command != CaptureMainToolBarCommand.RestoreProblem && command != CaptureMainToolBarCommand.ChangeDocumentType
                && command != CaptureMainToolBarCommand.ConfirmDocumentType;
        }

        /// <summary>
        /// Shared by both constructors and the deserializing callback; it sets only these five
        /// members, leaving the rest at their type defaults.
        /// </summary>
        private void Initialize()
        {
            RejectionReasons = new LookupIdentity();
            DisableSplitDocumentConfirmation = false;
            DisableMergeDocumentConfirmation = false;
            // Reassigned on every call, so any toolbar settings already on this instance are
            // replaced by the default set.
            this.ToolBarSettings = this.GetDefaultToolBarSettings();
            AutoCompleteMatchType = CaptureComboBoxAutoCompleteMatchType.ContainsMatch;
        }

        /// <summary>
        /// Runs before member values are read from the stream, so defaults set here are overwritten
        /// by any value present and kept for any that is missing.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
