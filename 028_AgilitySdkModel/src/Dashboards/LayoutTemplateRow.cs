using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// LayouttemplateRow.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutTemplateRow : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.LayoutTemplateRow>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutTemplateRow" /> class.
        /// </summary>
        public LayoutTemplateRow()
        {
            // Columns is never null after construction, so ConvertFromCoreModel and iteration can
            // use it directly.
            this.Columns = new LayoutTemplateColumnCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutTemplateRow" /> class.
        /// </summary>
        /// <param name="heightPercent">The height percent.</param>
        public LayoutTemplateRow(double heightPercent)
        {
            this.HeightPercent = heightPercent;
            this.Columns = new LayoutTemplateColumnCollection();
        }

        /// <summary>
        /// Gets or sets the height percent.
        /// </summary>
        /// <value>
        /// The height percent.
        /// </value>
        [DataMember(Order = 1, IsRequired = false)]
        public double HeightPercent { get; set; }

        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        /// <value>
        /// The columns.
        /// </value>
        [DataMember(Order = 2, IsRequired = false)]
        public LayoutTemplateColumnCollection Columns { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.LayoutTemplateRow> Members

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
        public DalsaTix.Core.Model.Dashboards.LayoutTemplateRow ConvertToCoreModel()
        {
            // The sized constructor creates the core row's Columns collection; the default one
            // leaves it null.
            var retval = new DalsaTix.Core.Model.Dashboards.LayoutTemplateRow(this.HeightPercent);
            if (this.Columns != null)
            {
                foreach (var col in this.Columns.ConvertToCoreModel())
                {
                    retval.Columns.Add(col);
                }
            }
            return retval;
        }

        /// <summary>
        /// This method converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.LayoutTemplateRow coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.HeightPercent = coreModelObject.HeightPercent;
            // Converts into the existing Columns collection, which must be non-null; the
            // constructors ensure this.
            this.Columns.ConvertFromCoreModel(coreModelObject.Columns);
        }
    }
}
