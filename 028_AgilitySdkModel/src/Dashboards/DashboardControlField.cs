/*
 * Carries a standard field number, a metadata field name and a metadata field type for a dashboard
 * control, and maps them one to one onto the core DashboardControlField. It holds only a string
 * and shorts, so conversion has no nested objects and no null checks beyond the argument.
 */
namespace Agility.Sdk.Model.Dashboards
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model;
    using System.Runtime.Serialization;

    [DataContract(Namespace="http://www.galtarix.com/agility/services/sdk", Name="DashboardControlField")]
    public class DashboardControlField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardControlField>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        #region Properties
        [DataMember(IsRequired=false, Name="StandardField", Order=1)]
        public short StandardField { get; set; }

        [DataMember(IsRequired=false, Name="MetadataField", Order=2)]
        public string MetadataField { get; set; }

        [DataMember(IsRequired=false, Name="MetadataFieldType", Order=3)]
        public short MetadataFieldType { get; set; }
        #endregion Properties

        #region IExtensibleDataObject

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

        #endregion IExtensibleDataObject

        #region Public Methods

        /// <summary>
        /// Copies the three values into a new core field, where they are spelled MetaDataField and
        /// MetaDataFieldType with a capital D.
        /// </summary>
        public DalsaTix.Core.Model.Dashboards.DashboardControlField ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Dashboards.DashboardControlField { StandardField = this.StandardField, MetaDataField = this.MetadataField, MetaDataFieldType = this.MetadataFieldType };
        }

        /// <summary>
        /// Overwrites all three values, so a null core MetaDataField sets MetadataField to null.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardControlField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.StandardField = coreModelObject.StandardField;
            this.MetadataField = coreModelObject.MetaDataField;
            this.MetadataFieldType = coreModelObject.MetaDataFieldType;
        }

        #endregion Public Methods
    }
}
