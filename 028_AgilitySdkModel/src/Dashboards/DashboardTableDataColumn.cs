using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
    #region Dashboard Table Data Column Class
    /// <summary>
    /// Configures the table data to be grouped on the column value
    /// </summary>
    [DataContract(Name = "DashboardTableDataColumn", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DashboardTableDataColumn : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardTableDataColumn>
    {
        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public DashboardTableDataColumn()
        {
        }
        #endregion

        #region Data Members
        /// <summary>
        /// The Standard Field To Return
        /// </summary>
        [DataMember]
        public short StandardField { get; set; }

        /// <summary>
        /// This refers to Case Type Metadata
        /// </summary>
        [DataMember]
        public string MetadataField { get; set; }

        /// <summary>
        /// The Data Type of the Case Type Metadata Field
        /// </summary>
        [DataMember]
        public short MetadataFieldType { get; set; }

        /// <summary>
        /// Extension data for forward compatibility
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Convert the SDK object into a corresponding core object
        /// </summary>
        /// <returns>Core object</returns>
        public DalsaTix.Core.Model.Dashboards.DashboardTableDataColumn ConvertToCoreModel()
        {
            // ExtensionData is not copied. With no Order set, the members go on the wire
            // alphabetically: MetadataField, MetadataFieldType, StandardField. Renaming a property
            // changes its element name and that order.
            var coreModel = new DalsaTix.Core.Model.Dashboards.DashboardTableDataColumn()
            {
                MetadataField = this.MetadataField,
                MetadataFieldType = this.MetadataFieldType,
                StandardField = this.StandardField,
            };

            return coreModel;
        }

        /// <summary>
        /// Sets the state of the SDK object using the core object
        /// </summary>
        /// <param name="coreModelObject">Core object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardTableDataColumn coreModelObject)
        {
            // This throws on null before any field changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A member missing from an incoming message stays at its default: null for
            // MetadataField and 0 for both shorts. Those defaults are copied like any other value.
            this.MetadataField = coreModelObject.MetadataField;
            this.MetadataFieldType = coreModelObject.MetadataFieldType;
            this.StandardField = coreModelObject.StandardField;
        }
        #endregion
    }
    #endregion
}
