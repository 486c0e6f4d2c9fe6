/*
 * Describes one dashboard layout row, made up of a height value, its columns and a LayoutRect, and
 * converts the height and columns to and from the core-model LayoutRow. LayoutRect is not touched
 * by either conversion, so it stays as it was on the SDK side. LayoutRowCollection is the matching
 * list type.
 */
namespace Agility.Sdk.Model.Dashboards
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    using CoreModel = DalsaTix.Core.Model.Dashboards;

    [DataContract(Name = "LayoutRow", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutRow : IExtensibleDataObject, ICoreModelConvertible<CoreModel.LayoutRow>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        public LayoutRow()
            : base()
        {
            this.Columns = new LayoutColumnCollection();
        }

        /// <summary>
        /// Either constructor leaves Columns non-null and LayoutRect null; e.g. new LayoutRow(25)
        /// gives HeightPercent 25 and no columns.
        /// </summary>
        public LayoutRow(double heightPercent)
            : base()
        {
            this.HeightPercent = heightPercent;
            this.Columns = new LayoutColumnCollection();
        }

        [DataMember(Name = "HeightPercent", Order = 1, IsRequired = false)]
        public double HeightPercent { get; set; }

        [DataMember(Name = "Columns", Order = 2, IsRequired = false)]
        public LayoutColumnCollection Columns { get; set; }

        [DataMember(Name = "LayoutRect", Order = 3, IsRequired = false)]
        public LayoutRect LayoutRect { get; set; }

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        public CoreModel.LayoutRow ConvertToCoreModel()
        {
            var layoutRow = new DalsaTix.Core.Model.Dashboards.LayoutRow();
            layoutRow.HeightPercent = this.HeightPercent;
            // Converted columns are appended in their current order to the list the new core row
            // holds.
            this.Columns.ConvertToCoreModel().ForEach(x => layoutRow.Columns.Add(x));
            return layoutRow;
        }

        public void ConvertFromCoreModel(CoreModel.LayoutRow coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.HeightPercent = coreModelObject.HeightPercent;
            // Fills the existing Columns in place, so Columns must not have been set to null.
            this.Columns.ConvertFromCoreModel(coreModelObject.Columns);
        }
    }

    [CollectionDataContract(Name = "LayoutRowCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutRowCollection : BaseCollection<LayoutRow, CoreModel.LayoutRow>
    {
        public LayoutRowCollection()
            : base()
        {
        }
    }
}
