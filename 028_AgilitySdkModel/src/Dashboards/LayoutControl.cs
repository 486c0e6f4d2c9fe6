using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Dashboards;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// SDK LayoutControl class
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutControl : IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.LayoutControl>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutControl" /> class.
        /// </summary>
        public LayoutControl()
        {
            // The rect starts at all zeros and the control gets a newly generated Id, which
            // conversion from the core model replaces.
            this.LayoutRect = new LayoutRect();
            this.DashboardControlId = GuidGenerator.GenerateGuid();
        }

        /// <summary>
        /// Gets or sets the layout rect.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false)]
        public LayoutRect LayoutRect { get; set; }

        /// <summary>
        /// Gets or sets the dashboard control Id.
        /// </summary>
        [DataMember(Order = 2, IsRequired = false)]
        public string DashboardControlId { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.LayoutControl> Members

        /// <summary>
        /// Gets or sets the extension data obj.
        /// </summary>
        /// <value>
        /// The extension data obj.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// This method converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Dashboards.LayoutControl ConvertToCoreModel()
        {
            var control = new DalsaTix.Core.Model.Dashboards.LayoutControl()
            {
                LayoutRect = this.LayoutRect != null ? this.LayoutRect.ConvertToCoreModel() : null, DashboardControlId = this.DashboardControlId
            };
            return control;
        }

        /// <summary>
        /// This method converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.LayoutControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DashboardControlId = coreModelObject.DashboardControlId;
            // When the source has no rect, the current rect is kept rather than cleared.
            if (coreModelObject.LayoutRect != null)
            {
                this.LayoutRect.ConvertFromCoreModel(coreModelObject.LayoutRect);
            }
        }

        #endregion


    }
}
