namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.ReportViewerControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ReportViewerControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportViewerControl : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.ReportViewerControl>
    {
        /// <summary>
        /// Gets or sets the report id.
        /// </summary>
        [DataMember(Name = "ReportId", Order = 1, IsRequired = false)]
        public string ReportId { get; set; }

        /// <summary>
        /// Gets or sets the report name.
        /// </summary>
        [DataMember(Name = "ReportName", Order = 2, IsRequired = false)]
        public string ReportName { get; set; }

        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        [DataMember(Name = "Visible", Order = 3, IsRequired = false)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the show tool bar.
        /// </summary>
        [DataMember(Name = "ShowToolBar", Order = 4, IsRequired = false)]
        public bool ShowToolBar { get; set; }

        /// <summary>
        /// Gets or sets the show selection criteria.
        /// </summary>
        [DataMember(Name = "ShowSelectionCriteria", Order = 5, IsRequired = false)]
        public bool ShowSelectionCriteria { get; set; }

        /// <summary>
        /// Gets or sets the view target.
        /// </summary>
        [DataMember(Name = "ViewTarget", Order = 6, IsRequired = false)]
        public bool ViewTarget { get; set; }

        /// <summary>
        /// Gets or sets the target display type.
        /// </summary>
        [DataMember(Name = "TargetDisplayType", Order = 7, IsRequired = false)]
        public Int16 TargetDisplayType { get; set; }

        /// <summary>
        /// Gets or sets the refresh interval.
        /// </summary>
        [DataMember(Name = "RefreshInterval", Order = 8, IsRequired = false)]
        public int RefreshInterval { get; set; }

        /// <summary>
        /// Gets or sets the back color.
        /// </summary>
        [DataMember(Name = "BackColor", Order = 9, IsRequired = false)]
        public string BackColor { get; set; }

        /// <summary>
        /// Gets or sets the fore color.
        /// </summary>
        [DataMember(Name = "ForeColor", Order = 10, IsRequired = false)]
        public string ForeColor { get; set; }

        /// <summary>
        /// Gets or sets the header back color.
        /// </summary>
        [DataMember(Name = "HeaderBackColor", Order = 11, IsRequired = false)]
        public string HeaderBackColor { get; set; }

        /// <summary>
        /// Gets or sets the header fore color.
        /// </summary>
        [DataMember(Name = "HeaderForeColor", Order = 12, IsRequired = false)]
        public string HeaderForeColor { get; set; }

        /// <summary>
        /// Gets or sets the alternate row color.
        /// </summary>
        [DataMember(Name = "AlternateRowColor", Order = 13, IsRequired = false)]
        public string AlternateRowColor { get; set; }

        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 14, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem SessionId { get; set; }

        /// <summary>
        /// Gets or sets the targets.
        /// </summary>
        [DataMember(Name = "Targets", Order = 15, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentityCollection Targets { get; set; }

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
        /// Gets or sets the enabled.
        /// </summary>
        [DataMember(Name = "Enabled", Order = 23, IsRequired = false)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the tab index.
        /// </summary>
        [DataMember(Name = "TabIndex", Order = 24, IsRequired = false)]
        public short TabIndex { get; set; }

        /// <summary>
        /// Gets or sets the style source.
        /// </summary>
        [DataMember(Name = "StyleSource", Order = 25, IsRequired = false)]
        public Int16 StyleSource { get; set; }

        /// <summary>
        /// Gets or sets the is auto generated.
        /// </summary>
        [DataMember(Name = "IsAutoGenerated", Order = 26, IsRequired = false)]
        public bool IsAutoGenerated { get; set; }

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        [DataMember(Name = "Style", Order = 27, IsRequired = false)]
        public string Style { get; set; }

        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        [DataMember(Name = "Margin", Order = 28, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Margin Margin { get; set; }

        /// <summary>
        /// Gets or sets the display index.
        /// </summary>
        [DataMember(Name = "DisplayIndex", Order = 29, IsRequired = false)]
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        [DataMember(Name = "ToolTip", Order = 30, IsRequired = false)]
        public string ToolTip { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [DataMember(Name = "State", Order = 31, IsRequired = false)]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the security token.
        /// </summary>
        [DataMember(Name = "SecurityToken", Order = 32, IsRequired = false)]
        public string SecurityToken { get; set; }

        /// <summary>
        /// Gets or sets the expand to fit.
        /// </summary>
        [DataMember(Name = "ExpandToFit", Order = 33, IsRequired = false)]
        public bool ExpandToFit { get; set; }

        /// <summary>
        /// Gets or sets the min width.
        /// </summary>
        [DataMember(Name = "MinWidth", Order = 34, IsRequired = false)]
        public double MinWidth { get; set; }

        /// <summary>
        /// Gets or sets the control layout.
        /// </summary>
        [DataMember(Name = "ControlLayout", Order = 35, IsRequired = false)]
        public double ControlLayout { get; set; }

        /// <summary>
        /// Gets or sets the form control events.
        /// </summary>
        [DataMember(Name = "FormControlEvents", Order = 36, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FormEventCollection FormControlEvents { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.ReportViewerControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.ReportViewerControl();
            coreModelObject.ReportId = this.ReportId;
            coreModelObject.ReportName = this.ReportName;
            coreModelObject.Visible = this.Visible;
            coreModelObject.ShowToolBar = this.ShowToolBar;
            coreModelObject.ShowSelectionCriteria = this.ShowSelectionCriteria;
            coreModelObject.ViewTarget = this.ViewTarget;
            coreModelObject.TargetDisplayType = (DalsaTix.Core.Model.Enumerations.TargetDisplayType)this.TargetDisplayType;
            coreModelObject.RefreshInterval = this.RefreshInterval;
            coreModelObject.BackColor = this.BackColor;
            coreModelObject.ForeColor = this.ForeColor;
            coreModelObject.HeaderBackColor = this.HeaderBackColor;
            coreModelObject.HeaderForeColor = this.HeaderForeColor;
            coreModelObject.AlternateRowColor = this.AlternateRowColor;
            if (this.SessionId != null)
            {
                coreModelObject.SessionId = this.SessionId.ConvertToCoreModel();
            }
            if (this.Targets != null)
            {
                coreModelObject.Targets = new DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentityCollection();
                this.Targets.ConvertCollectionToCoreModel(coreModelObject.Targets);
            }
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
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.ReportViewerControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ReportId = coreModelObject.ReportId;
            this.ReportName = coreModelObject.ReportName;
            this.Visible = coreModelObject.Visible;
            this.ShowToolBar = coreModelObject.ShowToolBar;
            this.ShowSelectionCriteria = coreModelObject.ShowSelectionCriteria;
            this.ViewTarget = coreModelObject.ViewTarget;
            this.TargetDisplayType = (Int16)coreModelObject.TargetDisplayType;
            this.RefreshInterval = coreModelObject.RefreshInterval;
            this.BackColor = coreModelObject.BackColor;
            this.ForeColor = coreModelObject.ForeColor;
            this.HeaderBackColor = coreModelObject.HeaderBackColor;
            this.HeaderForeColor = coreModelObject.HeaderForeColor;
            this.AlternateRowColor = coreModelObject.AlternateRowColor;
            if (coreModelObject.SessionId != null)
            {
                this.SessionId = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.SessionId.ConvertFromCoreModel(coreModelObject.SessionId);
            }
            if (coreModelObject.Targets != null)
            {
                this.Targets = new Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentityCollection();
                this.Targets.ConvertFromCoreModel(coreModelObject.Targets);
            }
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
