using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// SDK LayoutColumn class
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutColumn : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Dashboards.LayoutColumn>
    {
        private LayoutControl layoutControl;

        private Layout layout;

        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// IntiColumn Construct
        /// </summary>
        public LayoutColumn()
        {
            
        }

        /// <summary>
        /// Intializes a new instance of <seealso cref="LayoutColumn"/> class.
        /// </summary>
        /// <param name="widthPercent">The width percent.</param>
        /// <param name="columnType">Type of the column.</param>
        public LayoutColumn(double widthPercent, short columnType)
        {
            this.WidthPercent = widthPercent;
            if (columnType == (short)DalsaTix.Core.Model.Enumerations.ColumnType.Control)
            {
                this.Control = new LayoutControl();
            }
            else
            {
                this.Layout = new Layout();
            }
        }

        /// <summary>
        /// Gets or sets the width percent.
        /// </summary>
        /// <value>
        /// Percentage of total width.
        /// </value>
        [DataMember(Order = 1, IsRequired = false)]
        public double WidthPercent { get; set; }

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>
        /// The control.
        /// </value>
        [DataMember(Order = 2, IsRequired = false)]
        public LayoutControl Control
        {
            get { return this.layoutControl; }
            set { this.layoutControl = value; }
        }

        /// <summary>
        /// Gets or sets the layout.
        /// </summary>
        /// <value>
        /// The layout.
        /// </value>
        [DataMember(Order = 3, IsRequired = false)]
        public Layout Layout
        {
            get { return layout; }
            set { layout = value; }
        }

        /// <summary>
        /// Gets or sets the Layout rect.
        /// </summary>
        /// <value>
        /// The layout rect.
        /// </value>
        [DataMember(Order = 5, IsRequired = false)]
        public LayoutRect LayoutRect { get; set; }

        /// <summary>
        /// Gets or sets a Boolean value indicating if chart control is configured in the generated report designer.
        /// </summary>
        [DataMember(Order = 6, IsRequired = false)]
        public bool IsChartConfigured { get; set; }

        #region ICoreModelConvertible<CoreModel.Dashboards.LayoutColumn> Members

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
        public CoreModel.Dashboards.LayoutColumn ConvertToCoreModel()
        {
            var retval = new CoreModel.Dashboards.LayoutColumn();
            retval.WidthPercent = this.WidthPercent;
            // LayoutRect, Layout and Control are each converted only when present, so null members
            // stay null on the core side.
            if (this.LayoutRect != null)
            {
                retval.LayoutRect = this.LayoutRect.ConvertToCoreModel();
            }
            if (this.Layout != null)
            {
                retval.Layout = this.Layout.ConvertToCoreModel();
            }
            if (this.Control != null)
            {
                retval.Control = this.Control.ConvertToCoreModel();
            }
            retval.IschartConfigured = this.IsChartConfigured;
            return retval;
        }

        /// <summary>
        /// This method converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(CoreModel.Dashboards.LayoutColumn coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.WidthPercent = coreModelObject.WidthPercent;
            if (coreModelObject.LayoutRect != null)
            {
                // An existing rect is reused and overwritten; one is created only when absent.
                if (this.LayoutRect == null)
                {
                    this.LayoutRect = new LayoutRect();
                }
                this.LayoutRect.ConvertFromCoreModel(coreModelObject.LayoutRect);
            }
            // The Layout and Control members are set only when the source has them, so a value
            // already on this instance is kept when the source member is null.
            if (coreModelObject.Layout != null)
            {
                this.Layout = new Layout();
                this.Layout.ConvertFromCoreModel(coreModelObject.Layout);
            }
            if (coreModelObject.Control != null)
            {
                this.Control = new LayoutControl();
                this.Control.ConvertFromCoreModel(coreModelObject.Control);
            }
            this.IsChartConfigured = coreModelObject.IschartConfigured;
        }

    }
}
