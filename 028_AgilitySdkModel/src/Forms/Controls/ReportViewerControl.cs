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
    public class ReportViewerControl : FormControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        public ReportViewerControl()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.ReportViewer;
        }

        public ReportViewerControl(Agility.Sdk.Model.Forms.FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.ReportViewer)
        {
        }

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
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.ReportViewerControl();
            base.ConvertToCoreModel(coreModelObject);
            coreModelObject.ReportId = this.ReportId;
            coreModelObject.ReportName = this.ReportName;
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
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreFormControl);
            base.ConvertFromCoreModel(coreFormControl);
            var coreModelObject = (DalsaTix.Core.Model.Forms.Controls.ReportViewerControl)coreFormControl;
            this.ReportId = coreModelObject.ReportId;
            this.ReportName = coreModelObject.ReportName;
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
        }
    }
}
