/*
 * Holds the settings of a verification capture control as a serializable data contract and maps
 * them to and from the matching core model control. The property setters raise property-changed
 * notifications through the base class, so bound views see edits. ConvertToCoreModel builds a new
 * core control from FormIdentity, lets the base conversion fill the inherited fields, and then
 * copies the verification-specific ones. ConvertFromCoreModel runs the reverse and fills the
 * nested RejectionReasons and VariablesView objects in place rather than replacing them.
 * CreateEvents appends the verification event types, each with an empty action list, after the
 * base defaults.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Lookups;
using CoreEntities = DalsaTix.Core.Model;
using CoreInterfaces = DalsaTix.Core.Model.Interfaces;

namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    #region Data Contract

    /// <summary>
    /// Defines the Verification control.
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    [DataContract(Name = "VerificationCaptureControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VerificationCaptureControl : CaptureFormControl, IExtensibleDataObject, ICoreModelConvertible<CoreEntities.Forms.Controls.FormControl>
    {
        private bool disableAutomaticFieldNavigation;
        /// <summary>
        /// Created by both constructors so that ConvertFromCoreModel can fill it in place instead
        /// of allocating a new lookup.
        /// </summary>
        private LookupIdentity rejectionReasons;
        /// <summary>
        /// Starts out null; ConvertFromCoreModel creates an empty view here when none exists yet.
        /// </summary>
        private CaptureVariablesView variablesView;
        private string documentDisplayText;
        private string folderDisplayText;
        private string activityDisplayText;
        /// <summary>
        /// Kept as a short for the data contract and cast to and from the core
        /// ThumbnailPanelDisplayMode enum during conversion, with no range check in either
        /// direction.
        /// </summary>
        private short thumbnailPanelDisplayMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="VerificationCaptureControl" /> class.
        /// </summary>
        public VerificationCaptureControl()
        {
            // An empty lookup is needed because ConvertFromCoreModel populates this instance
            // rather than replacing it.
            this.RejectionReasons = new LookupIdentity();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VerificationCaptureControl" /> class.
        /// </summary>
        /// <param name="formIdentity">The form instance identity.</param>
        public VerificationCaptureControl(FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.ControlType.Verification)
        {
            // Same empty lookup as the parameterless constructor; the base call also tags the
            // control with the Verification control type.
            this.RejectionReasons = new LookupIdentity();
        }

        /// <summary>
        /// Gets or sets a value indicating whether automatic field navigation is disabled.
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
                // The notification fires on every assignment, even when the value is unchanged.
                this.OnPropertyChanged(nameof(this.DisableAutomaticFieldNavigation));
            }
        }

        /// <summary>
        /// Gets or sets rejection reasons.
        /// </summary>
        [DataMember(Name = "RejectionReasons", Order = 4, IsRequired = false)]
        public LookupIdentity RejectionReasons
        {
            get
            {
                return this.rejectionReasons;
            }
            set
            {
                // Unlike the other setters, this one notifies only when the assigned value differs
                // from the current one.
                if (this.rejectionReasons != value)
                {
                    this.rejectionReasons = value;
                    this.OnPropertyChanged(nameof(this.RejectionReasons));
                }
            }
        }

        /// <summary>
        /// View for display variables in embedded verification document viewer.
        /// </summary>
        [DataMember(Name = "VariablesView", Order = 5, IsRequired = false)]
        public CaptureVariablesView VariablesView
        {
            get
            {
                return this.variablesView;
            }
            set
            {
                // Accepts null; ConvertToCoreModel then skips the view and leaves the core default
                // in place.
                this.variablesView = value;
                this.OnPropertyChanged(nameof(this.VariablesView));
            }
        }

        /// <summary>
        /// Text for display document in verification.
        /// </summary>
        [DataMember(Name = "DocumentDisplayText", Order = 6, IsRequired = false)]
        public string DocumentDisplayText
        {
            get
            {
                return this.documentDisplayText;
            }
            set
            {
                this.documentDisplayText = value;
                this.OnPropertyChanged(nameof(this.DocumentDisplayText));
            }
        }

        /// <summary>
        /// Text for display folder in verification.
        /// </summary>
        [DataMember(Name = "FolderDisplayText", Order = 7, IsRequired = false)]
        public string FolderDisplayText
        {
            get
            {
                return this.folderDisplayText;
            }
            set
            {
                this.folderDisplayText = value;
                this.OnPropertyChanged(nameof(this.FolderDisplayText));
            }
        }
        
        /// <summary>
        /// Text for display activity in verification.
        /// </summary>
        [DataMember(Name = "ActivityDisplayText", Order = 8, IsRequired = false)]
        public string ActivityDisplayText
        {
            get
            {
                return this.activityDisplayText;
            }
            set
            {
                this.activityDisplayText = value;
                this.OnPropertyChanged(nameof(this.ActivityDisplayText));
            }
        }

        /// <summary>
        /// Gets or sets image panel display mode.
        /// </summary>
        [DataMember(Name = "ThumbnailPanelDisplayMode", Order = 9, IsRequired = false)]
        public short ThumbnailPanelDisplayMode
        {
            get
            {
                return this.thumbnailPanelDisplayMode;
            }
            set
            {
                // Any short is stored here; it is validated only by whatever reads the core enum
                // after conversion.
                this.thumbnailPanelDisplayMode = value;
                this.OnPropertyChanged(nameof(this.ThumbnailPanelDisplayMode));
            }
        }

        #endregion

        #region CoreModelConversion

        /// <summary>
        /// Converts the object to its CoreModel equivalent.
        /// </summary>
        /// <returns>A core model equivalent if this object.</returns>
        public override CoreEntities.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The core control is built from the converted FormIdentity, so FormIdentity must be
            // set before conversion or this dereference throws.
            var result = new CoreEntities.Forms.Controls.CaptureControls.VerificationCaptureControl(this.FormIdentity.ConvertToCoreModel());

            // The base overload fills the inherited capture-control fields on the instance it is
            // given, and its result is cast back so the verification fields can be set on the same
            // object.
            result = (CoreEntities.Forms.Controls.CaptureControls.VerificationCaptureControl)base.ConvertToCoreModel(result);

            result.DisableAutomaticFieldNavigation = this.DisableAutomaticFieldNavigation;

            if (result.RejectionReasons != null)
            {
                result.RejectionReasons = this.RejectionReasons.ConvertToCoreModel();
            }

            // A null view is not copied, so the core object keeps whatever VariablesView its own
            // constructor gave it.
            if (this.VariablesView != null)
            {
                result.VariablesView = this.VariablesView.ConvertToCoreModel();
            }

            result.DocumentDisplayText = this.DocumentDisplayText;
            result.FolderDisplayText = this.FolderDisplayText;
            result.ActivityDisplayText = this.ActivityDisplayText;
            // A plain numeric cast: for example, a stored 2 becomes the enum member whose value is
            // 2, or an unnamed enum value if none has that number.
            result.ThumbnailPanelDisplayMode = (DalsaTix.Core.Model.Enumerations.ThumbnailPanelDisplayMode)this.ThumbnailPanelDisplayMode;
            return result;
        }

        /// <summary>
        /// Populates this SdkObject &amp; its entity properties from the equivalent core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(CoreEntities.Forms.Controls.FormControl coreModelObject)
        {
            // Validation comes first, so a null argument is rejected before the cast and before
            // any state on this object changes.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // The cast throws InvalidCastException for any other FormControl subtype, and it does
            // so before the base conversion has changed any inherited fields.
            var control = (CoreEntities.Forms.Controls.CaptureControls.VerificationCaptureControl)coreModelObject;

            // The inherited fields are filled before the verification-specific fields below.
            base.ConvertFromCoreModel(coreModelObject);

            this.DisableAutomaticFieldNavigation = control.DisableAutomaticFieldNavigation;

            // When the core lookup is null, the current RejectionReasons is left as it is instead
            // of being cleared.
            if (control.RejectionReasons != null)
            {
                // The existing lookup is filled in place, so RejectionReasons must be non-null at
                // this point; both constructors provide one.
                this.RejectionReasons.ConvertFromCoreModel(control.RejectionReasons);
            }

            // After this step VariablesView is never null, even when the core control carries no
            // view.
            if (this.VariablesView == null)
            {
                this.VariablesView = new CaptureVariablesView();
            }

            // When the core view is null, the view created above stays empty, or an earlier view
            // is kept unchanged.
            if (control.VariablesView != null)
            {
                this.VariablesView.ConvertFromCoreModel(control.VariablesView);
            }
            
            this.DocumentDisplayText = control.DocumentDisplayText;
            this.FolderDisplayText = control.FolderDisplayText;
            this.ActivityDisplayText = control.ActivityDisplayText;

            // The enum is narrowed back to short; this mirrors the cast in ConvertToCoreModel, so
            // a value makes the round trip intact.
            this.ThumbnailPanelDisplayMode = (short)control.ThumbnailPanelDisplayMode;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Add default form events.
        /// </summary>
        public override void CreateEvents()
        {
            // The base defaults are added first, so the verification events below follow them in
            // FormControlEvents.
            base.CreateEvents();

            // Every event gets its own fresh, empty action collection, so actions added later to
            // one event are not shared with another.
            var FormApproved = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.FormApproved,
            };

            var FormRejected = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.FormRejected,
            };

            var DocumentSkip = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DocumentSkip,
            };

            var DocumentBackEndError = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DocumentVerificationBackEndError,
            };

            var DocumentReuploadImageConvertMultiplePages = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DocumentReuploadImageConvertMultiplePages,
            };

            var DocumentReuploadImageConvertSinglePage = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DocumentReuploadImageConvertSinglePage,
            };

            var DocumentUploadImageMergePages = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DocumentUploadImageMergePages,
            };

            var DocumentNavigateFirstPage = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DocumentNavigateFirstPage,
            };

            var DocumentNavigateLastPage = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DocumentNavigateLastPage,
            };

            var DocumentNavigateNextPage = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DocumentNavigateNextPage,
            };

            var DocumentNavigatePreviousPage = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DocumentNavigatePreviousPage,
            };

            // Eleven events are appended in this fixed order, and nothing here checks for existing
            // events of the same type, so a second call to CreateEvents adds them again.
            this.FormControlEvents.Add(FormApproved);
            this.FormControlEvents.Add(FormRejected);
            this.FormControlEvents.Add(DocumentSkip);
            this.FormControlEvents.Add(DocumentBackEndError);
            this.FormControlEvents.Add(DocumentReuploadImageConvertMultiplePages);
            this.FormControlEvents.Add(DocumentReuploadImageConvertSinglePage);
            this.FormControlEvents.Add(DocumentUploadImageMergePages);
            this.FormControlEvents.Add(DocumentNavigateFirstPage);
            this.FormControlEvents.Add(DocumentNavigateLastPage);
            this.FormControlEvents.Add(DocumentNavigateNextPage);
            this.FormControlEvents.Add(DocumentNavigatePreviousPage);
        }

        #endregion
    }
}
