/*
 * Holds the settings of a create-new-job scan capture control on a form as a data-contract object,
 * and maps them to and from the core-model control of the same name. Most properties raise
 * PropertyChanged through the inherited OnPropertyChanged when set; the six auto-properties do
 * not. Initialize runs from both constructors and creates the RejectionReasons and ToolBarSettings
 * objects. ConvertFromCoreModel later fills those objects in place, so an instance should come
 * from a constructor before it is converted from a core object. CreateEvents calls the base
 * CreateEvents and then adds this control's default form events, each with an empty action list.
 */
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Lookups;

namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    /// <summary>
    /// The model for a form's CreateNewJob ScanCaptureControl.
    /// </summary>
    [DataContract(Name = "CreateNewJobScanCaptureControl", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CreateNewJobScanCaptureControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Backing fields for the notifying properties. In this class each field is read and
        /// written only through its property, so a value written to the field directly would raise
        /// no PropertyChanged.
        /// </summary>
        private LookupIdentity rejectionReasons;
        private bool preserveDocumentTypeForSplitDocuments;
        private bool disableAutomaticFieldNavigation;
        private bool enableDocumentFields;
        private bool enableFolderFields;
        private CaptureVariablesView variablesView;
        private string documentDisplayText;
        private string folderDisplayText;
        private string processDisplayText;
        /// <summary>
        /// Held as a short and cast to and from the core ThumbnailPanelDisplayMode enumeration
        /// during conversion, so the number stored here is that enumeration's underlying value.
        /// </summary>
        private short thumbnailPanelDisplayMode;
        private bool disableMergeDocumentConfirmation;
        private bool disableSplitDocumentConfirmation;
        private MappedItem documentVariant;
        /// <summary>
        /// Held as a short and cast to and from the core CaptureComboBoxAutoCompleteMatchType
        /// enumeration during conversion. Its default of 0 is kept by Initialize.
        /// </summary>
        private short autoCompleteMatchType;
        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public CreateNewJobScanCaptureControl()
        {
            // Runs after the parameterless base constructor, so the form identity and control type
            // stay at the base defaults. Initialize then creates the sub-objects that
            // ConvertFromCoreModel converts into.
            Initialize();
        }

        /// <summary>
        /// Constructor taking the form identity.
        /// </summary>
        /// <param name="formIdentity">The module form identity to which this form belongs.</param>
        public CreateNewJobScanCaptureControl(FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.CreateNewJobScanCaptureControl)
        {
            // The base constructor receives the form identity and this control's type, as the
            // short value of the core FormControlType member, before Initialize sets the defaults.
            Initialize();
        }
        #endregion
        #region DataMembers
        /// <summary>
        /// The DisableAutomaticFieldNavigation property value.
        /// </summary>
        [DataMember(Name = "DisableAutomaticFieldNavigation", Order = 1, IsRequired = false)]
        public bool DisableAutomaticFieldNavigation
        {
            // This property shares DataMember Order 1 with EnableDocumentFields and
            // EnableFolderFields. DataContractSerializer writes members of equal Order
            // alphabetically, so the three appear as DisableAutomaticFieldNavigation,
            // EnableDocumentFields, EnableFolderFields.
            get
            {
                return disableAutomaticFieldNavigation;
            }
            set
            {
                // Stores and notifies on every assignment, even when the value is unchanged:
                // setting true twice raises PropertyChanged twice. All the explicit setters below
                // behave the same way except RejectionReasons and AutoCompleteMatchType.
                disableAutomaticFieldNavigation = value;
                OnPropertyChanged(nameof(DisableAutomaticFieldNavigation));
            }
        }

        /// <summary>
        /// The EnableDocumentFields property value.
        /// </summary>
        [DataMember(Name = "EnableDocumentFields", Order = 1, IsRequired = false)]
        public bool EnableDocumentFields
        {
            get
            {
                return enableDocumentFields;
            }
            set
            {
                enableDocumentFields = value;
                OnPropertyChanged(nameof(EnableDocumentFields));
            }
        }

        /// <summary>
        /// The EnableFolderFields property value.
        /// </summary>
        [DataMember(Name = "EnableFolderFields", Order = 1, IsRequired = false)]
        public bool EnableFolderFields
        {
            get
            {
                return enableFolderFields;
            }
            set
            {
                enableFolderFields = value;
                OnPropertyChanged(nameof(EnableFolderFields));
            }
        }

        /// <summary>
        /// The VariablesView property value.
        /// </summary>
        [DataMember(Name = "VariablesView", Order = 4, IsRequired = false)]
        public CaptureVariablesView VariablesView
        {
            get
            {
                return variablesView;
            }
            set
            {
                // Replaced by reference. ConvertToCoreModel skips it when it is null, while
                // ConvertFromCoreModel always assigns a new instance here.
                variablesView = value;
                OnPropertyChanged(nameof(VariablesView));
            }
        }

        /// <summary>
        /// The DocumentDisplayText property value
        /// </summary>
        [DataMember(Name = "DocumentDisplayText", Order = 5, IsRequired = false)]
        public string DocumentDisplayText
        {
            // The display strings are stored and copied in both conversion directions exactly as
            // given, so null and empty values pass through unchanged.
            get
            {
                return documentDisplayText;
            }
            set
            {
                documentDisplayText = value;
                OnPropertyChanged(nameof(DocumentDisplayText));
            }
        }

        /// <summary>
        /// The FolderDisplayText property value
        /// </summary>
        [DataMember(Name = "FolderDisplayText", Order = 6, IsRequired = false)]
        public string FolderDisplayText
        {
            get
            {
                return folderDisplayText;
            }
            set
            {
                folderDisplayText = value;
                OnPropertyChanged(nameof(FolderDisplayText));
            }
        }

        /// <summary>
        /// The ProcessDisplayText property value
        /// </summary>
        [DataMember(Name = "ProcessDisplayText", Order = 7, IsRequired = false)]
        public string ProcessDisplayText
        {
            get
            {
                return processDisplayText;
            }
            set
            {
                processDisplayText = value;
                OnPropertyChanged(nameof(ProcessDisplayText));
            }
        }

        /// <summary>
        /// The RejectionReasons property value
        /// </summary>
        [DataMember(Name = "RejectionReasons", Order = 10, IsRequired = false)]
        public LookupIdentity RejectionReasons
        {
            get
            {
                return rejectionReasons;
            }
            set
            {
                // Raises PropertyChanged only when != reports a difference from the stored value,
                // so assigning the same reference again raises nothing. Its DataMember Order of 10
                // puts it after PreserveDocumentTypeForSplitDocuments (Order 9) when serialized,
                // although it is declared first.
                if (rejectionReasons != value)
                {
                    rejectionReasons = value;
                    OnPropertyChanged(nameof(RejectionReasons));
                }
            }
        }

        /// <summary>
        /// The PreserveDocumentTypeForSplitDocuments property value
        /// </summary>
        [DataMember(Name = "PreserveDocumentTypeForSplitDocuments", Order = 9, IsRequired = false)]
        public bool PreserveDocumentTypeForSplitDocuments
        {
            get
            {
                return preserveDocumentTypeForSplitDocuments;
            }
            set
            {
                preserveDocumentTypeForSplitDocuments = value;
                OnPropertyChanged(nameof(PreserveDocumentTypeForSplitDocuments));
            }
        }

        /// <summary>
        /// The ThumbnailPanelDisplayMode property value
        /// </summary>
        [DataMember(Name = "ThumbnailPanelDisplayMode", Order = 11, IsRequired = false)]
        public short ThumbnailPanelDisplayMode
        {
            get
            {
                return thumbnailPanelDisplayMode;
            }
            set
            {
                // Any short is accepted. The cast to the core enumeration in ConvertToCoreModel
                // does not check that the number names a defined member.
                thumbnailPanelDisplayMode = value;
                OnPropertyChanged(nameof(ThumbnailPanelDisplayMode));
            }
        }
        /// <summary>
        /// The DisableMergeDocumentConfirmation property value
        /// </summary>
        [DataMember(Name = "DisableMergeDocumentConfirmation", Order = 12, IsRequired = false)]
        public bool DisableMergeDocumentConfirmation
        {
            get
            {
                return disableMergeDocumentConfirmation;
            }
            set
            {
                // Orders 12 and 13 serialize merge before split. ConvertFromCoreModel assigns
                // split before merge, which does not change the result because each assignment
                // sets its own field.
                disableMergeDocumentConfirmation = value;
                OnPropertyChanged(nameof(DisableMergeDocumentConfirmation));
            }
        }
        /// <summary>
        /// The DisableSplitDocumentConfirmation property value
        /// </summary>
        [DataMember(Name = "DisableSplitDocumentConfirmation", Order = 13, IsRequired = false)]
        public bool DisableSplitDocumentConfirmation
        {
            get
            {
                return disableSplitDocumentConfirmation;
            }
            set
            {
                disableSplitDocumentConfirmation = value;
                OnPropertyChanged(nameof(DisableSplitDocumentConfirmation));
            }
        }
        /// <summary>
        /// The DocumentVariant property value.
        /// </summary>
        [DataMember(Name = "DocumentVariant", Order = 14, IsRequired = false)]
        public MappedItem DocumentVariant
        {
            get
            {
                return documentVariant;
            }
            set
            {
                // Stays null unless it is set or filled from a core object that has a document
                // variant. ConvertToCoreModel omits it when it is null.
                documentVariant = value;
                OnPropertyChanged(nameof(DocumentVariant));
            }
        }

        /// <summary>
        /// The <see cref="ToolBarSettings"/> property value.
        /// </summary>
        [DataMember(Name = "ToolBarSettings", Order = 15, IsRequired = false)]
        public ToolBarSettings ToolBarSettings { get; set; }
        /// <summary>
        /// The CaptureControlLayout property value.
        /// </summary>
        [DataMember(Name = "CaptureControlLayout", Order = 16, IsRequired = false)]
        public CaptureControlLayoutIdentity CaptureControlLayout { get; set; }
        /// <summary>
        /// The LockedLayout property value.
        /// </summary>
        [DataMember(Name = "LockedLayout", Order = 17, IsRequired = false)]
        public bool LockedLayout { get; set; }
        /// <summary>
        /// The PreventCreatingEmptyJob property value.
        /// </summary>
        [DataMember(Name = "PreventCreatingEmptyJob", Order = 18, IsRequired = false)]
        public bool PreventCreatingEmptyJob { get; set; }
        /// <summary>
        /// The DisableHotKeys property value.
        /// </summary>
        [DataMember(Name = "DisableHotKeys", Order = 19, IsRequired = false)]
        public bool DisableHotKeys { get; set; }
        
        /// <summary>
        /// The AutoCompleteMatchType property value.
        /// </summary>
        [DataMember(Name = "AutoCompleteMatchType", Order = 20, IsRequired = false)]
        public short AutoCompleteMatchType
        {
            get
            {
                return autoCompleteMatchType;
            }

            set
            {
                // A value is stored, and PropertyChanged raised, only when it differs from the
                // current one.
                if (autoCompleteMatchType != value)
                {
                    autoCompleteMatchType = value;
                    OnPropertyChanged(nameof(AutoCompleteMatchType));
                }
            }
        }

        /// <summary>
        /// The ViewerZoomPreference property value.
        /// </summary>
        [DataMember(Name = "ViewerZoomPreference", Order = 21, IsRequired = false)]
        public short ViewerZoomPreference { get; set; }
        #endregion

        /// <summary>
        /// Converts the SDK.Model CreateNewJobScanCaptureControl to the Server.Core.Model CreateNewJobScanCaptureControl
        /// </summary>
        /// <returns>The CreateNewJobScanCaptureControl in DalsaTix.Core.Model.</returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The core control is built first around the converted form identity. It is then
            // handed to the base overload, which fills the members shared by all form controls and
            // returns it typed as the base FormControl. The cast restores the concrete type so the
            // capture-specific members below can be set.
            DalsaTix.Core.Model.Forms.Controls.CaptureControls.CreateNewJobScanCaptureControl targetFormControl =
                            new DalsaTix.Core.Model.Forms.Controls.CaptureControls.CreateNewJobScanCaptureControl(this.FormIdentity.ConvertToCoreModel());

            targetFormControl = (DalsaTix.Core.Model.Forms.Controls.CaptureControls.CreateNewJobScanCaptureControl)ConvertToCoreModel(targetFormControl);

            // Plain values and strings are copied as they are. Reference members are converted
            // through their own ConvertToCoreModel only when present, so a null leaves the core
            // object's own value for that member untouched.
            targetFormControl.DisableAutomaticFieldNavigation = DisableAutomaticFieldNavigation;
            targetFormControl.EnableDocumentFields = EnableDocumentFields;
            targetFormControl.EnableFolderFields = EnableFolderFields;
            if (VariablesView != null)
            {
                targetFormControl.VariablesView = VariablesView.ConvertToCoreModel();
            }
            targetFormControl.DocumentDisplayText = DocumentDisplayText;
            targetFormControl.FolderDisplayText = FolderDisplayText;
            targetFormControl.ProcessDisplayText = ProcessDisplayText;
            targetFormControl.PreserveDocumentTypeForSplitDocuments = PreserveDocumentTypeForSplitDocuments;
            // RejectionReasons is normally non-null because Initialize creates it, but it is
            // skipped if it has been set to null since.
            if (RejectionReasons != null)
            {
                targetFormControl.RejectionReasons = RejectionReasons.ConvertToCoreModel();
            }
            // The short is cast straight to the core enumeration: a stored 2 becomes the
            // enumeration value 2, with no range check.
            targetFormControl.ThumbnailPanelDisplayMode = (DalsaTix.Core.Model.Enumerations.ThumbnailPanelDisplayMode)ThumbnailPanelDisplayMode;
            targetFormControl.DisableMergeDocumentConfirmation = DisableMergeDocumentConfirmation;
            targetFormControl.DisableSplitDocumentConfirmation = DisableSplitDocumentConfirmation;
            if (DocumentVariant != null)
            {
                targetFormControl.DocumentVariant = DocumentVariant.ConvertToCoreModel();
            }
            if (ToolBarSettings != null)
            {
                targetFormControl.ToolBarSettings = ToolBarSettings.ConvertToCoreModel();
            }
            if(CaptureControlLayout != null)
            {
                targetFormControl.CaptureControlLayout = CaptureControlLayout.ConvertToCoreModel();
            }
            targetFormControl.LockedLayout = LockedLayout;
            targetFormControl.PreventCreatingEmptyJob = PreventCreatingEmptyJob;
            targetFormControl.DisableHotKeys = DisableHotKeys;
            // Both shorts become core enumeration values by their numbers. A stored 0, the default
            // from the field and from Initialize, maps to each enumeration's value 0.
            targetFormControl.AutoCompleteMatchType = (CaptureComboBoxAutoCompleteMatchType)AutoCompleteMatchType;
            targetFormControl.ViewerZoomPreference = (CaptureViewerZoomPreference)ViewerZoomPreference;
            return targetFormControl;
        }

        /// <summary>
        /// Converts the Server.Core.Model FormControl to the SDK.Model CreateNewJobScanCaptureControl
        /// </summary>
        /// <param name="coreModelObject">The Server.Core.Model FormControl.</param>
        /// <exception cref="ArgumentNullException">Thrown when the input argument is null.</exception>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // The argument check comes before any member of this instance is changed.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // The concrete core type is needed to read the capture-specific members below. The
            // base conversion reads the shared members from the same argument as a plain
            // FormControl.
            var targetFormControl = coreModelObject as DalsaTix.Core.Model.Forms.Controls.CaptureControls.CreateNewJobScanCaptureControl;

            // Base members are filled first. The members specific to this control are then written
            // into this same instance rather than into a new object.
            base.ConvertFromCoreModel(coreModelObject);

            DisableAutomaticFieldNavigation = targetFormControl.DisableAutomaticFieldNavigation;
            EnableDocumentFields = targetFormControl.EnableDocumentFields;
            EnableFolderFields = targetFormControl.EnableFolderFields;
            // A fresh view is always assigned, so after conversion VariablesView is never null.
            // Any view held before is dropped, and if the core object has no view the new one
            // keeps its defaults.
            VariablesView = new CaptureVariablesView();
            if (targetFormControl.VariablesView != null)
            {
                VariablesView.ConvertFromCoreModel(targetFormControl.VariablesView);
            }
            DocumentDisplayText = targetFormControl.DocumentDisplayText;
            FolderDisplayText = targetFormControl.FolderDisplayText;
            ProcessDisplayText = targetFormControl.ProcessDisplayText;
            PreserveDocumentTypeForSplitDocuments = targetFormControl.PreserveDocumentTypeForSplitDocuments;
            // When the core object has no rejection reasons, the current value is kept; for a
            // constructed instance that is the empty LookupIdentity from Initialize.
            if (targetFormControl.RejectionReasons != null)
            {
                // The existing instance is reused and converted into. A new one is made only when
                // the property is null at this point.
                if (RejectionReasons == null)
                {
                    RejectionReasons = new LookupIdentity();
                }
                RejectionReasons.ConvertFromCoreModel(targetFormControl.RejectionReasons);
            }
            // The enum-to-short casts keep the numeric value, so a value taken through
            // ConvertToCoreModel and back by ConvertFromCoreModel returns unchanged.
            ThumbnailPanelDisplayMode = (short)targetFormControl.ThumbnailPanelDisplayMode;
            DisableSplitDocumentConfirmation = targetFormControl.DisableSplitDocumentConfirmation;
            DisableMergeDocumentConfirmation = targetFormControl.DisableMergeDocumentConfirmation;
            // Unlike VariablesView, DocumentVariant and CaptureControlLayout get a new object only
            // when the core object has one; otherwise the value already held here is kept.
            if (targetFormControl.DocumentVariant != null)
            {
                DocumentVariant = new MappedItem();
                DocumentVariant.ConvertFromCoreModel(targetFormControl.DocumentVariant);
            }
            // Converts into the existing ToolBarSettings object rather than a new one. The core
            // ToolBarSettings is passed whether or not it is null, so handling of a null value
            // rests with ToolBarSettings.ConvertFromCoreModel.
            this.ToolBarSettings.ConvertFromCoreModel(targetFormControl.ToolBarSettings);
            if(targetFormControl.CaptureControlLayout != null)
            {
                CaptureControlLayout = new CaptureControlLayoutIdentity();
                CaptureControlLayout.ConvertFromCoreModel(targetFormControl.CaptureControlLayout);
            }
            LockedLayout = targetFormControl.LockedLayout;
            PreventCreatingEmptyJob = targetFormControl.PreventCreatingEmptyJob;
            DisableHotKeys = targetFormControl.DisableHotKeys;
            // These assignments go through the properties. AutoCompleteMatchType notifies only if
            // its value changes, while ViewerZoomPreference, an auto-property, raises no
            // notification.
            AutoCompleteMatchType = (short)targetFormControl.AutoCompleteMatchType;
            ViewerZoomPreference = (short)targetFormControl.ViewerZoomPreference;
        }

        /// <summary>
        /// Creates the default events for this form control.
        /// </summary>
        public override void CreateEvents()
        {
            // The base events are added first, so this control's events follow them in
            // FormControlEvents.
            base.CreateEvents();

            // Each event starts with an empty FormActionSummaryCollection and is told apart only
            // by its EventType, which is the core FormEventType member cast to short.
            FormEvent btnCreate = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.CreateListItemClick
            };
            FormEvent btnUndoCreate = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.UndoCreateListItemClick
            };
            FormEvent btnDelete = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DeletingListItemClick,
            };
            FormEvent btnUndoDelete = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.UndoDeleteListItemClick
            };
            FormEvent btnMergeDocument = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.MergingListItemClick
            };
            FormEvent btnSplitDocument = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.SplittingListItemClick,
            };
            FormEvent btnPage = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.PageListItemClick
            };
            FormEvent btnPagePrevious = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.PagePreviousClick
            };
            FormEvent btnPageNext = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.PageNextClick
            };
            FormEvent btnMergePage = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.MergingPageListItemClick,
            };
            FormEvent btnUndoMergePage = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.UndoMergingPageListItemClick,
            };
            FormEvent btnSplitPage = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.SplittingPageListItemClick
            };
            FormEvent btnUndoSplitPage = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.UndoSplittingPageListItemClick
            };
            FormEvent btnCCActive = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.CaptureControlActivated
            };
            // Local variable names are not stored anywhere; only the EventType set here identifies
            // the event, which for this one is ClockwiseRotateClick.
            FormEvent btnRotateLeft = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.ClockwiseRotateClick,
            };
            FormEvent btnRotateRight = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.CounterClockwiseRotateClick,
            };
            FormEvent btnRotateAll = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.RotateAllClick,
            };
            FormEvent btnCrop = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.CropClick
            };
            FormEvent btnToggleBatchMetadata = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.ToggleBatchMetadataClick
            };
            FormEvent btnToggleDocumentMetadata = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.ToggleDocumentMetadataClick
            };
            FormEvent btnTogglePageMetadata = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.TogglePageMetadataClick
            };
            FormEvent btnToggleThumbnails = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.ToggleThumbnailsClick
            };
            FormEvent btnToggleOCR = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.ToggleOCRClick
            };
            FormEvent btnReject = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.RejectClick
            };
            // Created like the click events with no actions. Its type is the core
            // PreventJobCreationEventType member.
            FormEvent preventJobCreationEventType = new FormEvent()
                {
                    Actions = new FormActionSummaryCollection(),
                    EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.PreventJobCreationEventType
                };

            // Add the events
            FormControlEvents.Add(btnCreate);
            // Events are added in a different order than they are created: btnPage is created
            // after btnSplitDocument but added after btnToggleOCR. FormControlEvents therefore
            // receives 25 entries in this add order.
            FormControlEvents.Add(btnUndoCreate);
            FormControlEvents.Add(btnDelete);
            FormControlEvents.Add(btnUndoDelete);
            FormControlEvents.Add(btnMergeDocument);
            FormControlEvents.Add(btnSplitDocument);
            FormControlEvents.Add(btnPagePrevious);
            FormControlEvents.Add(btnPageNext);
            FormControlEvents.Add(btnMergePage);
            FormControlEvents.Add(btnUndoMergePage);
            FormControlEvents.Add(btnSplitPage);
            FormControlEvents.Add(btnUndoSplitPage);
            FormControlEvents.Add(btnCCActive);
            FormControlEvents.Add(btnRotateLeft);
            FormControlEvents.Add(btnRotateRight);
            FormControlEvents.Add(btnRotateAll);
            FormControlEvents.Add(btnCrop);
            FormControlEvents.Add(btnToggleBatchMetadata);
            FormControlEvents.Add(btnToggleDocumentMetadata);
            FormControlEvents.Add(btnTogglePageMetadata);
            FormControlEvents.Add(btnToggleThumbnails);
            FormControlEvents.Add(btnToggleOCR);
            FormControlEvents.Add(btnPage);
            FormControlEvents.Add(btnReject);
            // The prevent-job-creation event is added last, as the 25th event from this method.
            FormControlEvents.Add(preventJobCreationEventType);
        }

        /// <summary>
        /// Called by both constructors. The assignments go through the properties, so the notifying
        /// ones raise PropertyChanged during construction. DataContractSerializer creates instances
        /// without running constructors, so these defaults are not applied to a deserialized
        /// object.
        /// </summary>
        private void Initialize()
        {
            // ConvertFromCoreModel converts into this instance in place rather than creating a new
            // one, so RejectionReasons is created here ahead of that method.
            RejectionReasons = new LookupIdentity();
            // These false values match the field defaults. DisableMergeDocumentConfirmation and
            // DisableSplitDocumentConfirmation still raise PropertyChanged, because their setters
            // notify on every assignment.
            DisableMergeDocumentConfirmation = false;
            DisableSplitDocumentConfirmation = false;
            PreventCreatingEmptyJob = false;
            DisableHotKeys = false;
            // ConvertFromCoreModel dereferences ToolBarSettings without a null check, so it must
            // be set before that conversion runs.
            ToolBarSettings = new ToolBarSettings();
            // The field is already 0, so the setter's change check stores nothing and raises no
            // PropertyChanged here.
            AutoCompleteMatchType = 0;
        }


    }
}
