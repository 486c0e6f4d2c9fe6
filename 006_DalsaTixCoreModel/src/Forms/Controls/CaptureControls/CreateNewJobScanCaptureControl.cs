/*
 * Holds the serializable settings for a capture control that creates a new job from scanned pages,
 * such as display texts, field options, the default document variant, toolbar contents, layout and
 * zoom behaviour. Both constructors and the pre-deserialization hook call Initialize, so every
 * instance starts from the same defaults before stored members are applied. ToolBarSettings is
 * created lazily, and each assignment is passed through a merge with the current settings, or with
 * freshly built defaults. CreateEvents registers this control's fixed set of form event types,
 * each with its own empty action list. UpdateEvents and RemoveDeprecatedEvents adjust event lists
 * that were stored earlier, by adding the process-tab load event when it is missing and by
 * dropping OnAddPages.
 */
namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Lookups;



    /// <summary>
    /// Represents a capture scan control with fields information
    /// </summary>
    [DataContract]
    public class CreateNewJobScanCaptureControl : FormControl
    {
        /// <summary>
        /// Backing store for ToolBarSettings. The getter fills it on first read, and the setter
        /// always replaces it with a merged result, so it is only null between allocation and the
        /// first access.
        /// </summary>
        private ToolBarSettings toolBarSettings;

        /// <summary>
        /// Parameterless constructor; it passes no form identity or control type to the base, and
        /// only applies the defaults from Initialize.
        /// </summary>
        public CreateNewJobScanCaptureControl()
        {
            this.Initialize();
        }

        /// <summary>
        /// The base receives the owning form's identity and the control type
        /// CaptureCreateNewJobScan; the defaults are applied afterwards.
        /// </summary>
        public CreateNewJobScanCaptureControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.CaptureCreateNewJobScan)
        {
            this.Initialize();
        }


        #region public properties

        /// <summary>
        /// Disables the automatic field navigation for the capture scan control
        /// </summary>
        [DataMember]
        public bool DisableAutomaticFieldNavigation { get; set; }

        /// <summary>
        /// Enables the document fields control
        /// </summary>
        [DataMember]
        public bool EnableDocumentFields { get; set; }

        /// <summary>
        /// Enables the folder fields control
        /// </summary>
        [DataMember]
        public bool EnableFolderFields { get; set; }

        /// <summary>
        /// Gets/Sets the fields view order
        /// </summary>
        [DataMember]
        public CaptureVariablesView VariablesView { get; set; }

        /// <summary>
        /// Gets or sets the document display text to be used in the capture scan control
        /// </summary>
        [DataMember]
        public string DocumentDisplayText { get; set; }

        /// <summary>
        /// Gets or sets the folder display text to be used in the capture scan control
        /// </summary>
        [DataMember]
        public string FolderDisplayText { get; set; }

        /// <summary>
        /// Gets or sets the process display text to be used in the capture scan control
        /// </summary>
        [DataMember]
        public string ProcessDisplayText { get; set; }

        /// <summary>
        /// Gets or sets the rejection reasons to be used in the capture scan control
        /// </summary>
        [DataMember]
        public LookupIdentity RejectionReasons { get; set; }

        /// <summary>
        /// Gets or sets whether the document type is preserved for split documents.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool PreserveDocumentTypeForSplitDocuments { get; set; }

        /// <summary>
        /// Gets or sets the default display mode.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ThumbnailPanelDisplayMode ThumbnailPanelDisplayMode { get; set; }

        /// <summary>
        /// Gets or sets whether merge document confirmation is disabled
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool DisableMergeDocumentConfirmation { get; set; }

        /// <summary>
        /// Gets or sets whether split document confirmation is disabled
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool DisableSplitDocumentConfirmation { get; set; }

        /// <summary>
        /// Gets or sets the default document variant to set when creating new documents.
        /// Only applicable when retype uses document variants.
        /// </summary>
        [DataMember(IsRequired = false)]
        public MappedItem DocumentVariant { get; set; }

        /// <summary>
        /// Gets or sets the toolbar settings for this control which allows users to customize the
        /// look and feel of the ui
        /// </summary>
        [DataMember(IsRequired = false)]
        public ToolBarSettings ToolBarSettings
        {
            get
            {
                // The default settings are built only when the field is still null. Because
                // GetDefaultToolBarSettings always returns a new object, this getter never returns
                // null.
                return this.toolBarSettings ?? (this.toolBarSettings = this.GetDefaultToolBarSettings());
            }
            set
            {
                // The stored value is whatever MergeToolbarSettings produces from the assigned
                // value and the existing settings. Before any settings exist, the second argument
                // is a fresh default set, so an assignment is always merged against a complete
                // command list rather than stored unchanged.
                this.toolBarSettings = CaptureFormControl.MergeToolbarSettings(value, this.toolBarSettings ?? this.GetDefaultToolBarSettings());
            }
        }

        /// <summary>
        /// Gets or sets the Capture Control Layout details
        /// </summary>
        [DataMember(IsRequired = false)]
        public CaptureControlLayoutIdentity CaptureControlLayout { get; set; }

        /// <summary>
        /// Gets or sets the property for controlling layout changes of the controls
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool LockedLayout { get; set; }

        /// <summary>
        /// Gets or sets whether creating an empty job is prevented.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool PreventCreatingEmptyJob { get; set; }

        /// <summary>
        /// Gets or sets the value determining whether capture hot key caption strings will be merged with 
        /// associated field captions.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool DisableHotKeys { get; set; }

        /// <summary>
        /// Gets or sets the value controlling combo box auto complete behavior
        /// </summary>
        [DataMember]
        public CaptureComboBoxAutoCompleteMatchType AutoCompleteMatchType { get; set; }

        /// <summary>
        /// Gets or sets the value determining Capture panel image viewer zoom behavior
        /// </summary>
        [DataMember(IsRequired = false)]
        public CaptureViewerZoomPreference ViewerZoomPreference { get; set; }

        #endregion

        /// <summary>
        /// Creates the events for the CreateNewJobScanCaptureControl
        /// </summary>
        public override void CreateEvents()
        {
            // The base events are added first, so this control's events follow them in
            // FormControlEvents in the order of the Add calls below.
            base.CreateEvents();

            // Each event gets its own new FormActionSummaryCollection, so actions attached to one
            // event are never shared with another event.
            FormEvent onCreateNewJobFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnCreateNewJob
            };

            FormEvent onDeletePagesFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnDeletePages
            };

            FormEvent onMovePagesFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMovePages
            };

            FormEvent onRotatePagesFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnRotatePages
            };

            FormEvent onChangeDocumentTypeFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnChangeDocumentType
            };

            FormEvent onCreateDocumentTypeFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnCreateDocument
            };

            FormEvent onSelectDocumentTypeFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSelectDocument
            };

            FormEvent onSelectFolderFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSelectFolder
            };

            FormEvent onDeleteDocumentTypeFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnDeleteDocument
            };

            FormEvent onDeleteDocumentsFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnDeleteDocuments
            };

            FormEvent onRejectDocumentsFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnRejectDocuments
            };

            FormEvent onUnrejectDocumentsFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnUnrejectDocuments
            };

            FormEvent onMergeDocumentTypeFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMergeDocument
            };

            FormEvent onMergeDocumentsFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMergeDocuments
            };

            FormEvent onSplitDocumentTypeFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSplitDocument
            };

            FormEvent onMoveDocumentTypeFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMoveDocument
            };

            FormEvent onCreateFolderFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnCreateFolder
            };

            FormEvent onDeleteFolderFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnDeleteFolder
            };

            FormEvent onMergeFolderFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMergeFolder
            };

            FormEvent onSplitFolderFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSplitFolder
            };

            FormEvent onMoveFolderFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnMoveFolder
            };

            FormEvent onSaveFieldChangesFormEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSaveFieldChanges
            };

            FormEvent onSwapFrontAndBackSidesFormEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnSwapFrontAndBackSides
            };

            // This event's type is OnProcessTabFormLoad, which is the same type that UpdateEvents
            // looks for when it decides whether to add one.
            FormEvent onFormLoadedFormEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnProcessTabFormLoad
            };

            FormEvent onRejectPagesFormEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnRejectPages
            };

            // Despite the variable name, this registers the OnUnrejectPages event type.
            FormEvent onUnrejectConfirmationEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnUnrejectPages
            };

            FormEvent onScanCompleteFormEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnScanComplete
            };

            FormEvent onAfterSplitDocumentFormEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnAfterSplitDocument
            };

            FormEvent captureUploadCompleteFormEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.CaptureUploadComplete
            };

            FormEvent lassoDrawnFormEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.LassoDrawn
            };

            // Thirty events are added, one for each variable above. The collection's own Add
            // decides what happens if CreateEvents runs on a control that already holds these
            // events.
            FormControlEvents.Add(onCreateNewJobFormEvent);
            FormControlEvents.Add(onDeletePagesFormEvent);
            FormControlEvents.Add(onMovePagesFormEvent);
            FormControlEvents.Add(onRotatePagesFormEvent);
            FormControlEvents.Add(onChangeDocumentTypeFormEvent);
            FormControlEvents.Add(onCreateDocumentTypeFormEvent);
            FormControlEvents.Add(onSelectDocumentTypeFormEvent);
            FormControlEvents.Add(onSelectFolderFormEvent);
            FormControlEvents.Add(onDeleteDocumentTypeFormEvent);
            FormControlEvents.Add(onDeleteDocumentsFormEvent);
            FormControlEvents.Add(onRejectDocumentsFormEvent);
            FormControlEvents.Add(onUnrejectDocumentsFormEvent);
            FormControlEvents.Add(onMergeDocumentTypeFormEvent);
            FormControlEvents.Add(onMergeDocumentsFormEvent);
            FormControlEvents.Add(onSplitDocumentTypeFormEvent);
            FormControlEvents.Add(onMoveDocumentTypeFormEvent);
            FormControlEvents.Add(onCreateFolderFormEvent);
            FormControlEvents.Add(onDeleteFolderFormEvent);
            FormControlEvents.Add(onMergeFolderFormEvent);
            FormControlEvents.Add(onSplitFolderFormEvent);
            FormControlEvents.Add(onMoveFolderFormEvent);
            FormControlEvents.Add(onSaveFieldChangesFormEvent);
            FormControlEvents.Add(onSwapFrontAndBackSidesFormEvent);
            FormControlEvents.Add(onFormLoadedFormEvent);
            FormControlEvents.Add(onRejectPagesFormEvent);
            FormControlEvents.Add(onUnrejectConfirmationEvent);
            FormControlEvents.Add(onScanCompleteFormEvent);
            FormControlEvents.Add(onAfterSplitDocumentFormEvent);
            FormControlEvents.Add(captureUploadCompleteFormEvent);
            FormControlEvents.Add(lassoDrawnFormEvent);
        }

        /// <summary>
        /// Removes deprecated form events from the control 
        /// </summary>
        public void RemoveDeprecatedEvents()
        {
            // The event is removed by its FormEventType rather than by instance, so no reference
            // to the stored event object is needed.
            FormControlEvents.Remove(FormEventType.OnAddPages);
        }

        /// <summary>
        /// If necessary, updates the events
        /// </summary>
        public void UpdateEvents()
        {
            // The scan stops at the first event whose type is OnProcessTabFormLoad; only whether
            // one exists matters, not how many.
            bool processTabFormLoadFound = false;

            foreach (FormEvent currentEvent in FormControlEvents)
            {
                if (currentEvent.EventType == FormEventType.OnProcessTabFormLoad)
                {
                    processTabFormLoadFound = true;
                    break;
                }
            }

            // The event is added only when no match was found, so repeated calls add at most one,
            // and an existing event keeps its configured actions. For example, a control stored
            // before this event type existed gains one empty OnProcessTabFormLoad event, while a
            // control created by CreateEvents is left unchanged.
            if (!processTabFormLoadFound)
            {
                FormEvent onProcessTabFormLoadEvent = new FormEvent()
                {
                    Actions = new FormActionSummaryCollection(),
                    EventType = FormEventType.OnProcessTabFormLoad
                };
                FormControlEvents.Add(onProcessTabFormLoadEvent);
            }
        }

        /// <summary>
        ///  Gets all session variables used in this form control
        /// </summary>
        /// <param name="sessionVariables">the list of session variable names</param>
        public override void GetSessionVariablesUsedInFormControl(ref DalsaTix.Core.Model.StringCollection sessionVariables)
        {
            // The caller must pass a non-null collection, but its contents are discarded: the
            // reference is replaced by a new collection, so the caller receives only the variables
            // found in this control.
            ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);

            sessionVariables = new DalsaTix.Core.Model.StringCollection();

            // Only a document variant whose source is Session and whose name is set yields an
            // entry. For example, Source = Session with Name "X" returns a collection holding just
            // "X", while any other source or a null name returns an empty collection.
            if (DocumentVariant != null && DocumentVariant.Source == ParameterSource.Session && DocumentVariant.Name != null)
            {
                sessionVariables.Add(DocumentVariant.Name);
            }
        }

        /// <summary>
        /// Shared defaults for construction and deserialization. Members not assigned here keep
        /// their type defaults (false, null or the first enum value) until they are set or read
        /// from a stream.
        /// </summary>
        private void Initialize()
        {
           
            this.DisableMergeDocumentConfirmation = false;
            this.DisableSplitDocumentConfirmation = false;
            this.PreventCreatingEmptyJob = false;
            this.DisableHotKeys = false;
            // Assigning through the property rather than the field means the setter runs. At this
            // point the field is still null, so the defaults are merged with a second fresh
            // default set.
            this.ToolBarSettings = GetDefaultToolBarSettings();
            // Combo boxes default to ContainsMatch auto-complete.
            this.AutoCompleteMatchType = CaptureComboBoxAutoCompleteMatchType.ContainsMatch;
            // The viewer defaults to reusing the last zoom value.
            this.ViewerZoomPreference = CaptureViewerZoomPreference.LastUsedZoomValue;
        }

        /// <summary>
        /// OnDeserializing
        /// </summary>
        /// <param name="context">Serialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so this hook supplies the defaults
            // before stored members are read. Optional members that are absent from the stream
            // keep these values, and a stored ToolBarSettings is then passed through the setter
            // and merged with the defaults set here.
            Initialize();
        }

        /// <summary>
        /// Builds a new default toolbar configuration by enumerating the main, image-viewer and
        /// undocked image-viewer command enums. Each call returns a separate object with its own
        /// command lists, and the commands appear in Enum.GetValues order, which sorts by
        /// underlying value.
        /// </summary>
        private ToolBarSettings GetDefaultToolBarSettings()
        {
            var settings = new ToolBarSettings();

            foreach (var command in Enum.GetValues(typeof(CaptureMainToolBarCommand)).Cast<CaptureMainToolBarCommand>())
            {
                // Nine main-toolbar commands are left out of the default set: the
                // unverified-field, online-learning, problem-navigation and document-type
                // confirmation commands. Every other value of the enum is added.
                if (command !=  CaptureMainToolBarCommand.NextUnverifiedField &&
                    command !=  CaptureMainToolBarCommand.SetFieldNotVerified &&
                    command != CaptureMainToolBarCommand.MarkForOnlineLearning &&
                    command != CaptureMainToolBarCommand.MoveToPreviousProblem &&
                    command != CaptureMainToolBarCommand.MoveToNextProblem &&
                    command != CaptureMainToolBarCommand.OverrideProblem &&
                    command != CaptureMainToolBarCommand.RestoreProblem &&
                    command != CaptureMainToolBarCommand.ChangeDocumentType &&
                    command != CaptureMainToolBarCommand.ConfirmDocumentType)
                {
                    // The command is stored as its numeric enum value cast to Int16. Disabled is
                    // not set, so included main commands keep that property's default.
                    settings.MainToolBarCommands.Add(new ToolBarCommand() { Command = (Int16)command });
                }
            }

            foreach (var command in Enum.GetValues(typeof(CaptureImageViewerToolBarCommand)).Cast<CaptureImageViewerToolBarCommand>())
            {
	            // The lasso snipping tool is present in the default image-viewer toolbar but
	            // starts with Disabled set to true. Every other image-viewer command is added
	            // without setting Disabled.
	            if (command == CaptureImageViewerToolBarCommand.LassoSnippingTool)
	            {
					settings.ImageViewerToolBarCommands.Add(new ToolBarCommand() { Command = (Int16)command, Disabled = true });
	            }
	            else
	            {
		            settings.ImageViewerToolBarCommands.Add(new ToolBarCommand() { Command = (Int16)command });
				}
            }

            // Every undocked image-viewer command is included, with no exclusions and without
            // setting Disabled.
            foreach (var command in Enum.GetValues(typeof(CaptureUndockedImageViewerToolBarCommand)).Cast<CaptureUndockedImageViewerToolBarCommand>())
            {
                settings.UndockedImageViewerToolBarCommands.Add(new ToolBarCommand() { Command = (Int16)command });
            }

            return settings;
        }
    }
}
