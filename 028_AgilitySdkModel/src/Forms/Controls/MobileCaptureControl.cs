/*
 * Carries a mobile capture form control across the SDK data contract and maps it to and from the
 * server's core MobileCaptureControl. Both constructors stamp ControlType with the mobile capture
 * code, which matches the core class that ConvertToCoreModel creates. ConvertToCoreModel builds a
 * new core object and lets the FormControl base fill it. It then copies strings, flags and shorts
 * directly and converts each nested identity or MappedItem only when it is not null.
 * ConvertFromCoreModel runs the same steps the other way on an existing instance, casting the
 * base-typed argument to the core MobileCaptureControl after the base has read it.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.MobileCaptureControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "MobileCaptureControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MobileCaptureControl : FormControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Parameterless constructor for objects built in code; DataContractSerializer does not run
        /// constructors when it rebuilds an instance, so the ControlType set here does not apply to
        /// deserialized objects.
        /// </summary>
        public MobileCaptureControl()
        {
            // The enum value is stored as a short, the same code the form-identity constructor
            // passes to the base, so a control made either way reports the same type.
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.MobileCaptureControl;
        }

        /// <summary>
        /// Ties the control to a form and hands the base the mobile capture type code in one step.
        /// </summary>
        public MobileCaptureControl(Agility.Sdk.Model.Forms.FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.MobileCaptureControl)
        {
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [DataMember(Name = "Text", Order = 1, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the folder type.
        /// </summary>
        [DataMember(Name = "FolderType", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FolderTypeIdentity FolderType { get; set; }

        /// <summary>
        /// Gets or sets the document type.
        /// </summary>
        [DataMember(Name = "DocumentType", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeIdentity DocumentType { get; set; }

        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem FolderId { get; set; }

        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem SessionId { get; set; }

        /// <summary>
        /// Gets or sets the scan vrs profile identity.
        /// </summary>
        [DataMember(Name = "ScanVrsProfileIdentity", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity ScanVrsProfileIdentity { get; set; }

        /// <summary>
        /// Gets or sets the preview enabled.
        /// </summary>
        [DataMember(Name = "PreviewEnabled", Order = 8, IsRequired = false)]
        public bool PreviewEnabled { get; set; }

        /// <summary>
        /// Gets or sets the stability delay threshold.
        /// </summary>
        [DataMember(Name = "StabilityDelayThreshold", Order = 9, IsRequired = false)]
        public short StabilityDelayThreshold { get; set; }

        /// <summary>
        /// Gets or sets the stability indicator enabled.
        /// </summary>
        [DataMember(Name = "StabilityIndicatorEnabled", Order = 10, IsRequired = false)]
        public bool StabilityIndicatorEnabled { get; set; }

        /// <summary>
        /// Gets or sets the accept button.
        /// </summary>
        [DataMember(Name = "AcceptButton", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem AcceptButton { get; set; }

        /// <summary>
        /// Gets or sets the retake button.
        /// </summary>
        [DataMember(Name = "RetakeButton", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem RetakeButton { get; set; }

        /// <summary>
        /// Gets or sets the done button.
        /// </summary>
        [DataMember(Name = "DoneButton", Order = 13, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem DoneButton { get; set; }

        /// <summary>
        /// Gets or sets the page detection enabled.
        /// </summary>
        [DataMember(Name = "PageDetectionEnabled", Order = 14, IsRequired = false)]
        public bool PageDetectionEnabled { get; set; }

        /// <summary>
        /// Gets or sets the axis threshold.
        /// </summary>
        [DataMember(Name = "AxisThreshold", Order = 15, IsRequired = false)]
        public short AxisThreshold { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The core object is always the concrete MobileCaptureControl, though the method's
            // return type is the base FormControl; callers needing the mobile capture members must
            // cast the result.
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileCaptureControl();
            // The base FormControl fills its own members on this same object before the members of
            // this class are copied onto it.
            base.ConvertToCoreModel(coreModelObject);
            coreModelObject.Text = this.Text;
            // Nested members are converted only when set: a null FolderType here leaves the core
            // FolderType unassigned rather than holding a converted empty identity.
            if (this.FolderType != null)
            {
                coreModelObject.FolderType = this.FolderType.ConvertToCoreModel();
            }
            if (this.DocumentType != null)
            {
                coreModelObject.DocumentType = this.DocumentType.ConvertToCoreModel();
            }
            // DocumentId, FolderId and SessionId are each a MappedItem, whose conversion copies
            // Name and casts its Int16 Source to ParameterSource.
            if (this.DocumentId != null)
            {
                coreModelObject.DocumentId = this.DocumentId.ConvertToCoreModel();
            }
            if (this.FolderId != null)
            {
                coreModelObject.FolderId = this.FolderId.ConvertToCoreModel();
            }
            if (this.SessionId != null)
            {
                coreModelObject.SessionId = this.SessionId.ConvertToCoreModel();
            }
            if (this.ScanVrsProfileIdentity != null)
            {
                coreModelObject.ScanVrsProfileIdentity = this.ScanVrsProfileIdentity.ConvertToCoreModel();
            }
            // Value-typed settings are assigned as they are, and the short thresholds get no range
            // check or scaling, so 0 or a negative value passes through unchanged.
            coreModelObject.PreviewEnabled = this.PreviewEnabled;
            coreModelObject.StabilityDelayThreshold = this.StabilityDelayThreshold;
            coreModelObject.StabilityIndicatorEnabled = this.StabilityIndicatorEnabled;
            // The three button mappings follow the same null rule as the identities above; each is
            // converted separately, so setting AcceptButton alone leaves RetakeButton and
            // DoneButton unassigned on the core side.
            if (this.AcceptButton != null)
            {
                coreModelObject.AcceptButton = this.AcceptButton.ConvertToCoreModel();
            }
            if (this.RetakeButton != null)
            {
                coreModelObject.RetakeButton = this.RetakeButton.ConvertToCoreModel();
            }
            if (this.DoneButton != null)
            {
                coreModelObject.DoneButton = this.DoneButton.ConvertToCoreModel();
            }
            coreModelObject.PageDetectionEnabled = this.PageDetectionEnabled;
            coreModelObject.AxisThreshold = this.AxisThreshold;
            // The returned object carries both the base members and every non-null member of this
            // class.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            // The argument goes to ArgumentValidator.ValidateForNotNull before the base conversion
            // or the cast below reads it.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreFormControl);
            // The base reads its members from the argument while it is still typed as FormControl,
            // before the cast.
            base.ConvertFromCoreModel(coreFormControl);
            // A direct cast rather than as: an argument that is a FormControl of another kind
            // throws InvalidCastException here, after the base members have already been copied
            // into this object.
            var coreModelObject = (DalsaTix.Core.Model.Forms.Controls.MobileCaptureControl)coreFormControl;
            this.Text = coreModelObject.Text;
            // Each nested member is rebuilt as a new SDK object only when the core member is not
            // null; when it is null this property is not touched, so on a reused instance it keeps
            // its earlier value.
            if (coreModelObject.FolderType != null)
            {
                this.FolderType = new Agility.Sdk.Model.Capture.FolderTypeIdentity();
                this.FolderType.ConvertFromCoreModel(coreModelObject.FolderType);
            }
            if (coreModelObject.DocumentType != null)
            {
                this.DocumentType = new Agility.Sdk.Model.Capture.DocumentTypeIdentity();
                this.DocumentType.ConvertFromCoreModel(coreModelObject.DocumentType);
            }
            if (coreModelObject.DocumentId != null)
            {
                this.DocumentId = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.DocumentId.ConvertFromCoreModel(coreModelObject.DocumentId);
            }
            if (coreModelObject.FolderId != null)
            {
                this.FolderId = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.FolderId.ConvertFromCoreModel(coreModelObject.FolderId);
            }
            if (coreModelObject.SessionId != null)
            {
                this.SessionId = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.SessionId.ConvertFromCoreModel(coreModelObject.SessionId);
            }
            if (coreModelObject.ScanVrsProfileIdentity != null)
            {
                this.ScanVrsProfileIdentity = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity();
                this.ScanVrsProfileIdentity.ConvertFromCoreModel(coreModelObject.ScanVrsProfileIdentity);
            }
            // Flags and short thresholds are copied back directly, in the same order
            // ConvertToCoreModel writes them.
            this.PreviewEnabled = coreModelObject.PreviewEnabled;
            this.StabilityDelayThreshold = coreModelObject.StabilityDelayThreshold;
            this.StabilityIndicatorEnabled = coreModelObject.StabilityIndicatorEnabled;
            // Each button mapping is rebuilt through MappedItem.ConvertFromCoreModel, which passes
            // its argument to the same null validator and then copies Name and Source.
            if (coreModelObject.AcceptButton != null)
            {
                this.AcceptButton = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.AcceptButton.ConvertFromCoreModel(coreModelObject.AcceptButton);
            }
            if (coreModelObject.RetakeButton != null)
            {
                this.RetakeButton = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.RetakeButton.ConvertFromCoreModel(coreModelObject.RetakeButton);
            }
            if (coreModelObject.DoneButton != null)
            {
                this.DoneButton = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.DoneButton.ConvertFromCoreModel(coreModelObject.DoneButton);
            }
            this.PageDetectionEnabled = coreModelObject.PageDetectionEnabled;
            this.AxisThreshold = coreModelObject.AxisThreshold;
        }
    }
}
