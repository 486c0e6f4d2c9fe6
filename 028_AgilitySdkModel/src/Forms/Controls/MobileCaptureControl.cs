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
    public class MobileCaptureControl : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.MobileCaptureControl>
    {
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
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 16, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 17, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the control type.
        /// </summary>
        [DataMember(Name = "ControlType", Order = 18, IsRequired = false)]
        public Int16 ControlType { get; set; }

        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 19, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 20, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 21, IsRequired = false)]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the percentage width.
        /// </summary>
        [DataMember(Name = "PercentageWidth", Order = 22, IsRequired = false)]
        public double PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        [DataMember(Name = "Visible", Order = 23, IsRequired = false)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the enabled.
        /// </summary>
        [DataMember(Name = "Enabled", Order = 24, IsRequired = false)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the tab index.
        /// </summary>
        [DataMember(Name = "TabIndex", Order = 25, IsRequired = false)]
        public short TabIndex { get; set; }

        /// <summary>
        /// Gets or sets the style source.
        /// </summary>
        [DataMember(Name = "StyleSource", Order = 26, IsRequired = false)]
        public Int16 StyleSource { get; set; }

        /// <summary>
        /// Gets or sets the is auto generated.
        /// </summary>
        [DataMember(Name = "IsAutoGenerated", Order = 27, IsRequired = false)]
        public bool IsAutoGenerated { get; set; }

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        [DataMember(Name = "Style", Order = 28, IsRequired = false)]
        public string Style { get; set; }

        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        [DataMember(Name = "Margin", Order = 29, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Margin Margin { get; set; }

        /// <summary>
        /// Gets or sets the display index.
        /// </summary>
        [DataMember(Name = "DisplayIndex", Order = 30, IsRequired = false)]
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        [DataMember(Name = "ToolTip", Order = 31, IsRequired = false)]
        public string ToolTip { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [DataMember(Name = "State", Order = 32, IsRequired = false)]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the security token.
        /// </summary>
        [DataMember(Name = "SecurityToken", Order = 33, IsRequired = false)]
        public string SecurityToken { get; set; }

        /// <summary>
        /// Gets or sets the expand to fit.
        /// </summary>
        [DataMember(Name = "ExpandToFit", Order = 34, IsRequired = false)]
        public bool ExpandToFit { get; set; }

        /// <summary>
        /// Gets or sets the min width.
        /// </summary>
        [DataMember(Name = "MinWidth", Order = 35, IsRequired = false)]
        public double MinWidth { get; set; }

        /// <summary>
        /// Gets or sets the control layout.
        /// </summary>
        [DataMember(Name = "ControlLayout", Order = 36, IsRequired = false)]
        public double ControlLayout { get; set; }

        /// <summary>
        /// Gets or sets the form control events.
        /// </summary>
        [DataMember(Name = "FormControlEvents", Order = 37, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormEventCollection FormControlEvents { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.MobileCaptureControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileCaptureControl();
            coreModelObject.Text = this.Text;
            if (this.FolderType != null)
            {
                coreModelObject.FolderType = this.FolderType.ConvertToCoreModel();
            }
            if (this.DocumentType != null)
            {
                coreModelObject.DocumentType = this.DocumentType.ConvertToCoreModel();
            }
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
            coreModelObject.PreviewEnabled = this.PreviewEnabled;
            coreModelObject.StabilityDelayThreshold = this.StabilityDelayThreshold;
            coreModelObject.StabilityIndicatorEnabled = this.StabilityIndicatorEnabled;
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
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)this.ControlType;
            if (this.FormIdentity != null)
            {
                coreModelObject.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }
            coreModelObject.Width = this.Width;
            coreModelObject.Height = this.Height;
            coreModelObject.PercentageWidth = this.PercentageWidth;
            coreModelObject.Visible = this.Visible;
            coreModelObject.Enabled = this.Enabled;
            coreModelObject.TabIndex = this.TabIndex;
            coreModelObject.StyleSource = (DalsaTix.Core.Model.Enumerations.StyleSource)this.StyleSource;
            coreModelObject.IsAutoGenerated = this.IsAutoGenerated;
            coreModelObject.Style = this.Style;
            if (this.Margin != null)
            {
                coreModelObject.Margin = this.Margin.ConvertToCoreModel();
            }
            coreModelObject.DisplayIndex = this.DisplayIndex;
            coreModelObject.ToolTip = this.ToolTip;
            coreModelObject.State = this.State;
            coreModelObject.SecurityToken = this.SecurityToken;
            coreModelObject.ExpandToFit = this.ExpandToFit;
            coreModelObject.MinWidth = this.MinWidth;
            coreModelObject.ControlLayout = this.ControlLayout;
            if (this.FormControlEvents != null)
            {
                coreModelObject.FormControlEvents = new DalsaTix.Core.Model.Forms.Events.FormEventCollection();
                this.FormControlEvents.ConvertCollectionToCoreModel(coreModelObject.FormControlEvents);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.MobileCaptureControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Text = coreModelObject.Text;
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
            this.PreviewEnabled = coreModelObject.PreviewEnabled;
            this.StabilityDelayThreshold = coreModelObject.StabilityDelayThreshold;
            this.StabilityIndicatorEnabled = coreModelObject.StabilityIndicatorEnabled;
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
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.ControlType = (Int16)coreModelObject.ControlType;
            if (coreModelObject.FormIdentity != null)
            {
                this.FormIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }
            this.Width = coreModelObject.Width;
            this.Height = coreModelObject.Height;
            this.PercentageWidth = coreModelObject.PercentageWidth;
            this.Visible = coreModelObject.Visible;
            this.Enabled = coreModelObject.Enabled;
            this.TabIndex = coreModelObject.TabIndex;
            this.StyleSource = (Int16)coreModelObject.StyleSource;
            this.IsAutoGenerated = coreModelObject.IsAutoGenerated;
            this.Style = coreModelObject.Style;
            if (coreModelObject.Margin != null)
            {
                this.Margin = new Agility.Sdk.Model.Forms.Margin();
                this.Margin.ConvertFromCoreModel(coreModelObject.Margin);
            }
            this.DisplayIndex = coreModelObject.DisplayIndex;
            this.ToolTip = coreModelObject.ToolTip;
            this.State = coreModelObject.State;
            this.SecurityToken = coreModelObject.SecurityToken;
            this.ExpandToFit = coreModelObject.ExpandToFit;
            this.MinWidth = coreModelObject.MinWidth;
            this.ControlLayout = coreModelObject.ControlLayout;
            if (coreModelObject.FormControlEvents != null)
            {
                this.FormControlEvents = new Agility.Sdk.Model.Forms.Events.FormEventCollection();
                this.FormControlEvents.ConvertFromCoreModel(coreModelObject.FormControlEvents);
            }
        }
    }
}
