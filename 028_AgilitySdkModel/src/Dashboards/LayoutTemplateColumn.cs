using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// LayouTemplate Column.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutTemplateColumn : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.LayoutTemplateColumn>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutTemplateColumn" /> class.
        /// </summary>
        public LayoutTemplateColumn()
        {

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutTemplateColumn" /> class.
        /// </summary>
        /// <param name="widthPercent">The width percent.</param>
        public LayoutTemplateColumn(double widthPercent)
        {
            WidthPercent = widthPercent;
        }

        /// <summary>
        /// Gets or sets the width percent.
        /// </summary>
        /// <value>
        /// The width percent.
        /// </value>
        [DataMember(Order = 1, IsRequired = false)]
        public double WidthPercent { get; set; }

        /// <summary>
        /// Gets or sets the column template layout.
        /// </summary>
        /// <value>
        /// The column template layout.
        /// </value>
        [DataMember(Order = 2, IsRequired = false)]
        public LayoutTemplate ColumnTemplateLayout { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.LayoutTemplateColumn> Members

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

        #endregion

        /// <summary>
        /// This method converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Dashboards.LayoutTemplateColumn ConvertToCoreModel()
        {
            // A null nested template stays null in the core model, which marks the column as a
            // single control slot rather than a nested layout.
            var retVal = new DalsaTix.Core.Model.Dashboards.LayoutTemplateColumn()
            { WidthPercent = WidthPercent, ColumnTemplateLayout = this.ColumnTemplateLayout != null ? this.ColumnTemplateLayout.ConvertToCoreModel() : null };
            return retVal;
        }

        /// <summary>
        /// This method converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.LayoutTemplateColumn coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.WidthPercent = coreModelObject.WidthPercent;
            // A fresh template is built for each conversion, so a nested template held earlier is
            // replaced rather than merged.
            if (coreModelObject.ColumnTemplateLayout != null)
            {
                this.ColumnTemplateLayout = new LayoutTemplate();
                this.ColumnTemplateLayout.ConvertFromCoreModel(coreModelObject.ColumnTemplateLayout);
            }
            else
            {
                // Cleared explicitly so that converting onto a reused instance does not keep a
                // nested template the source lacks.
                this.ColumnTemplateLayout = null;
            }
        }
    }
}
