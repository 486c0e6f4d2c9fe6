namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.DashboardControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DashboardControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardControl : FormControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        public DashboardControl()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.Dashboard;
        }

        public DashboardControl(Agility.Sdk.Model.Forms.FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.Dashboard)
        {
        }

        /// <summary>
        /// Gets or sets the dashboard identity.
        /// </summary>
        [DataMember(Name = "DashboardIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Dashboards.DashboardIdentity DashboardIdentity { get; set; }

        /// <summary>
        /// Gets or sets the dashboard name.
        /// </summary>
        [DataMember(Name = "DashboardName", Order = 2, IsRequired = false)]
        public string DashboardName { get; set; }

        /// <summary>
        /// Gets or sets the refresh interval.
        /// </summary>
        [DataMember(Name = "RefreshInterval", Order = 4, IsRequired = false)]
        public int RefreshInterval { get; set; }

        /// <summary>
        /// Gets or sets the back color.
        /// </summary>
        [DataMember(Name = "BackColor", Order = 5, IsRequired = false)]
        public string BackColor { get; set; }

        /// <summary>
        /// Gets or sets the fore colour.
        /// </summary>
        [DataMember(Name = "ForeColour", Order = 6, IsRequired = false)]
        public string ForeColour { get; set; }

        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 7, IsRequired = false)]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the display title.
        /// </summary>
        [DataMember(Name = "DisplayTitle", Order = 8, IsRequired = false)]
        public bool DisplayTitle { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.DashboardControl();
            base.ConvertToCoreModel(coreModelObject);
            if (this.DashboardIdentity != null)
            {
                coreModelObject.DashboardIdentity = this.DashboardIdentity.ConvertToCoreModel();
            }
            coreModelObject.DashboardName = this.DashboardName;
            coreModelObject.RefreshInterval = this.RefreshInterval;
            coreModelObject.BackColor = this.BackColor;
            coreModelObject.ForeColour = this.ForeColour;
            coreModelObject.SessionId = this.SessionId;
            coreModelObject.DisplayTitle = this.DisplayTitle;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreFormControl);
            base.ConvertFromCoreModel(coreFormControl);
            var coreModelObject = (DalsaTix.Core.Model.Forms.Controls.DashboardControl)coreFormControl;
            if (coreModelObject.DashboardIdentity != null)
            {
                this.DashboardIdentity = new Agility.Sdk.Model.Dashboards.DashboardIdentity();
                this.DashboardIdentity.ConvertFromCoreModel(coreModelObject.DashboardIdentity);
            }
            this.DashboardName = coreModelObject.DashboardName;
            this.RefreshInterval = coreModelObject.RefreshInterval;
            this.BackColor = coreModelObject.BackColor;
            this.ForeColour = coreModelObject.ForeColour;
            this.SessionId = coreModelObject.SessionId;
            this.DisplayTitle = coreModelObject.DisplayTitle;
        }
    }
}
