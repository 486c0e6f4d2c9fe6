/*
 * Holds the settings of a scan capture form control as an observable object that can be serialized
 * as a data contract, and maps them to and from the matching core-model control. Every property
 * setter stores its value and calls OnPropertyChanged. Three setters add logic:
 * CompleteAndTakeNext may also switch ShowCompleteActivity on, while RejectionReasons and
 * AutoCompleteMatchType skip the notification when nothing changed. ConvertToCoreModel builds a
 * new core object and lets the base class fill in shared settings before copying these.
 * ConvertFromCoreModel runs the base copy first, then overwrites this object's values and reuses
 * its existing VariablesView and RejectionReasons objects. CreateEvents appends this control's
 * fixed set of event slots after the base class's own.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using Agility.Common.Validation;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;

using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Lookups;


namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    /// <summary>
    /// The explicit contract name and namespace set the serialized identity, so renaming the class
    /// or its C# namespace leaves the wire form unchanged; changing either value here breaks
    /// exchange with peers that expect the current one.
    /// </summary>
    [DataContract(Name = "CreateNewActivityScanCaptureControl",
                  Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CreateNewActivityScanCaptureControl : CaptureFormControl, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Fields
        bool disableAutomaticFieldNavigation;
        bool completeAndTakeNext;
        bool enableDocumentFields;
        bool enableFolderFields;
        /// <summary>
        /// Both constructors give this field and rejectionReasons a fresh instance, which
        /// ConvertFromCoreModel relies on because it fills these objects in place instead of
        /// replacing them.
        /// </summary>
        CaptureVariablesView variablesView;       
        string documentDisplayText;
        string folderDisplayText;
        string activityDisplayText;
        Agility.Sdk.Model.Lookups.LookupIdentity rejectionReasons;
        bool preserveDocumentTypeForSplitDocuments;
        /// <summary>
        /// Stored as a raw short on this side; ConvertToCoreModel casts it to the core
        /// ThumbnailPanelDisplayMode enumeration and ConvertFromCoreModel casts it back, so the
        /// value round-trips as a number.
        /// </summary>
        short thumbnailPanelDisplayMode;
        bool disableMergeDocumentConfirmation;
        bool disableSplitDocumentConfirmation;
        /// <summary>
        /// Like thumbnailPanelDisplayMode, this is a raw short that is cast to and from the core
        /// CaptureComboBoxAutoCompleteMatchType enumeration during conversion.
        /// </summary>
        short autoCompleteMatchType;
        #endregion

        #region Constructor
        /// <summary>
        /// Passes nothing to the base, yet ConvertToCoreModel dereferences FormIdentity, so a
        /// non-null FormIdentity must be set before converting an instance built this way.
        /// </summary>
        public CreateNewActivityScanCaptureControl()
            : base()
        {
            // The defaults are assigned through the properties, not the fields, so the setters
            // run: the two confirmation flags call OnPropertyChanged even though false is already
            // their value, while AutoCompleteMatchType = 0 raises nothing because its setter sees
            // the field is already 0.
            this.VariablesView = new CaptureVariablesView();
            RejectionReasons = new Agility.Sdk.Model.Lookups.LookupIdentity();
            DisableMergeDocumentConfirmation = false;
            DisableSplitDocumentConfirmation = false;
            AutoCompleteMatchType = 0;
        }
        /// <summary>
        /// Passes the form identity with a fixed value of 31 to the base; the body repeats the
        /// parameterless constructor's defaults, so a change to one set of defaults should be
        /// mirrored in the other.
        /// </summary>
        public CreateNewActivityScanCaptureControl(FormIdentity formIdentity)
            : base(formIdentity, 31)
        {
            this.VariablesView = new CaptureVariablesView();
            RejectionReasons = new Agility.Sdk.Model.Lookups.LookupIdentity();
            DisableMergeDocumentConfirmation = false;
            DisableSplitDocumentConfirmation = false;
            AutoCompleteMatchType = 0;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The Order values fix each element's position in the serialized contract, and IsRequired
        /// = false lets payloads that omit an element still deserialize, leaving that member at its
        /// default.
        /// </summary>
        [DataMember(Name = "DisableAutomaticFieldNavigation", Order = 2, IsRequired = false)]
        public bool DisableAutomaticFieldNavigation
        {
            get
            {
                return this.disableAutomaticFieldNavigation;
            }
            set
            {
                this.disableAutomaticFieldNavigation = value;
                OnPropertyChanged("DisableAutomaticFieldNavigation");
            }
        }

        [DataMember(Name = "CompleteAndTakeNext", Order = 3, IsRequired = false)]
        public bool CompleteAndTakeNext
        {
            get
            {
                return this.completeAndTakeNext;
            }
            set
            {
                this.completeAndTakeNext = value;

                // Keeps the two completion options from both being off. For example, with
                // ShowCompleteActivity false, setting this to false also sets ShowCompleteActivity
                // to true before this property notifies. Setting it to true leaves
                // ShowCompleteActivity untouched.
                if (!completeAndTakeNext && !ShowCompleteActivity)
                {
                    ShowCompleteActivity = true;
                }
                OnPropertyChanged("CompleteAndTakeNext");
            }
        }

        [DataMember(Name = "EnableDocumentFields", Order = 4, IsRequired = false)]
        public bool EnableDocumentFields
        {
            get
            {
                return this.enableDocumentFields;
            }
            set
            {
                this.enableDocumentFields = value;
                OnPropertyChanged("EnableDocumentFields");
            }
        }

        [DataMember(Name = "EnableFolderFields", Order = 5, IsRequired = false)]
        public bool EnableFolderFields
        {
            get
            {
                return this.enableFolderFields;
            }
            set
            {
                this.enableFolderFields = value;
                OnPropertyChanged("EnableFolderFields");
            }
        }

        [DataMember(Name = "VariablesView", Order = 6, IsRequired = false)]
        public CaptureVariablesView VariablesView
        {
            get
            {
                return this.variablesView;
            }
            // Null is accepted here; ConvertToCoreModel then skips the view and leaves the core
            // object's own value in place.
            set
            {
                this.variablesView = value;
                OnPropertyChanged("VariablesView");
            }
        }

        [DataMember(Name = "DocumentDisplayText", Order = 7, IsRequired = false)]
        public string DocumentDisplayText
        {
            get
            {
                return this.documentDisplayText;
            }
            set
            {
                this.documentDisplayText = value;
                OnPropertyChanged("DocumentDisplayText");
            }
        }

        [DataMember(Name = "FolderDisplayText", Order = 8, IsRequired = false)]
        public string FolderDisplayText
        {
            get
            {
                return this.folderDisplayText;
            }
            set
            {
                this.folderDisplayText = value;
                OnPropertyChanged("FolderDisplayText");
            }
        }

        [DataMember(Name = "ActivityDisplayText", Order = 9, IsRequired = false)]
        public string ActivityDisplayText
        {
            get
            {
                return this.activityDisplayText;
            }
            set
            {
                this.activityDisplayText = value;
                OnPropertyChanged("ActivityDisplayText");
            }
        }

        [DataMember(Name = "RejectionReasons", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Lookups.LookupIdentity RejectionReasons
        {
            get
            {
                return this.rejectionReasons;
            }
            set
            {
                // Compares by reference, so assigning the same instance raises nothing, while a
                // different but equal instance still notifies. Changes made inside the existing
                // object, as ConvertFromCoreModel makes them, raise no RejectionReasons
                // notification from this setter.
                if (!ReferenceEquals(this.rejectionReasons, value))
                {
                    this.rejectionReasons = value;
                    OnPropertyChanged("RejectionReasons");
                }
            }
        }

        [DataMember(Name = "PreserveDocumentTypeForSplitDocuments", Order = 11, IsRequired = false)]
        public bool PreserveDocumentTypeForSplitDocuments
        {
            get
            {
                return this.preserveDocumentTypeForSplitDocuments;
            }
            set
            {
                this.preserveDocumentTypeForSplitDocuments = value;
                OnPropertyChanged("PreserveDocumentTypeForSplitDocuments");
            }
        }

        [DataMember(Name = "ThumbnailPanelDisplayMode", Order = 12, IsRequired = false)]
        public short ThumbnailPanelDisplayMode
        {
            get
            {
                return this.thumbnailPanelDisplayMode;
            }
            set
            {
                this.thumbnailPanelDisplayMode = value;
                OnPropertyChanged("ThumbnailPanelDisplayMode");
            }
        }

        [DataMember(Name = "DisableMergeDocumentConfirmation", Order = 13, IsRequired = false)]
        public bool DisableMergeDocumentConfirmation
        {
            get
            {
                return this.disableMergeDocumentConfirmation;
            }
            set
            {
                this.disableMergeDocumentConfirmation = value;
                OnPropertyChanged("DisableMergeDocumentConfirmation");
            }
        }

        [DataMember(Name = "DisableSplitDocumentConfirmation", Order = 14, IsRequired = false)]
        public bool DisableSplitDocumentConfirmation
        {
            get
            {
                return this.disableSplitDocumentConfirmation;
            }
            set
            {
                this.disableSplitDocumentConfirmation = value;
                OnPropertyChanged("DisableSplitDocumentConfirmation");
            }
        }

        [DataMember(Name = "AutoCompleteMatchType", Order = 15, IsRequired = false)]
        public short AutoCompleteMatchType
        {
            get
            {
                return this.autoCompleteMatchType;
            }
            set
            {
                // Unlike most other setters, this one raises PropertyChanged only when the value
                // actually changes.
                if (this.autoCompleteMatchType != value)
                {
                    this.autoCompleteMatchType = value;
                    OnPropertyChanged("AutoCompleteMatchType");
                }
            }
        }

        #endregion

        #region ICoreModelConvertible<FormControl> Members
        /// <summary>
        /// Starts from a new core control built with this object's converted FormIdentity, so a
        /// null FormIdentity throws before any setting is copied.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.CaptureControls.CreateNewActivityScanCaptureControl data = new DalsaTix.Core.Model.Forms.Controls.CaptureControls.CreateNewActivityScanCaptureControl(this.FormIdentity.ConvertToCoreModel());

            // The base overload copies the shared capture-control settings onto data. The cast
            // back succeeds only if that call returns a core object of this same type; otherwise
            // an InvalidCastException ends the conversion.
            data = (DalsaTix.Core.Model.Forms.Controls.CaptureControls.CreateNewActivityScanCaptureControl)base.ConvertToCoreModel((DalsaTix.Core.Model.Forms.Controls.CaptureControls.CaptureFormControl)data);

            data.DisableAutomaticFieldNavigation = this.DisableAutomaticFieldNavigation;
            data.CompleteAndTakeNext = this.CompleteAndTakeNext;
            data.EnableDocumentFields = this.EnableDocumentFields;
            data.EnableFolderFields = this.EnableFolderFields;
            // A null view is skipped rather than converted, leaving whatever VariablesView the
            // core constructor set.
            if (null != this.VariablesView)
            {
                data.VariablesView = (DalsaTix.Core.Model.Forms.CaptureVariablesView)this.VariablesView.ConvertToCoreModel();
            }
            data.DocumentDisplayText = this.DocumentDisplayText;
            data.FolderDisplayText = this.FolderDisplayText;
            data.ActivityDisplayText = this.ActivityDisplayText;
            data.PreserveDocumentTypeForSplitDocuments = this.PreserveDocumentTypeForSplitDocuments;
            // Same treatment as the view: with no rejection-reason lookup here, the core object
            // keeps its own value.
            if (null != this.RejectionReasons)
            {
                data.RejectionReasons = (DalsaTix.Core.Model.Lookups.LookupIdentity)this.RejectionReasons.ConvertToCoreModel();
            }
            // A plain numeric cast: C# does not check that the short names a defined enumeration
            // member, so any number passes through unchanged, for example 7 becomes
            // (ThumbnailPanelDisplayMode)7.
            data.ThumbnailPanelDisplayMode = (DalsaTix.Core.Model.Enumerations.ThumbnailPanelDisplayMode)this.ThumbnailPanelDisplayMode;
            data.DisableMergeDocumentConfirmation = this.DisableMergeDocumentConfirmation;
            data.DisableSplitDocumentConfirmation = this.DisableSplitDocumentConfirmation;
            data.AutoCompleteMatchType = (DalsaTix.Core.Model.Enumerations.CaptureComboBoxAutoCompleteMatchType)this.AutoCompleteMatchType;

            return data;
        }

        /// <summary>
        /// Copies a core control's settings onto this object through the property setters, so most
        /// assignments below may also raise PropertyChanged.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The as cast yields null for any other control type, and the reads of data below then
            // throw a NullReferenceException, so callers must pass this same core control type.
            DalsaTix.Core.Model.Forms.Controls.CaptureControls.CreateNewActivityScanCaptureControl data = coreModelObject as DalsaTix.Core.Model.Forms.Controls.CaptureControls.CreateNewActivityScanCaptureControl;

            // Base settings are copied first, so the CompleteAndTakeNext setter below sees
            // whatever ShowCompleteActivity value that copy left. If that is false and the core
            // CompleteAndTakeNext is false, ShowCompleteActivity ends up true here.
            base.ConvertFromCoreModel(coreModelObject);
            this.DisableAutomaticFieldNavigation = data.DisableAutomaticFieldNavigation;
            this.CompleteAndTakeNext = data.CompleteAndTakeNext;
            this.EnableDocumentFields = data.EnableDocumentFields;
            this.EnableFolderFields = data.EnableFolderFields;
            // Fills the existing view in place instead of assigning a new one, so references held
            // elsewhere stay valid and no VariablesView notification is raised; this needs
            // this.VariablesView to be non-null, which both constructors ensure.
            if (null != data.VariablesView)
            {
                this.VariablesView.ConvertFromCoreModel(data.VariablesView);
            }
            this.DocumentDisplayText = data.DocumentDisplayText;
            this.FolderDisplayText = data.FolderDisplayText;
            this.ActivityDisplayText = data.ActivityDisplayText;
            this.PreserveDocumentTypeForSplitDocuments = data.PreserveDocumentTypeForSplitDocuments;
            // A null core lookup leaves the current RejectionReasons as it is rather than clearing
            // it; otherwise the existing object is updated in place, as with the view.
            if (null != data.RejectionReasons)
            {
                this.RejectionReasons.ConvertFromCoreModel(data.RejectionReasons);
            }
            // Reverses the cast in ConvertToCoreModel, so a number sent out there comes back as
            // the same short.
            this.ThumbnailPanelDisplayMode = (short)data.ThumbnailPanelDisplayMode;
            this.DisableSplitDocumentConfirmation = data.DisableSplitDocumentConfirmation;
            this.DisableMergeDocumentConfirmation = data.DisableMergeDocumentConfirmation;
            // Because of this setter's equality check, loading an unchanged match type raises no
            // notification, unlike most assignments above.
            this.AutoCompleteMatchType = (short)data.AutoCompleteMatchType;
        }
        #endregion

        #region Additional Overrides

        /// <summary>
        /// Base events are added first, then this control's event slots, each with an empty action
        /// collection ready to have actions attached.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            // Event types are fixed numbers and the set is not contiguous: 30 and 33 are not
            // created, and after 36 the values jump to 90, 100 to 102, 104 to 106 and 129. Adding
            // a slot therefore takes both a constructor line here and an Add call below.
            Agility.Sdk.Model.Forms.Events.FormEvent captureComplete = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 14 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureValidate = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 15 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureSubmitBatch = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 16 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureConfirmMerge = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 17 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureMergeClick = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 18 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureDeleteClick = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 19 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureSplitClick = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 20 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureInsertClick = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 21 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent22 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 22 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent23 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 23 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent24 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 24 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent25 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 25 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent26 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 26 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent27 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 27 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent28 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 28 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent29 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 29 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent31 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 31 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent32 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 32 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent34 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 34 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent35 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 35 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent36 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 36 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent90 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 90 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureApproveBatchClick = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 100 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureRejectBatchClick = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 101 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureSkipDocumentClick = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 102 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent104 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 104 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent105 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 105 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent106 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 106 };
            Agility.Sdk.Model.Forms.Events.FormEvent captureEvent129 = new Agility.Sdk.Model.Forms.Events.FormEvent() { Actions = new Agility.Sdk.Model.Forms.Events.FormActionSummaryCollection(), EventType = 129 };

            // The Add order, not the numeric order, sets each entry's position in
            // FormControlEvents: 100 to 102 follow right after 21, and 90 sits between 22 and 23.
            // Nothing here checks for entries already present, so each call appends all 29 slots
            // again.
            FormControlEvents.Add(captureComplete);
            FormControlEvents.Add(captureValidate);
            FormControlEvents.Add(captureSubmitBatch);
            FormControlEvents.Add(captureConfirmMerge);
            FormControlEvents.Add(captureMergeClick);
            FormControlEvents.Add(captureDeleteClick);
            FormControlEvents.Add(captureSplitClick);
            FormControlEvents.Add(captureInsertClick);
            FormControlEvents.Add(captureApproveBatchClick);
            FormControlEvents.Add(captureRejectBatchClick);
            FormControlEvents.Add(captureSkipDocumentClick);
            FormControlEvents.Add(captureEvent22);
            FormControlEvents.Add(captureEvent90);
            FormControlEvents.Add(captureEvent23);
            FormControlEvents.Add(captureEvent24);
            FormControlEvents.Add(captureEvent25);
            FormControlEvents.Add(captureEvent26);
            FormControlEvents.Add(captureEvent27);
            FormControlEvents.Add(captureEvent28);
            FormControlEvents.Add(captureEvent29);
            FormControlEvents.Add(captureEvent31);
            FormControlEvents.Add(captureEvent32);
            FormControlEvents.Add(captureEvent34);
            FormControlEvents.Add(captureEvent35);
            FormControlEvents.Add(captureEvent36);
            FormControlEvents.Add(captureEvent104);
            FormControlEvents.Add(captureEvent105);
            FormControlEvents.Add(captureEvent106);
            FormControlEvents.Add(captureEvent129);
        }

        #endregion
    }
}
